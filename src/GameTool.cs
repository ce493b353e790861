/*
 * Holds static helpers that the rest of the game calls directly. They cover nickname checks,
 * version and countdown text, texture loading, resizing and rotation, UI hit tests for the first
 * touch, UnityWebRequest coroutines, screen settings, platform file paths, file I/O, Base64 and
 * date strings. CheckNicknameError is the one chain inside the file: it runs CheckContainsEmoji,
 * then SensitiveCharIncluded against the word list held by MonoSingleton<ResMgr>, then weighs the
 * length with CheckChineseChar. Shared state is limited to the IsInitMessage flag and PlayerPrefs
 * keys. The IEnumerator methods do nothing until a MonoBehaviour starts them as coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using System.IO;
using CoreFramework;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

public static class GameTool
{
	/// <summary>
	/// 判断跳船宝类舟，
	/// </summary>
	/// <param name="petType"></param>
	/// <returns></returns>
    public static bool IsKYTB(PetType petType)
    {
        // True for exactly four PetType values (kai, yuan, tong and bao) and false for every other
        // value.
        return petType == PetType.kai || petType == PetType.yuan || petType == PetType.tong || petType == PetType.bao;
    }

    public static bool IsInitMessage = false;
    /// <summary>
    /// Checks run in a fixed order and the first failure wins: null or empty, then whitespace only,
    /// then emoji, then sensitive words, then length. For example, "   " is reported as space,
    /// never as overflow.
    /// </summary>
    public static NicknameError CheckNicknameError(string nickname)
    {
        Debuger.Log("nickname=" + nickname);
        if (StringExtension.IsNullOrEmpty(nickname))
        {
            Debug.Log("empty");
            return NicknameError.empty;
        }
        if (nickname.Trim() == "")
        {
            Debug.Log("space");
            return NicknameError.space;
        }

        if (CheckContainsEmoji(nickname))
        {
            Debug.Log("emoji");
            return NicknameError.emoji;
        }


        // The string is passed by ref, so from here on nickname holds the masked text. Each masked
        // character becomes a single '*', so the length count below is unchanged by masking.
        if (SensitiveCharIncluded(ref nickname))
        {
            Debug.Log("sensitivity");
            return NicknameError.sensitivity;
        }

        // A character in the CJK range counts 2 and any other character counts 1, with a limit of
        // 12. Six Chinese characters score 12 and pass; seven score 14 and give overflow; twelve
        // Latin letters pass.
        int len = 0;
        foreach (var c in nickname)
        {
            if (CheckChineseChar(c))
            {
                len += 2;
            }
            else
            {
                len++;
            }
        }

        if (len > 12)
        {
            return NicknameError.overflow;
        }
        return NicknameError.none;
    }

    //判断是否包含中文
    public static bool CheckChineseChar(char c)
    {
        // Tests a single UTF-16 code unit against the inclusive range U+4E00 to U+9FBB. Characters
        // outside that block, including full-width punctuation, return false.
        if (c >= '\u4E00' && c <= '\u9FBB')
        {
            return true;
        }
        return false;
    }

    public static bool CheckContainsEmoji(string str)
    {
        Match mc = Regex.Match(str, @"\uD83D[\uDC00-\uDFFF]|\uD83C[\uDC00-\uDFFF]|\uFFFD");

        return mc.Success;
    }

    public static string GetRepeatCharStr(int len, string c)
    {
        // Appends c to the end len times. A len of 0 or less returns an empty string, and a
        // multi-character c is repeated whole.
        var str = "";
        for (int i = 0; i < len; i++)
        {
            str = str.Insert(str.Length, c);
        }
        return str;
    }
    /// <summary>
    /// 检测敏感词，存在则该敏感词替换为*
    /// </summary>
    /// <param name="_SentiWords">验证语句</param>
    /// <returns>返回值</returns>
    public static bool SensitiveCharIncluded(ref string _SentiWords)
    {
        bool result = false;
        // A null input returns false and leaves the reference untouched.
        if (_SentiWords == null)
        {
            return result;
        }

        for (int i = 0; i < MonoSingleton<ResMgr>.Instance.SentiWords.Length; i++)
        {
            // Every list entry is tried in turn, and empty entries are skipped. Replacements are
            // applied to the running string, so a word masked earlier can stop a later,
            // overlapping entry from matching. The result is true if any entry matched.
            if (_SentiWords.Contains(MonoSingleton<ResMgr>.Instance.SentiWords[i]) && !MonoSingleton<ResMgr>.Instance.SentiWords[i].Equals(""))
            {
                result = true;
                // The mask has one '*' per UTF-16 char of the word. For example, a three-character
                // entry is replaced by "***" at every place it occurs.
                int length = MonoSingleton<ResMgr>.Instance.SentiWords[i].ToCharArray().Length;
                string tempStr = "";
                for (int j = 0; j < length; j++)
                {
                    tempStr += "*";
                }


                _SentiWords = _SentiWords.Replace(MonoSingleton<ResMgr>.Instance.SentiWords[i], tempStr);
            }
        }
        Debug.Log("_SentiWords" + _SentiWords);
        return result;
    }

    //得到下载速度字符
    public static string GetDownloadSpeedStr(ulong downloadBytes, float timeDelta, out float speed)
    {
        // Bytes are divided by 1024 to get KB, then by the seconds elapsed. For example, 2,048,000
        // bytes over 1 second gives 2000 KB/s, which is over 1000, so the text is "2.00 MB/s". The
        // out value stays in KB/s either way.
        speed = (float)downloadBytes / 1024 / timeDelta;
        if (speed > 1000)
            return string.Format("{0} MB/s", (speed / 1000).ToString("0.00"));
        return string.Format("{0} KB/s", speed.ToString("0.00"));
    }

    public static IEnumerator DeadLoop(float interval, Action loopAction, Action onDone = null, float delay = 0f, int LoopCount = -1)
    {
        // Waits the optional delay once before the first call. After that, each loop step calls
        // loopAction and then waits interval seconds.
        if (delay > 0)
        {
            yield return Utils.Yield.GetYieldForSeconds(delay);
        }
        var count = 0;
        while (true)
        {
            // A LoopCount of 0 or less loops forever, so break is never reached and onDone never
            // runs. With LoopCount 3, the action runs three times, and the fourth pass breaks out
            // one interval after the last call.
            if (LoopCount > 0)
            {
                if (++count > LoopCount)
                    break;
            }
            if (loopAction != null) loopAction();
            yield return Utils.Yield.GetYieldForSeconds(interval);
        }
        if (onDone != null) onDone();
    }

    public static string DecorateMessage(string payload)
    {
        // Brackets are handled in three passes, in the order braces, square brackets, then
        // parentheses. In each pass, if only one side of a pair is present, filler is inserted at
        // the opposite end of the text before every bracket of that kind is replaced. Braces and
        // parentheses use str1 and str2 as the filler.
        string text = payload;
        string str1 = string.Empty;
        string str2 = string.Empty;

        //装饰花括号
        if (text.Contains("{") || text.Contains("}"))
        {
            if (!(text.Contains("{") && text.Contains("}")))
            {
                if (!text.Contains("{"))
                {
                    text = text.Insert(0, str1);
                }
                else
                {
                    text = text.Insert(text.Length, str2);
                }
            }
            text = text.Replace("{", str1);
            text = text.Replace("}", str2);
        }

        //装饰方形括号
        if (text.Contains("[") || text.Contains("]"))
        {
            // For example, "a]b" has no '[', so a space goes in at the start (" a]b"), and the
            // replacement then gives " a b".
            if (!(text.Contains("[") && text.Contains("]")))
            {
                if (!text.Contains("["))
                {
                    text = text.Insert(0, " ");
                }
                else
                {
                    text = text.Insert(text.Length, " ");
                }
            }
            text = text.Replace("[", " ");
            text = text.Replace("]", " ");
        }

        //装饰圆括号
        if (text.Contains("(") || text.Contains(")"))
        {
            if (!(text.Contains("(") && text.Contains(")")))
            {
                if (!text.Contains("("))
                {
                    text = text.Insert(0, str1);
                }
                else
                {
                    text = text.Insert(text.Length, str2);
                }
            }
            text = text.Replace("(", str1);
            text = text.Replace(")", str2);
        }
        return text;
    }

    public static bool CheckVerNeedUpdate(string local, string server)
    {
        Debuger.LogFormat("local:{0} server:{1}", local, server);
        // Compares dot-separated numeric parts from left to right. For example, local "1.2.9"
        // against server "1.3.0" returns true at the second part. The input needs at least two
        // parts, and int.Parse throws on a part that is not a number.
        var l = local.Split('.');
        var s = server.Split('.');
        // A different part count, such as "1.2" against "1.2.0", is treated as needing an update
        // without comparing any numbers.
        if (l.Length != s.Length)
        {
            Debuger.Log("localVer len not match server!");
            return true;
        }
        if (int.Parse(l[0]) < int.Parse(s[0]))
            return true;
        else if (int.Parse(l[0]) > int.Parse(s[0]))
            return false;
        if (int.Parse(l[1]) < int.Parse(s[1]))
            return true;
        else if (int.Parse(l[1]) > int.Parse(s[1]))
            return false;
        // The third part is compared only when present, and only "local is lower" gives true. Any
        // part after the third is ignored, and equal versions return false.
        if (l.Length > 2 && int.Parse(l[2]) < int.Parse(s[2]))
            return true;
        return false;
    }


    /// <summary>
    /// 获取时间戳剩余剩余时间
    /// </summary>
    /// <param name="timeStampTarget">目标秒</param>
    /// <param name="timeStampNow">现在秒</param>
    /// <returns></returns>
    public static string GetRemainTimeAndProgress(int timeStampNow, int timeStampTarget, bool isChiniese = false)
    {
        string remainTimeStr;


        // Subtract in seconds and widen to long before scaling to ticks. For example, 3725
        // seconds left gives "01:02:05", or "1小时02分05秒" in Chinese mode.
        long TimeRemain = timeStampTarget - timeStampNow;
        if (TimeRemain > 0)
        {
            TimeRemain *= TimeSpan.TicksPerSecond;
            TimeSpan span = new TimeSpan(TimeRemain);

            if (span.Days >= 1)
            {
                remainTimeStr = string.Format("{0}天", span.Days);
            }
            else if (isChiniese == true)
            {
                if (span.Hours >= 10)
                {
                    remainTimeStr = string.Format("{0:D2}小时{1:D2}分{2:D2}秒", span.Hours, span.Minutes, span.Seconds);
                }
                else
                {
                    remainTimeStr = string.Format("{0:D1}小时{1:D2}分{2:D2}秒", span.Hours, span.Minutes, span.Seconds);
                }
            }
            else
            {
                remainTimeStr = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
            }
        }
        else
        {
            remainTimeStr = string.Empty;
        }

        return remainTimeStr;


    }

    public static void GetRemainTimeAndProgress(int timeStampNow, int timeStampTarget, int duration, out string remainTimeStr, out float progress)
    {
        // Same subtraction and tick scaling as the overload above. Here the text uses the largest
        // units present: for example, 3725 seconds gives "1小时2分", and 90 seconds gives "1分30秒".
        long TimeRemain = timeStampTarget - timeStampNow;
        if (TimeRemain > 0)
        {
            TimeRemain *= TimeSpan.TicksPerSecond;
            TimeSpan span = new TimeSpan(TimeRemain);

            if (span.Days >= 1)
            {
                remainTimeStr = string.Format("{0}天{1}小时{2}分", span.Days, span.Hours, span.Minutes);
            }
            else if (span.Hours >= 1)
            {
                if (span.Minutes >= 1)
                {
                    remainTimeStr = string.Format("{0}小时{1}分", span.Hours, span.Minutes);
                }
                else
                {
                    remainTimeStr = string.Format("{0}小时", span.Hours);
                }
            }
            else if (span.Minutes > 0)
            {
                if (span.Seconds == 0)
                {
                    remainTimeStr = string.Format("{0}分", span.Minutes);
                }
                else
                {
                    remainTimeStr = string.Format("{0}分{1}秒", span.Minutes, span.Seconds);
                }
            }
            else
            {
                remainTimeStr = string.Format("{0}秒", span.Seconds);
            }
            // duration is read as minutes. For example, 30 minutes left of a 120-minute duration
            // gives progress 1 - 30/120 = 0.75.
            progress = 1.0f - (float)span.TotalMinutes / duration;
        }
        else
        {
            // Once the target is reached or passed, the fixed expired text is returned and
            // progress is pinned at 1.
            remainTimeStr = "时间已到";
            progress = 1f;
        }

    }




    /// <summary>
    /// 验证字符是否是数字或者大小写字母
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsNumberAndWord(string value)
    {
        // Accepts only ASCII letters, digits and underscore. An empty string fails because + needs
        // at least one character.
        Regex r = new Regex(@"^[a-zA-Z_0-9]+$");
        Debuger.Log("r.Match(value).Success" + r.Match(value).Success);
        return r.Match(value).Success;
    }







    /// <summary>
    ///  旋转矩阵
    /// </summary>
    /// <param name="matrix"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    public static Color32[] RotateMatrix(Color32[] matrix, int n)
    {
        // Each output cell (i, j) takes input cell (n-1-j, i) in row-major order. For n = 2 the
        // output is [m2, m0, m3, m1]. matrix must hold at least n*n entries.
        Color32[] ret = new Color32[n * n];

        for (int i = 0; i < n; ++i)
        {
            for (int j = 0; j < n; ++j)
            {
                ret[i * n + j] = matrix[(n - j - 1) * n + i];
            }
        }
        return ret;
    }

    public static Texture2D rotateTexture(Texture2D originalTexture, bool clockwise)
    {
        Color32[] original = originalTexture.GetPixels32();
        Color32[] rotated = new Color32[original.Length];
        int w = originalTexture.width;
        int h = originalTexture.height;

        int iRotated, iOriginal;

        for (int j = 0; j < h; ++j)
        {
            for (int i = 0; i < w; ++i)
            {
                // Source pixel (x=i, y=j) goes to column h-1-j of row i in a texture h wide and w
                // tall. In Unity's bottom-left pixel order, that is a 90° counter-clockwise turn.
                iRotated = (i + 1) * h - j - 1;
                // When clockwise is true, the source is read back to front, which is a 180° turn.
                // Composed with the 90° counter-clockwise mapping, this gives 90° clockwise.
                iOriginal = clockwise ? original.Length - 1 - (j * w + i) : j * w + i;
                rotated[iRotated] = original[iOriginal];
            }
        }

        // Width and height are swapped for the output, and the format is always ARGB32 without
        // mipmaps, whatever the source format was.
        Texture2D rotatedTexture = new Texture2D(h, w, TextureFormat.ARGB32, false);
        rotatedTexture.SetPixels32(rotated);
        rotatedTexture.Apply();
        return rotatedTexture;
    }


    public static bool IsClickOnUI(ref string uiName)
    {
        // This overload alone returns false when there is no touch, and in that case uiName keeps
        // whatever value the caller passed in.
        if (Input.touchCount == 0) return false;
        // The hit test uses the first touch's finger id. When it hits UI, the currently selected
        // object is preferred. Otherwise the first result with a GameObject from a raycast at
        // Input.mousePosition is used.
        bool isClickOnUI = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        var go = EventSystem.current.currentSelectedGameObject;
        if (isClickOnUI)
        {
            if (go)
            {
                uiName = go.name;
                return true;
            }
            else
            {
                // The raycast runs only when the pointer is over UI but nothing is selected. An
                // empty result list falls through to false.
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> result = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, result);
                if (result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        if (item.gameObject)
                        {
                            uiName = item.gameObject.name;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public static bool IsClickOnUI(out Transform uiTram)
    {
        // Same decision path as the ref string overload, but it yields the hit object's Transform
        // and sets uiTram to null before any check.
        bool isClickOnUI = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        var go = EventSystem.current.currentSelectedGameObject;
        uiTram = null;
        if (isClickOnUI)
        {
            if (go)
            {
                uiTram = go.transform;
                return true;
            }
            else
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> result = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, result);
                if (result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        if (item.gameObject)
                        {
                            uiTram = item.gameObject.transform;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public static bool IsClickOnUI(out int layer)
    {
        bool isClickOnUI = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        var go = EventSystem.current.currentSelectedGameObject;
        // Same path again, reporting the hit object's layer. The value is 0 whenever the method
        // returns false.
        layer = 0;
        if (isClickOnUI)
        {
            if (go)
            {
                layer = go.layer;
                return true;
            }
            else
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> result = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, result);
                if (result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        if (item.gameObject)
                        {
                            layer = item.gameObject.layer;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    //设备ID
    public static string DeviceID
    {
        // Read fresh from SystemInfo on every access.
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public static Texture2D GetTextureFormName(string pathName)
    {
        Texture2D texture2D;
        int wid = 0;
        int height = 0;
        // Any path containing ".bmp" (case-insensitive) takes the raw path, even when the text is
        // not at the end. Every other file is decoded by Texture2D.LoadImage.
        if (pathName.ToLower().Contains(".bmp"))
        {
            // The first 54 bytes are the header, whose width and height size the texture, and the
            // rest is loaded as raw RGB24 data. Shorter files give null.
            using (FileStream fs = File.OpenRead(pathName))
            {
                if (fs.Length < 54)
                    return null;
                byte[] head = new byte[54];
                byte[] data = new byte[fs.Length - 54];

                fs.Read(head, 0, 54);
                fs.Read(data, 0, data.Length);

                try
                {
                    // Offsets 18 and 22 of the BMP header hold the width and height as
                    // little-endian 32-bit integers. If the pixel data does not fit the texture,
                    // the load throws, and the catch logs the size and returns null.
                    wid = BitConverter.ToInt32(head, 18);
                    height = BitConverter.ToInt32(head, 22);
                    texture2D = new Texture2D(wid, height, TextureFormat.RGB24, false);
                    texture2D.LoadRawTextureData(data);
                }
                catch (Exception e)
                {

                    Debuger.Log(e.ToString());
                    Debuger.LogFormat("wid:{0}, height:{1}", wid, height);
                    return null;
                }
                texture2D.Apply();
                return texture2D;

            }


        }
        else
        {
            // The 2x2 size is replaced by the decoded image size. Passing true marks the texture
            // non-readable, so its pixels cannot be read back on the CPU afterwards.
            texture2D = new Texture2D(2, 2);
            texture2D.LoadImage(File.ReadAllBytes(pathName), true);
            return texture2D;
        }
    }


    public static string GetLocalIP()
    {
        // Calls the GetDeviceIP method on the Android-side object held by Utils.androidUtil and
        // returns its string result.
        return Utils.androidUtil.Call<string>("GetDeviceIP");

    }

    public static IEnumerator SendWebRequest(string url, Action<UnityWebRequest> onStart, Action<bool, UnityWebRequest> onDone)
    {
        // The using block disposes the request when the coroutine ends, so onDone must read the
        // response data before it returns.
        using (UnityWebRequest uwr = new UnityWebRequest(url))
        {
            // 20-second timeout, with the body kept in memory. onStart runs before sending, so the
            // caller can still set the method, headers or upload handler.
            uwr.timeout = 20;
            uwr.downloadHandler = new DownloadHandlerBuffer();
            Debuger.LogFormat("begin to visit url:{0}", url);
            if (onStart != null)
                onStart(uwr);
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debuger.Log(uwr.error);
                if (onDone != null)
                    onDone(false, uwr);
            }
            else
            {
                Debuger.LogFormat("www.responseCode:{0}", uwr.responseCode);
                if (onDone != null)
                    onDone(true, uwr);
            }
        }
    }

    //下载专用
    public static IEnumerator SendDownloadRequest(string url, string downloadFullPathName, Action<UnityWebRequest> onStart, Action<bool, UnityWebRequest> onDone)
    {
        using (UnityWebRequest uwr = new UnityWebRequest(url))
        {
            // A timeout of 0 means no time limit, which suits large files. Chunked transfer is
            // turned off for the request.
            uwr.timeout = 0;
            uwr.chunkedTransfer = false;
            // The body is streamed straight to downloadFullPathName rather than kept in memory.
            // The request is disposed after onDone, just as in SendWebRequest.
            uwr.downloadHandler = new DownloadHandlerFile(downloadFullPathName);
            if (onStart != null)
                onStart(uwr);
            yield return uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debuger.LogFormat("failed.   {0} responseCode:{1} isNetworkError:{2} isHttpError:{3}", uwr.error, uwr.responseCode, uwr.isNetworkError, uwr.isHttpError);
                if (onDone != null)
                    onDone(false, uwr);
            }
            else
            {
                Debuger.LogFormat("Success.  www.responseCode:{0}", uwr.responseCode);
                if (onDone != null)
                    onDone(true, uwr);
            }
        }
    }
    public static IEnumerator CheckInternetConnection(Action<bool> onDone)
    {
        // Sends a GET to a fixed public site. onDone is called without a null check, so it must be
        // supplied.
        using (UnityWebRequest www = UnityWebRequest.Get("http://baidu.com"))
        {
            Debuger.LogFormat("before send");
            yield return www.Send();

            // Only a network error counts as offline. An HTTP error status still reports true,
            // because the server was reached.
            if (www.isNetworkError)
            {
                Debuger.LogFormat("internet error:{0}", www.error);

                onDone(false);
            }
            else
            {
                onDone(true);
            }
        }
    }
    #region 系统

    //允许屏幕为动
    public static void SetScreenNeverSleep()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    //允许系统默认
    public static void SetScreenSleepSystemDefault()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    //强制竖屏
    public static void SetScreenPortrait()
    {
        Debuger.Log("SetOrient_Protrait");
        Screen.orientation = ScreenOrientation.Portrait;
    }
    //强制横屏
    public static void SetScreenLandScape()
    {
        Debuger.Log("SetOrient_LandScape");
        // Leaves the orientation alone when it is already LandscapeLeft or when auto-rotation is
        // on.
        if (Screen.orientation != ScreenOrientation.AutoRotation && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Debuger.Log("SetOrient_LandScape success");
        }
    }
    //自动旋转
    public static void SetScreenAutoRotation()
    {
        Debuger.Log("SetOrient_AutoRotation");
        if (Screen.orientation != ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            Debuger.Log("SetOrient_Portrait success");
        }
    }

    #endregion
    /// <summary>
    /// 获取功能类型的标志名称
    /// </summary>
    /// <param name="payType"></param>
    /// <returns></returns>
    public static string GetPayTypeSpriteNameByPayTypeIndex(int payType)
    {
        // Maps a numeric pay type to the name of the SpriteNameToPayType member with that value.
        // Enum.GetName returns null when no member has that value.
        return Enum.GetName(typeof(SpriteNameToPayType), payType);
    }
    public static string InsertFormat(string input, int interval, string value)
    {
        // Inserts value after every interval characters. For example, "123456789" with interval 3
        // and "-" gives "123-456-789". The step of interval + 1 skips over the inserted text when
        // value is one character long.
        for (int i = interval; i < input.Length; input = input.Insert(i, value), i += interval + 1)
        {
        }
        return input;
    }

    #region 道具相关

    public static Vector2 UIScreen()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first call stores the screen size
        // it sees. Later calls reuse that stored size even after the screen changes.
        if (PlayerPrefs.GetInt("width") == 0)
        {
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetInt("height", Screen.height);
        }
        // Outside the Windows editor the stored size is returned. In the editor the live screen
        // size is returned, though the first size is still stored.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return new Vector2(PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height"));
        }
        return new Vector2(Screen.width, Screen.height);
    }

    public static bool IsShoujiHefa(string str)
    {
        // Accepts an optional leading 0, then 13, 15 or 18, then exactly eight digits. For
        // example, "13812345678" and "013812345678" match.
        string pattern = @"(^0{0,1}(13[0-9]|15[0-9]|15[0-9]|18[0-9])[0-9]{8}$)";
        return Regex.IsMatch(str, pattern);
    }

    #endregion

    public static void ReleaseMemory()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static void playBttonMus()
    {
        // The default of 1 means the click sound plays when no soundOn value has been saved. A
        // stored value of 0 or less silences it.
        if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
        {
            Audio.PlayClickOk();
        }
    }

    public static void playBttonMus(GameObject go)
    {
        playBttonMus();
    }


    public static void GameQuitInitDateToLoginView()
    {
        // First clears the app's state and models, then hides the main view, and only after that
        // shows login.
        MonoSingleton<AppMain>.Instance.ClearOnBack();
        Model.DeleteAll();
        TMessage.Notify<HideMainViewMsg>(null, true);
        TMessage.Notify<ShowLoginMsg>(null, true);
    }

    public static int getTimesWeekDay()
    {
        // DayOfWeek numbers Sunday as 0 and Saturday as 6, using the local clock.
        return (int)DateTime.Now.DayOfWeek;
    }

    public static byte[] ShowSpriteFromDisk(string url, Image image)//从网路加载图片
    {
        Debug.Log("downloading new image:" + url);
        Debug.Log("exist:" + File.Exists(url));
        Debug.Log(Time.time);

        // The while loop holds the calling thread until the WWW request finishes, so the frame
        // stalls for the whole load.
        WWW www = new WWW(url);
        while (www.isDone == false)
        { }//等待加载完成

        Debug.Log(Time.time);
        Texture2D tex = www.texture;
        Debug.Log(tex == null);

        byte[] date = tex.EncodeToPNG();

        // The sprite covers the whole texture with its pivot at the bottom-left corner. The
        // returned bytes are a fresh PNG encoding of the texture, not the downloaded bytes.
        Sprite temp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));

        image.sprite = temp;
        return date;
    }

    public static Texture2D ResizeToThumb(Texture2D source, int newWidth, int newHeight)
    {
        // Point filtering is set on the source itself, so the caller's texture keeps that change
        // after the call.
        source.filterMode = FilterMode.Point;
        RenderTexture rt = RenderTexture.GetTemporary(newWidth, newHeight);
        rt.filterMode = FilterMode.Point;
        // ReadPixels copies from whichever render texture is active, so rt must be made active
        // before the blit and read. The active texture is then reset to null and the temporary
        // texture released.
        RenderTexture.active = rt;
        Graphics.Blit(source, rt);
        Texture2D nTex = new Texture2D(newWidth, newHeight);
        nTex.ReadPixels(new Rect(0, 0, newWidth, newHeight), 0, 0);
        nTex.Apply();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);
        return nTex;
    }

    public static IEnumerator LoadImage(string path, Image image, Action<Texture2D> action = null)
    {
        Debuger.Log("LoadImage");

        // The spinner is shown before the request starts and hidden only after the sprite is
        // assigned. The callback then receives the same texture.
        CoreFramework.UIViewSingleton<SpinView>.Instance.Show(1f);
        WWW www = new WWW(path);
        yield return www;
        Debuger.Log("LoadImage1");

        Texture2D texture = www.texture;

        // Unlike ShowSpriteFromDisk, the sprite pivot here is the centre.
        Sprite temp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        image.sprite = temp;
        CoreFramework.UIViewSingleton<SpinView>.Instance.Hide();
        if (action != null)
        {
            action.Invoke(texture);
        }
    }

    public static string PathForFile(string filename, string dic)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS, five characters are cut from the end of persistentDataPath. The path is then
            // trimmed back to its last '/', and "Documents" and dic are appended beneath it.
            string path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            path = Path.Combine(path, "Documents");
            path = Path.Combine(path, dic);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, filename);


        }
        else if (Application.platform == RuntimePlatform.Android)
        {


            // On Android, the folder named by dic sits next to the last segment of
            // persistentDataPath, inside its parent directory.
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            path = Path.Combine(path, dic);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return Path.Combine(path, filename);
        }
        else
        {
            // On other platforms, the folder is placed in the parent of Application.dataPath. The
            // folder is created if missing on every platform, so the returned path can be written
            // to directly.
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            path = Path.Combine(path, dic);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, filename);
        }
    }

    /// <summary>
    /// 保存文件到本地
    /// </summary>
    /// <param name="bytes">要保存的bytes</param>
    /// <param name="path">要保存的路径</param>
    public static void SaveNativeFile(byte[] bytes, string path)
    {
        // FileMode.Create makes a new file or truncates an existing one, so earlier contents are
        // replaced.
        FileStream file = new FileStream(path, FileMode.Create);
        file.Write(bytes, 0, bytes.Length);
        file.Flush();
        file.Close();
    }

    public static Texture2D GetNativeFile(string path)
    {
        try
        {
            byte[] imgBytes = ReadFile(path);
            int imgWidth = Screen.width;
            int imgHeight = Screen.height;
            // The screen size is only a starting size, since LoadImage resizes the texture to the
            // image. Any exception, such as a missing file, gives null.
            Texture2D imageTex = new Texture2D(imgWidth, imgHeight);
            imageTex.LoadImage(imgBytes);        //将获得的bytes给纹理贴图
            return imageTex;
        }
        catch (Exception)
        {
        }
        return null;
    }

    //读取
    public static byte[] ReadFile(string filePath)
    {
        //使用流的形式读取 
        FileStream files = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        files.Seek(0, SeekOrigin.Begin);
        // The buffer is sized to the whole file, and the file is read in a single Read call.
        byte[] bytes = new byte[files.Length];
        files.Read(bytes, 0, (int)files.Length);//读取流 从第几个字节开始 读取多少，保存在bytes数组   
        files.Close();
        return bytes;
    }

    public static long GetTimeStamp(System.DateTime dateTime)
    {
        // Both the value and the 1970-01-01 epoch are converted to local time before subtracting.
        // The cast to long drops fractional seconds.
        return (long)(dateTime.ToLocalTime() - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
    }

    /// <summary>
    /// base64解密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string Base64Decode(string str)
    {
        // Null or empty input returns an empty string without calling Convert.
        if (str == null || str == "")
        {
            return "";
        }
        // Input that is not valid Base64 makes Convert.FromBase64String throw a FormatException,
        // which is not caught here.
        byte[] data = Convert.FromBase64String(str);
        return Encoding.UTF8.GetString(data);
    }
    /// <summary>
    /// base64加密
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string Base64Encode(string str)
    {
        if (str == null || str == "")
        {
            return "";
        }
        byte[] data = Encoding.UTF8.GetBytes(str);
        return Convert.ToBase64String(data);

    }
    public static String GetNowTimeString()
    {
        // Builds today's local date as a year, a two-digit month and a two-digit day, each
        // followed by its Chinese unit character.
        var arr = System.DateTime.Now.ToString("yyyy:MM:dd").Split(':');
        return string.Format("{0}年{1}月{2}日", arr[0], arr[1], arr[2]);
    }
    public static String GetTimeString()
    {
        return System.DateTime.Now.ToLongDateString();
    }

    public static bool GetSameTimeByString(String timeStr)
    {
        // Returns true only when timeStr is the exact output GetTimeString would give today under
        // the current culture.
        return System.DateTime.Now.ToLongDateString() == timeStr;
    }

}
