/*
 * Collects utilities that are run by hand through the singleton's public methods: printing
 * diagnostics, deriving a download-URL list from a manifest, snapping road marker transforms onto
 * a surface, flipping and scaling meshes, and regenerating the StreamingAssets file manifest.
 * CreateServerFileList and RecursiveAddToList share the static paths and files lists, which must
 * be cleared before each scan because statics outlive the call. Several methods call ClearConsole
 * first, which only works inside the editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Reflection;

using UObject = UnityEngine.Object;
using Array = System.Array;
using LuaFramework;

public class TestUnity :MonoSingleton<TestUnity>
{
    public string input0;
    public string input1;

    public  GameObject[] targetFlipModels;
    public GameObject resizeModel;

    public LineRenderer[] RoadTrans;

    public Texture2D image;
    public List<Transform> goList0;
    public List<Transform> goList1;
    public List<Transform> goList2;
    public List<Transform> goList3;

    public List<List<Transform>> roadPointTrans;
    Transform[] TempRoadTrans;

    void Start()
    {
    }
    public void Function()
    {
        ClearConsole();
        Debug.Log(DateTime.Now.ToLongTimeString());
        Debuger.Log(Application.dataPath + "/StreamingAssets/");
        Debuger.Log(Application.streamingAssetsPath);
        Debuger.Log(GameTool.CheckVerNeedUpdate("1.1.2","1.3.0"));
        Debuger.Log(GameTool.CheckVerNeedUpdate("1.3.0", "1.1.2"));

        double speed = 2545.45;
        // With speed 2545.45 the first branch prints "2.55 MB/s"; values up to 1000 print as KB/s.
        Debug.Log(speed > 1000 ?  string.Format("{0} MB/s" ,(speed/1000).ToString("0.00")):  string.Format("{0} KB/s",speed.ToString("0.00")));

        GameTool.rotateTexture(image, true);
    }

    public void Function1()
    {
        ClearConsole();
        PlayerPrefs.SetString("UUID", "");
        PlayerPrefs.SetString("access_token", "");


        GetCDNUrl();
    }

    void GetCDNUrl()
    {
        string fileContent = System.IO.File.ReadAllText("files.txt");
        Debug.Log("original:"+fileContent);
        // Splitting on both CR and LF leaves an empty entry between the two characters of each
        // Windows line break; those entries lack '|' and are skipped below.
        List<string> tempOriginals = new List<string>(fileContent.Split(Environment.NewLine.ToCharArray()));
        // A trailing line without '|', such as the empty text after the final newline, is dropped.
        if (tempOriginals[tempOriginals.Count - 1].IndexOf('|') < 0)
            tempOriginals.RemoveAt(tempOriginals.Count-1);
        List<string> outputContent = new List<string>();
        foreach (var item in tempOriginals)
        {
            Debug.Log(item);
            string tempURL = "";
            int verIndex = item.IndexOf('|');
            if (verIndex < 0)
                continue;
            // Each manifest line has the form path|md5, so "lua/a.unity3d|abc" keeps
            // "lua/a.unity3d", which is then prefixed with the download host.
            tempURL = item.Remove(verIndex);
            tempURL = tempURL.Insert(0, "http://assetsdownload.example/");

            Debug.Log(tempURL);
            outputContent.Add(tempURL);


        }
        // The manifest itself is listed last so it is fetched along with the files.
        outputContent.Add("http://assetsdownload.example/files.txt");
        System.IO.File.WriteAllLines("urlOutput.txt", outputContent.ToArray());
    }

    int GetRandomRoadPoint(int roadmin, int roadMaxExclusive, int indexMin, int indexMaxExclusive)
    {
        var road = UnityEngine.Random.Range(roadmin,roadMaxExclusive);
        var index = UnityEngine.Random.Range(indexMin, indexMaxExclusive);
        // Packs both choices into one number, so road 2 and index 3 give 23; the result stays
        // unambiguous only while every index is below 10.
        return road*10 + index;
    }
    void BatchSetAllPosition()
    {
        getRay(goList0);
        getRay(goList1);
        getRay(goList2);
        getRay(goList3);
        
        Debuger.Log("执行函数");
    }

    void getRay(List<Transform> golist)
{
        RaycastHit hitInfo;
        // Casts backward along the marker's facing for up to 1000 units and hits only the
        // roadplane layer; on a miss hitInfo.point stays at the zero vector.
        Physics.Raycast(new Ray(golist[0].position, -golist[0].forward), out hitInfo, 1000.0f, 1 << LayerMask.NameToLayer("roadplane"));
        
        RaycastHit lastHitInfo;
        Physics.Raycast(new Ray(golist[golist.Count-1].position, -golist[golist.Count-1].forward), out lastHitInfo, 1000.0f, 1 << LayerMask.NameToLayer("roadplane"));

        Debug.LogFormat("pos0:{0} posLast:{1}", hitInfo.point, lastHitInfo.point);

        setLerp(ref golist , hitInfo.point , lastHitInfo.point);
    }

    void setLerp(ref List<Transform> golist , Vector3 start , Vector3 end)
    {
        for (int i = 0; i < golist.Count ; i++)
        {
            // Each step advances one sixth of the span, so with seven transforms the first lands
            // on start and the last on end, and any past index 6 go beyond end.
            golist[i].position = Vector3.Lerp(start, end, (float) i/6 );
        }
    }
    /// <summary>
    /// 这个函数用来修改list之间的距离
    /// 需要指定起始和终点z坐标，根据list大小均匀分布之间的距离
    /// 注意:只会修改Z轴坐标
    /// </summary>
    /// <param name="list"></param>
    /// <param name="startZ"></param>
    /// <param name="endZ"></param>
    void BatchSetListPosition(List<Transform> list , float startZ , float endZ)
    {
        // The step divides by the count, so the last item stops one step short of endZ: startZ 0,
        // endZ 10 and five items give 0, 2, 4, 6, 8.
        float diff = (endZ - startZ) / list.Count;
        for (int i = 0; i < list.Count; i++)
        {
            Transform t = list[i];
            SetZReserveXY(t , startZ + i*diff);
        }
    }

    void SetZReserveXY(Transform t, float z)
    {
        float x = t.position.x;
        float y = t.position.y;
        t.position = new Vector3(x, y, z);
    }

    void AA()
    {

    }
    /// <summary>
    ///  反转一组SkinedMesh的网格 使其渲染结果是反向的
    /// </summary>
    public void  FlipNormals()
    {
        ClearConsole();

        Array.ForEach(targetFlipModels, model =>
        {
            if (model == null)
            {
                return;
            }

            Array.ForEach(model.GetComponentsInChildren<SkinnedMeshRenderer>(), sRenderer =>
            {
                Mesh mesh = sRenderer.sharedMesh;
                // Reversing the flat index array reverses each triangle's vertex order, which
                // flips its winding and so the side that faces outward; it edits sharedMesh, so
                // every renderer using that mesh changes.
                mesh.triangles = mesh.triangles.Reverse().ToArray();
            });
        });
    }


    static List<string> paths = new List<string>();
    static List<string> files = new List<string>();

    public  void CreateServerFileList()
    {
        //记录 path -> StreamingAssets
        //目的是如果内部将AssetBundle所有东西的都修改，保证跟服务器打包是资源一致
        string path = Application.streamingAssetsPath;
        Directory.CreateDirectory(path + "/GameData");
        Debuger.LogFormat("{0} -> {1}", Application.dataPath + "/GameData/", path);

        Utils.CopyEntireDir(Application.dataPath + "/GameData/", path + "/GameData/");

        string filesPath = path + "/files.txt";
        
        // The old manifest is deleted before the scan so it is not listed in itself, and because
        // FileMode.CreateNew below fails on an existing file.
        if (File.Exists(filesPath)) {
            File.Delete(filesPath);
        }

        paths.Clear(); files.Clear();
        //处理AssetBundle对象
        RecursiveAddToList(path);

        
        //写入StreamingAssets文件夹中的 files.txt文件
        FileStream fs = new FileStream(filesPath, FileMode.CreateNew); 
        StreamWriter sw = new StreamWriter(fs);
        for (int i = 0; i < files.Count; i++) {
            string file = files[i];
            //过滤文件后缀
            
            if (file.EndsWith(".meta") || file.Contains(".DS_Store")) continue;


            string md5 = Util.md5file(file);
            // Stores paths relative to StreamingAssets, so ".../StreamingAssets/GameData/x.bytes"
            // becomes "GameData/x.bytes" followed by '|' and its md5.
            string value = file.Replace(path, string.Empty);
            if (value[0] == char.Parse("/"))
            {
                value = value.Substring(1);
            }

            sw.WriteLine(value + "|" + md5);
        }

        sw.Close(); fs.Close();

        //执行完成后把所有内容都会保存到备份工程的Resources 谨作为备份

        string sStore = "/Users/devuser/Projs/unity/BackupProject/Resources/";
        Utils.CopyEntireDir(Application.streamingAssetsPath, sStore);
    }


    /// <summary>
    /// 递归所有文件夹中的文件和文件夹，需要处理尾缀，目前windows下直接剔除.meta结尾
    /// </summary>
    /// <param name="path"></param>
    static void RecursiveAddToList(string path)
    {
        //记录文件夹里面的所有文件和文件夹信息
        Debug.Log("recursive():" + path);

        string[] filePaths = Directory.GetFiles(path);
        string[] dirPath = Directory.GetDirectories(path);
        foreach (var item in filePaths)
        {
            string extension = Path.GetExtension(item);
            if(extension.Equals(".meta"))
                continue;

            // Backslashes become forward slashes, so manifest entries use one separator on every
            // platform.
            files.Add(item.Replace('\\', '/'));
        }
        
        // Depth-first: a directory's own files are recorded before its subdirectories are visited.
        foreach (var item in dirPath) {
            paths.Add(item.Replace('\\', '/'));
            RecursiveAddToList(item);
        }
    }

    public static void ClearConsole()
    {
        // Reaches the editor's LogEntries.Clear through reflection; outside the editor
        // Type.GetType finds no type and the chained call throws.
        Type.GetType("UnityEditor.LogEntries, UnityEditor.dll")
                .GetMethod("Clear",
                      BindingFlags.Static |
                      BindingFlags.Public)
                .Invoke(null, null);
    }


    void ResizeMeshSize(MeshFilter meshFilter)
    {
        var size = 1.5f;
        bool recalculateNormals = false;

        var mesh = meshFilter.sharedMesh;

        var vertices = mesh.vertices;
        var scaledVertices = new Vector3[vertices.Length];
        for (int i = 0; i < scaledVertices.Length; ++i)
        {
            var v = vertices[i];
            // Scales about the mesh's local origin by 1.5 on every axis and changes the shared
            // asset for every user of it; bounds are recomputed afterward so culling matches the
            // new size.
            v.x *= size;
            v.y *= size;
            v.z *= size;
            scaledVertices[i] = v;
        }
        mesh.vertices = scaledVertices;

        if (recalculateNormals) mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }
}
