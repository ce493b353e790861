/*
 * Checks the game's static helpers against fixed inputs: versions, time and size text, Base64,
 * pixel rotation, texture and file I/O, hashing, dates, parsing, a coroutine queue, an object
 * pool, byte streams, JSON splitting, path helpers and vector extensions. Fixtures are written
 * under Play.DataDir, a per-run temp folder. The queue, pool and resource tests call Play.Start
 * first, because they need the booted scene, its singletons and the driver's simulated waits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests
{
    [Fact]
    public void GameToolConversions()
    {
        // A first version older than the second needs an update; equal or newer does not, and a
        // two-part 1.2 still counts as older than 1.2.0.
        Assert.True(GameTool.CheckVerNeedUpdate("1.2.3", "1.3.0"));
        Assert.False(GameTool.CheckVerNeedUpdate("1.3.0", "1.2.9"));
        Assert.False(GameTool.CheckVerNeedUpdate("1.2.3", "1.2.3"));
        Assert.True(GameTool.CheckVerNeedUpdate("1.2", "1.2.0"));
        // 3725 s is 1 h 2 min 5 s, giving the padded clock form; the true flag gives the Chinese
        // unit form. 90000 s (25 h) shows whole days only, and an end before the start gives an
        // empty string.
        Assert.Equal("01:02:05", GameTool.GetRemainTimeAndProgress(0, 3725));
        Assert.Equal("1小时02分05秒", GameTool.GetRemainTimeAndProgress(0, 3725, true));
        Assert.Equal("1天", GameTool.GetRemainTimeAndProgress(0, 90000));
        Assert.Equal("", GameTool.GetRemainTimeAndProgress(10, 5));
        string remain;
        float progress;
        // 1800 s is 30 minutes; the asserted progress 0.75 equals 1 − 30/120. When start equals
        // end, the time-up text comes back instead.
        GameTool.GetRemainTimeAndProgress(0, 1800, 120, out remain, out progress);
        Assert.Equal("30分", remain);
        Assert.Equal(0.75f, progress, 3);
        GameTool.GetRemainTimeAndProgress(5, 5, 120, out remain, out progress);
        Assert.Equal("时间已到", remain);
        float speed;
        // 2048000 = 2000 × 1024 bytes in one second shows as 2.00 MB/s, so the megabyte step here
        // is 1000 KB.
        Assert.Equal("2.00 MB/s", GameTool.GetDownloadSpeedStr(2048000, 1, out speed));
        Assert.Equal("1.00 KB/s", GameTool.GetDownloadSpeedStr(1024, 1, out speed));
        Assert.Equal("五花肉", GameTool.Base64Decode(GameTool.Base64Encode("五花肉")));
        Assert.Equal("", GameTool.Base64Encode(null));
        Assert.Equal("1234-5678", GameTool.InsertFormat("12345678", 4, "-"));
        // Only red differs, so r values 1–4 tag the cells. Read row-major as [1,2 / 3,4], the
        // expected [3,1 / 4,2] is the grid turned 90° clockwise.
        Color32 a = new Color32(1, 0, 0, 0), b = new Color32(2, 0, 0, 0), c = new Color32(3, 0, 0, 0), d = new Color32(4, 0, 0, 0);
        Assert.Equal(new byte[] { 3, 1, 4, 2 }, GameTool.RotateMatrix(new[] { a, b, c, d }, 2).Select(x => x.r));
        var tex = new Texture2D(2, 1);
        tex.SetPixels32(new[] { a, b });
        // Rotating a 2×1 texture gives 1×2, with its pixels still read back as 1 then 2.
        Texture2D turned = GameTool.rotateTexture(tex, false);
        Assert.Equal(1, turned.width);
        Assert.Equal(2, turned.height);
        Assert.Equal(new byte[] { 1, 2 }, turned.GetPixels32().Select(x => x.r));
        // A date must survive a timestamp round trip, and the current time string must match the
        // same-day check.
        Assert.Equal(new DateTime(2020, 3, 7), Utils.TimestampToDateTime(GameTool.GetTimeStamp(new DateTime(2020, 3, 7))));
        Assert.True(GameTool.GetSameTimeByString(GameTool.GetTimeString()));
    }

    [Fact]
    public void TexturesFromFilesAndPaths()
    {
        // The six pixels carry red values 0, 40 … 200, so both size and pixel order are compared
        // after loading.
        string dir = Path.Combine(Play.DataDir, "textures");
        Directory.CreateDirectory(dir);
        var tex = new Texture2D(3, 2);
        tex.SetPixels32(Enumerable.Range(0, 6).Select(i => new Color32((byte)(i * 40), 0, 0, 255)).ToArray());
        File.WriteAllBytes(Path.Combine(dir, "a.png"), tex.EncodeToPNG());
        Texture2D png = GameTool.GetTextureFormName(Path.Combine(dir, "a.png"));
        Assert.Equal(3, png.width);
        Assert.Equal(tex.GetPixels32().Select(x => x.r), png.GetPixels32().Select(x => x.r));
        // A minimal 24-bit BMP: a 54-byte header plus 4 × 2 pixels of 3 bytes. Width and height go
        // little-endian at offsets 18 and 22, the standard info-header positions.
        byte[] bmp = new byte[54 + 4 * 2 * 3];
        BitConverter.GetBytes(4).CopyTo(bmp, 18);
        BitConverter.GetBytes(2).CopyTo(bmp, 22);
        File.WriteAllBytes(Path.Combine(dir, "b.bmp"), bmp);
        Texture2D small = GameTool.GetTextureFormName(Path.Combine(dir, "b.bmp"));
        Assert.Equal((4, 2), (small.width, small.height));
        // A 10-byte file, shorter than any header, must load as null.
        File.WriteAllBytes(Path.Combine(dir, "c.bmp"), new byte[10]);
        Assert.Null(GameTool.GetTextureFormName(Path.Combine(dir, "c.bmp")));
        // The header now claims width 320 while the data still holds 24 bytes; loading must return
        // null.
        BitConverter.GetBytes(320).CopyTo(bmp, 18);
        File.WriteAllBytes(Path.Combine(dir, "d.bmp"), bmp);
        Assert.Null(GameTool.GetTextureFormName(Path.Combine(dir, "d.bmp")));
        // The file lands in a subfolder beside Application.dataPath, and PathForFile creates that
        // folder.
        string file = GameTool.PathForFile("x.png", "shots");
        Assert.Equal(Path.Combine(Path.GetDirectoryName(Application.dataPath), "shots", "x.png"), file);
        Assert.True(Directory.Exists(Path.GetDirectoryName(file)));
    }

    [Fact]
    public void UtilsFilesDatesAndNumbers()
    {
        // Below 1024 the size stays in bytes; above it one decimal is kept: 1536 = 1.5 × 1024.
        Assert.Equal("1023B", Utils.GetFileSize(1023));
        Assert.Equal("1.5KB", Utils.GetFileSize(1536));
        Assert.Equal("2.0MB", Utils.GetFileSize(2 * 1024 * 1024));
        string dir = Path.Combine(Play.DataDir, "copy");
        Directory.CreateDirectory(Path.Combine(dir, "src", "sub"));
        File.WriteAllText(Path.Combine(dir, "src", "sub", "a.txt"), "abc");
        File.WriteAllText(Path.Combine(dir, "src", "a.txt.meta"), "meta");
        Directory.CreateDirectory(Path.Combine(dir, "src", "sub", "deep"));
        File.WriteAllText(Path.Combine(dir, "src", "sub", "deep", "c.txt"), "c");
        // Listing recurses through every level and keeps .meta files; names are sorted so
        // enumeration order does not matter.
        Assert.Equal(new[] { "a.txt", "a.txt.meta", "c.txt" }, Utils.GetAllFilesInDirectory(Path.Combine(dir, "src")).Select(f => f.Name).OrderBy(n => n));
        // Copying keeps the folder tree but drops the .meta file.
        Utils.CopyEntireDir(Path.Combine(dir, "src"), Path.Combine(dir, "dst"));
        Assert.Equal("abc", File.ReadAllText(Path.Combine(dir, "dst", "sub", "a.txt")));
        Assert.False(File.Exists(Path.Combine(dir, "dst", "a.txt.meta")));
        // Expects the uppercase hex MD5 of the three bytes written above; a missing file gives an
        // empty string.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", Utils.getMD5Hash(Path.Combine(dir, "src", "sub", "a.txt")));
        Assert.Equal("", Utils.getMD5Hash(Path.Combine(dir, "none")));
        Assert.Equal(new DateTime(2020, 3, 7), Utils.StringToDateTime("2020-3-7"));
        // Today's midnight timestamp plus 5 × 3600 = 18000 seconds.
        Assert.Equal(Utils.DateTimeToTimestamp(DateTime.Today) + 5 * 3600, Utils.getNightTimeSape(5));
        Assert.Equal(DayOfWeek.Sunday, Utils.TimestampToDateTime(Utils.getSundayTimeSape()).DayOfWeek);
        // The number between the delimiters is parsed as a float; without them the result is -1.
        Assert.Equal(12.5f, Utils.ParseNumBetween("w(12.5)", "(", ")"));
        Assert.Equal(-1, Utils.ParseNumBetween("w12", "(", ")"));
        Assert.Equal("https://pork.example/a?b=1", Utils.FindUrlInString("看 https://pork.example/a?b=1 吧"));
        // Only index 1 has weight, so the weighted pick is deterministic.
        Assert.Equal(1, Utils.GetRandomIndexByDifferentWeight(new List<float> { 0, 1, 0 }));
        Assert.True(Utils.IsNumberic("123"));
        Assert.False(Utils.IsNumberic(""));
        Assert.True(Utils.CheckInBitEnums(AR_STATE.scanning, AR_STATE.scanning | AR_STATE.captured));

        // Get returns 0, the int default, for a key never set.
        var res = new Utils.DicRes<string, int>();
        Assert.Equal(0, res.GetCount());
        Assert.Equal(0, res.Get("x"));
        res.Set("x", 4);
        Assert.Equal(4, res.Get("x"));
        Assert.Equal(1, res.GetCount());

        var dict = new Utils.SerializableDictionary<string, int> { { "a", 1 }, { "b", 2 } };
        var back = JsonUtility.FromJson<Utils.SerializableDictionary<string, int>>(JsonUtility.ToJson(dict));
        Assert.Equal(2, back["b"]);
        Assert.Equal("{\"target\":[1,2]}", JsonUtility.ToJson(new Utils.SerializationList<int>(new List<int> { 1, 2 })));
    }

    [Fact]
    public void CoroutineQueueAndObjectPool()
    {
        Play.Start();
        var steps = new List<string>();
        var queue = new Utils.CoroutineQueue(WebManager.Instance);
        // After half a second only the before step and job one have run: the queue holds after a
        // job, so the after step and job two wait for ClearHoldState.
        queue.Enqueue("one", () => steps.Add("one"), () => steps.Add("pre"), null, () => steps.Add("post"));
        queue.Enqueue("two", () => steps.Add("two"));
        Play.Do("wait 0.5");
        Assert.Equal(new[] { "pre", "one" }, steps);
        queue.ClearHoldState();
        Play.Do("wait 0.5");
        Assert.Equal(new[] { "pre", "one", "post", "two" }, steps);
        Assert.Equal(1, queue.GetCount());
        queue.ClearHoldState();
        // A job can release the hold itself, letting the next job run in the same wait.
        queue.Enqueue("three", () => { steps.Add("three"); queue.ClearHoldState(); });
        queue.Enqueue("four", () => steps.Add("four"));
        Play.Do("wait 0.5");
        Assert.Equal(new[] { "three", "four" }, steps.Skip(4));
        Assert.Equal(1, queue.GetCount());

        Transform parent = GameObject.Find("GlobalView").transform;
        var pool = new Utils.ObjPool<CopyView>((GameObject)Resources.Load("CopyView"), parent);
        CopyView first = pool.GetElement();
        // A cached element is deactivated and handed back by the next GetElement.
        pool.CacheToBackEnd(first);
        Assert.False(first.gameObject.activeSelf);
        Assert.Same(first, pool.GetElement());
        CopyView second = pool.GetElement();
        Assert.NotSame(first, second);
        // After every element is cached and one destroyed, the pool returns the survivor and holds
        // one entry.
        pool.CacheAllToBackEnd();
        Assert.False(second.gameObject.activeSelf);
        UnityEngine.Object.DestroyImmediate(second.gameObject);
        Assert.Same(first, pool.GetElement());
        Assert.Single(pool.pool);
    }

    [Fact]
    public void StreamsJsonFilesAndVectors()
    {
        // The uint is written big-endian (0,0,0,1) and the string as raw bytes with no length
        // prefix, so the reader must pass the length, 3.
        string path = Path.Combine(Play.DataDir, "io.bin");
        using (var fs = IOUtil.GenFileStream(path))
        {
            IOUtil.WriteUInt32(fs, 1);
            IOUtil.WriteString(fs, "abc");
        }
        Assert.Equal(new byte[] { 0, 0, 0, 1, 97, 98, 99 }, File.ReadAllBytes(path));
        using (var fs = File.OpenRead(path))
        {
            Assert.Equal(1u, IOUtil.ReadUInt32(fs));
            Assert.Equal("abc", IOUtil.ReadString(fs, 3));
        }
        // Each %XX pair becomes one byte: 0A is 10, FF is 255.
        Assert.Equal(new byte[] { 10, 255 }, IOUtil.HexStringToBytes("%0A%FF"));
        Assert.Equal(new byte[] { 1, 2 }, new byte[] { 1 }.Append(new byte[] { 2 }));
        Assert.True(IOUtil.CheckFileExt("a.PNG", new[] { "png" }));
        // Start 1 and end 3, end exclusive, give bc.
        Assert.Equal("bc", IOUtil.GetStrChunk("abcd", 1, 3));
        Assert.Null(IOUtil.UnFormat("x", new byte[4]));
        byte[] dec = new byte[16];
        // BinaryWriter's 16 decimal bytes are reversed before saving, so ReadDemical must read
        // them in the opposite byte order.
        using (var w = new BinaryWriter(new MemoryStream(dec))) w.Write(12.5m);
        Array.Reverse(dec);
        File.WriteAllBytes(path, dec);
        using (var fs = File.OpenRead(path)) Assert.Equal(12.5m, IOUtil.ReadDemical(fs));
        // Three bytes through a 2-byte buffer need a second read for the last byte.
        IOUtil.CopySection(new MemoryStream(new byte[] { 97, 98, 99 }), path, 3, new byte[2]);
        Assert.Equal("abc", File.ReadAllText(path));

        // Each element comes back as its own JSON string; an empty array gives null.
        Assert.Equal(new[] { "{\"a\":1}", "{\"b\":2}" }, JsonUtils.ParseToArray("[{\"a\":1},{\"b\":2}]"));
        Assert.Null(JsonUtils.ParseToArray("[]"));
        Assert.Equal(7, JsonUtils.ParseJsonToInt(JsonMapper.ToObject("{\"n\":7}")["n"]));
        var pets = new List<PetInfo>();
        // Each property value of the object becomes a PetInfo, even one with no name; the array
        // form then adds two more.
        JsonUtils.ParseJsonObjectToInfoArray<PetInfo>("{\"x\":{\"id\":1,\"name\":\"猪\"},\"y\":{\"id\":2}}", pets.Add);
        Assert.Equal(new[] { 1, 2 }, pets.Select(p => p.id));
        JsonUtils.ParseJsonToInfoArray<PetInfo>("[{\"id\":3},{\"id\":4}]", pets.Add);
        Assert.Equal(4, pets.Count);

        // c.txt gives c; with no extension in the last segment, the whole path returns with
        // backslashes turned into slashes.
        Assert.Equal("png", HardwareInterfaceManager.getExtensionName("a/b.png"));
        Assert.Equal("c", HardwareInterfaceManager.getFileNameNoExFromPath("a\\b/c.txt"));
        Assert.Equal("a.b/c", HardwareInterfaceManager.getFileNameNoExFromPath("a.b\\c"));
        Assert.Equal("c.tar", HardwareInterfaceManager.getFileNameNoEx("c.tar.gz"));
        // 1572864 = 1.5 × 1048576 bytes; 2048 MB shows as 2GB.
        Assert.Equal("1.5M", HardwareInterfaceManager.getFileSizeInByte2M(1572864));
        Assert.Equal("2GB", HardwareInterfaceManager.getFileSizeInM2G(2048));
        Assert.Equal(1, HardwareInterfaceManager.getOppValue(0));
        File.WriteAllText(path, "x");
        // copyFile moves: the source is gone, the moved folder is created, and a missing source
        // returns false.
        Assert.True(HardwareInterfaceManager.copyFile(path, Path.Combine(Play.DataDir, "moved", "io.bin")));
        Assert.False(File.Exists(path));
        Assert.False(HardwareInterfaceManager.copyFile(path, path + "2"));

        // (1,0) turns counter-clockwise to (0,1); SetOffset adds to x and y and keeps z; 5 of 0–10
        // remaps to 50 of 0–100.
        Assert.Equal(new Vector2(0, 1), new Vector2(1, 0).GetPerpendicular());
        Assert.Equal(new Vector3(2, 3, 1), new Vector3(1, 1, 1).SetOffset(new Vector2(1, 2)));
        Assert.Equal(50f, 5f.Remap(0, 10, 0, 100));
    }

    [Fact]
    public void ResourcesAndSprites()
    {
        Play.Start();
        Assert.Equal("click_ok", Resourcer.GetAudio("click_ok").name);
        Assert.Null(Resourcer.GetAudio("click", 2));
        Assert.Equal("suo", SpriteFactory.Instance.GetSpriteByName("suo").name);
        Assert.Null(SpriteFactory.Instance.GetSpriteByName("nothing"));
        // ClearNull must remove the pushed null entry.
        SpriteFactory.Instance.spriteList.Add(null);
        SpriteFactory.Instance.ClearNull();
        Assert.DoesNotContain(null, SpriteFactory.Instance.spriteList);
        Assert.Contains("笨蛋", ResMgr.Instance.SentiWords);
        // The localization key resolves to Chinese text in the toast's mTitle.
        ToastManager.Instance.ShowLocalizedText("recording_not_allow_doing_anything");
        Assert.Contains("mTitle \"录制中，无法进行其他操作\"", Play.Screen);
    }
}
