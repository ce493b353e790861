/*
 * Gathers unrelated static helpers for a Unity game: lazily created Android bridge objects,
 * logging and timing, file hashing, copying and listing, size and timestamp formatting, string
 * parsing, weighted random picks and scene-graph walks. Nested types add a serializable dictionary
 * and list wrapper, a coroutine-driven queue that runs one element at a time until ClearHoldState
 * releases it, a lazily created dictionary, a cache of Unity yield instructions, and two pools
 * that reuse instantiated prefabs. The queue waits through Yield, so it shares its cached
 * WaitForSeconds objects. StartTime and LogTimeElapsed share startTime, so StartTime must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using DG.Tweening;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.Networking;

public static class Utils
{
    public static bool ISDEBUG = true;

    static AndroidJavaObject _androidUtil;

    public static AndroidJavaObject androidUtil
    {
        get
        {
            // Builds the Java helper object once, passing the application identifier to its
            // constructor, and reuses it on later reads.
            if (_androidUtil == null)
            {
              _androidUtil = new  AndroidJavaObject( "com.pi.androidutils.AndroidUtils" ,null, Application.identifier );
               
            }
            return _androidUtil;
        }
    }

    static AndroidJavaObject _currentActivity;

    /// <summary>
    /// Looked up on first access, so the class also loads where there is no Android player.
    /// </summary>
    public static AndroidJavaObject currentActivity
    {
        get
        {
            if (_currentActivity == null)
            {
                _currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _currentActivity;
        }
    }

   

    /// <summary>
    /// Needs one or more characters, all digits, so an empty string returns false and a null string
    /// makes the regex throw.
    /// </summary>
    public static bool IsNumberic(string message)
    {
        System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"^\d+$");
        if (rex.IsMatch(message))
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Zero until StartTime runs, so an earlier LogTimeElapsed reports the plain time of day.
    /// </summary>
    static TimeSpan startTime;
    public static void StartTime()
    {
        startTime = DateTime.Now.TimeOfDay;
    }

    public static void LogTimeElapsed(string tag = "")
    {
        Debuger.LogFormat("{0} elapse: {1}", tag, timeElapsed);
    }

    static string timeElapsed
    {
        get
        {
            return (DateTime.Now.TimeOfDay - startTime).ToString();
        }
    }

    /// <summary>
    /// Reads every public property through reflection and logs its name and current value.
    /// </summary>
    public static void PrintAllPorperties(object o)
    {
        Type type = o.GetType();
        Debuger.LogFormat("prop count:{0} type:{1}",type.GetProperties().Length,o.GetType());
        foreach (var property in type.GetProperties())
        {
            Debuger.LogFormat("{0} : {1}", property.Name, property.GetValue(o, null));
        }
    }

    public static void PrintDicKVs<T,V>(Dictionary<T,V> dic)
    {
        Debuger.Log("Print out Dic");
        foreach(var item in  dic)
        {
            Debuger.LogFormat("key:{0} value:{1}", item.Key,item.Value);
        }
    }

    /// <summary>
    /// 获取文件哈希值
    /// </summary>
    /// <param name="path">路径</param>
    /// <returns></returns>
    public static string getMD5Hash(string pathName)
    {
        string result = "";
        FileStream file = null;

        // The hash is returned as uppercase hex with the dashes removed, 32 characters; any
        // failure is logged and leaves the empty result.
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        try
        {
            // FileShare.ReadWrite lets the file be hashed while another process still has it open
            // for writing.
            file = new FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] retVal = md5.ComputeHash(file);
            file.Close();

            result = BitConverter.ToString(retVal).Replace("-", "");

        }
        catch (Exception ex)
        {
            Debuger.Log(ex.Message);
        }
        return result;
    }




    public static bool Get3DColliderByScreenTouch(string layerMask = "")
    {
        // Casts from the main camera through the mouse position, up to 10000 units, against only
        // the named layers.
        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if(Physics.Raycast(_ray,10000,LayerMask.GetMask(layerMask)))
        {
            return true;
        }
        else
            return false;
    }

    public static Transform GetLastChild(Transform parent)
    {
        // Walks back from the last child and returns the first one active in the hierarchy, or
        // null after logging when none is.
        int index = parent.childCount-1;
        while (index >= 0 && parent.GetChild(index).gameObject.activeInHierarchy == false)
        {
            index--;
        }

        if (index >= 0)
            return parent.GetChild(index);
        else
        {
            Debuger.Log("all unactive");
            return null;
        }

    }

    public static int GetRandomIndexByDifferentWeight(List<float> rates)
    {
        Debuger.Log("GetRandomIndexByDifferentWeight() rates:"+ rates.ListToString(","));

        // Builds cumulative sums with a leading 0: rates [0.2,0.5,0.3] give fields
        // [0,0.2,0.7,1.0], so a random 0.45 falls in (0.2,0.7) and returns 1.
        List<float> fields = new List<float>();
        fields.Add(0);
        for (int i=0;i< rates.Count; i++)
        {
            fields.Add(rates[i] + fields[i]);
        }

        Debuger.Log("GetRandomIndexByDifferentWeight() fields:" + fields.ListToString(","));

        float _random = UnityEngine.Random.value;
        // Random.value lies in [0,1], so the weights need to add up to 1 to cover it; a value in
        // no open interval is logged and returns 0.
        for (int i=0;i< fields.Count - 1; i++)
        {
            if (_random > fields[i] && _random < fields[i + 1])
                return i;
        }

        Debuger.Log("error");
        return 0;
    }


    public static void RecursiveForAllChildren(Transform target, Action<Transform> action)
    {
        if(!target )
        {
            Debuger.Log("ForAllChild() error:  target is null");
            return;
        }

        // Runs on the node before its children, so the visit is depth-first pre-order.
        action(target);

        foreach (Transform child in target)
            Utils.RecursiveForAllChildren(child, new Action<Transform>(t =>
            {
                action(t);
            }));
    }




    public static void TestWhichKeyDown()
    {
        // Tests KeyCode values 0 to 509 and logs only the first key pressed this frame.
        for (int i=0;i<510;i++)
        {
            if(Input.GetKeyDown((KeyCode)i))
            {
                Debuger.Log("Keydown !!!!!!!!!   --> " + i);
                break;
            }
        }
    }

    public static void SetRTAnchoredOffset(RectTransform rt,Vector2 delta)//UI移动早通过修改anchoredposition实现!!!!!!1刚才是修改position.
    {
        var x = rt.anchoredPosition.x;
        var y = rt.anchoredPosition.y;
        rt.anchoredPosition = new Vector2(x + delta.x, y + delta.y);
    }


    public static void SetFadeEffect(bool isFade, GameObject target,Material greyMaterial = null)
    {
        // Covers only active Images; a null material puts each back on the default UI material.
        Array.ForEach(target.GetComponentsInChildren<Image>(),
                    img =>
                    {
                        img.material = isFade == true
                        ? greyMaterial
                        : null;
                    });
    }

    public static Vector2 GetCanvasPosByWorld(Vector3 worldPos,Canvas canvas,Vector2 UIoffset)
    {
        // The offset is given in reference-resolution units, so it is divided by the canvas scale
        // ratio before it is added to the screen point.
        UIoffset = UIoffset / MonoSingleton<CanvasManager>.Instance.canvasScaleRatio;
        Vector2 tempPos = (Vector2)Camera.main.WorldToScreenPoint(worldPos) + UIoffset ;
        Vector2 localPos;
        // Uses the canvas's worldCamera for the conversion; on failure it only logs, and localPos
        // is still returned.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, tempPos, canvas.worldCamera, out localPos))
        {
            Debuger.Log("getlandPos in cavas error!!!!");
        }
        return localPos;
    }

   
    public static void UnityLog(object message)
    {
        // Defers the log through Loom onto the main thread, so it can be called from worker
        // threads.
        Loom.QueueOnMainThread(() =>
      {
          Debuger.LogWarning(message);
      });
    }

    /// <summary>
    /// Must run as a coroutine; it checks the load once per frame and calls onDone once isDone is
    /// true.
    /// </summary>
    public static IEnumerator LoadAsyncScene(string sceneName, Action onDone = null)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
        while (!asyncLoad.isDone)
            yield return null;
        if (onDone != null)
            onDone();
    }


    public static void ReverseIterateList<T>(List<T> list,Action<T> action)
    {
        // Going backwards lets the action remove the item it was given without shifting the items
        // still to be visited.
        for(var i = list.Count-1; i >= 0; i--)
        {
            action(list[i]);
        }
    }

    public static void PrintObject()
    {
    }




    public static void CopyEntireDir(string sourcePath, string destPath)
    {
        // Mirrors every subdirectory by replacing sourcePath with destPath in each path, so the
        // tree exists before files are copied into it.
        string[] directories = Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories);
        foreach (var item in directories)
        {
            Directory.CreateDirectory(item.Replace(sourcePath, destPath));
        }
        string[] files = Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories);
        foreach (var item in files)
        {
            // Skips any path containing ".meta" and overwrites files already at the destination.
            if (!item.Contains(".meta"))
                File.Copy(item, item.Replace(sourcePath, destPath), true);
        }
    }

    /// <summary>
    /// 获取指定目录中所有文件列表
    /// </summary>
    /// <param name="strDirectory"></param>
    public static List<FileInfo> GetAllFilesInDirectory(string strDirectory)
    {
        List<FileInfo> testfiles = new List<FileInfo>();

        DirectoryInfo theFolder = new DirectoryInfo(strDirectory);

        //遍历文件夹  
        DirectoryInfo[] dirInfo = theFolder.GetDirectories();
        // Collects this folder's files first, then for each subfolder its own files followed by
        // everything found recursively below it.
        FileInfo[] fileInfo = theFolder.GetFiles();
        if (fileInfo.Length != 0)
        {
            testfiles.AddRange(fileInfo);
        }
        //遍历文件  
        foreach (DirectoryInfo nextFolder in dirInfo)
        {
            DirectoryInfo dicInfo = new DirectoryInfo(nextFolder.FullName);
            DirectoryInfo[] direcInfo = dicInfo.GetDirectories();
            FileInfo[] filInfo = dicInfo.GetFiles();
            if (filInfo.Length != 0)
            {
                testfiles.AddRange(filInfo);
            }
            foreach (DirectoryInfo deeper in direcInfo) testfiles.AddRange(GetAllFilesInDirectory(deeper.FullName));
        }
        return testfiles;
    }


    public static string GetFileSize(long size)
    {
        // unitSize is a double, so each division is fractional: 1536 gives "1.5KB" and 1048576
        // gives "1.0MB".
        double unitSize = 1024;
        if (size < unitSize)
        {
            return size + "B";
        }
        else if (size < Math.Pow(unitSize, 2))  return (size / unitSize).ToString("f1") + "KB";
        else if (size < Math.Pow(unitSize, 3))  return (size / Math.Pow(unitSize, 2)).ToString("f1") + "MB";
        else if (size < Math.Pow(unitSize, 4)) return (size / Math.Pow(unitSize, 3)).ToString("f1") + "GB";
        else return (size / Math.Pow(unitSize, 4)).ToString("f1") + "TB";
    }


    /// <summary>
    /// 获取距离当前最近的周日的时间戳
    /// </summary>
    /// <returns></returns>
    public static int getSundayTimeSape()
    {
        DateTime now = DateTime.Now;
        DateTime _currentDate = new DateTime(now.Year, now.Month, now.Day);

        // Turns the weekday into days left until Sunday, for example Wednesday (3) becomes 4, and
        // Sunday itself stays 0; the result is 21:00 that Sunday.
        int weekNow = (int)now.DayOfWeek;
        if (weekNow != 0)
            weekNow = 7 - weekNow;

        return DateTimeToTimestamp(_currentDate.AddDays(weekNow)) + 3600 * 21;
    }

    public static int getNightTimeSape(int datatime)
    {
        DateTime now = DateTime.Now;
        DateTime _currentDate = new DateTime(now.Year, now.Month, now.Day);
        Debuger.Log("day=" + _currentDate + "时间戳=" + DateTimeToTimestamp(_currentDate));
        // Local midnight today plus datatime hours, so 22 gives 22:00 today.
        return DateTimeToTimestamp(_currentDate) + datatime * 3600;
    }


    public static DateTime StringToDateTime(string dataTime)
    {
        // Expects year, month and day joined by '-'; too few parts or non-numeric text make the
        // indexing or int.Parse throw.
        string[] temp = dataTime.Split('-');
        int year = int.Parse(temp[0]);
        int month = int.Parse(temp[1]);
        int day = int.Parse(temp[2]);
        System.DateTime dt = new System.DateTime(year, month, day);
        return dt;
    }

    public static DateTime TimestampToDateTime(Int64 timestamp)/*将时间戳转换成为datetime格式*/
    {
        // Counts seconds from the Unix epoch as converted to local time, matching
        // DateTimeToTimestamp so the two convert back and forth.
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime = timestamp * TimeSpan.TicksPerSecond;
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime targetDt = dateTimeStart.Add(toNow);
        return targetDt;
    }

    public static int DateTimeToTimestamp(DateTime dt)/*将datetime格式转换成为时间戳*/
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan toNow = dt.Subtract(dtStart);
        // The seconds are truncated to int.
        return (int)(toNow.TotalSeconds);
    }

    public static bool CheckInBitEnums(AR_STATE target, AR_STATE compare)
    {
        // True only when every flag set in target is also set in compare, so target A|B with
        // compare A|B|C gives true.
        return (target & compare) == target;
    }

    public static string FindUrlInString(string targetStr)
    {
        // Returns the first http, https or ftp URL found, or an empty string when nothing matches.
        return System.Text.RegularExpressions.Regex.Match(targetStr , @"((http|ftp|https):\/\/[\w\-_]+(\.[\w\-_]+)+([\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])?)").Value;
    }

    public static float ParseNumBetween(string str,string leftSign,string rightSign)
    {
        if(str.Contains(leftSign) &&  str.Contains(rightSign))
        {
            var _leftIndex = str.IndexOf(leftSign);
            var _rightIndex = str.IndexOf(rightSign);

            // Takes the text from one character after leftSign up to rightSign: "(12)" with "("
            // and ")" gives indices 0 and 3 and parses "12"; -1 means a sign was missing.
            return float.Parse(str.Substring(_leftIndex+1, _rightIndex- _leftIndex-1 ));
        }else
        {
            return -1;
        }
    }

    /// <summary>
    /// C#数组转换Java数组
    /// </summary>
    /// <returns>The java array from C# array.</returns>
    /// <param name="values">Values.</param>
    /// <param name="typeName">Java语言下的变量类型women</param>
    public static AndroidJavaObject GetJavaArrayFromCSharp(AndroidJavaObject[] values, string typeName = "java.lang.String")
    {
        // Creates a Java array with java.lang.reflect.Array.newInstance, typed by typeName's
        // class, then fills it slot by slot with Array.set.
        AndroidJavaClass arrayClassReference = new AndroidJavaClass("java.lang.reflect.Array");
        AndroidJavaObject arrayObject = arrayClassReference.CallStatic<AndroidJavaObject>("newInstance",
                                            new AndroidJavaClass(typeName), values.Length);

        for (int i = 0; i < values.Length; ++i)
        {
            arrayClassReference.CallStatic("set", arrayObject, i, values[i]);
        }

        return arrayObject;
    }

    [System.Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TKey> _keys = new List<TKey>();
        [SerializeField]
        private List<TValue> _values = new List<TValue>();

        // save the dictionary to lists
        public void OnBeforeSerialize()
        {
            // Unity stores only the two lists, so the pairs are copied into them before each
            // serialization.
            _keys.Clear();
            _values.Clear();
            _keys.Capacity = this.Count;
            _values.Capacity = this.Count;
            foreach (var pair in this)
            {
                _keys.Add(pair.Key);
                _values.Add(pair.Value);
            }
        }

        // load dictionary from lists
        public void OnAfterDeserialize()
        {
            this.Clear();

            // Pairs are rebuilt by position, and keys or values beyond the shorter list are
            // dropped; a repeated key makes Add throw.
            var count = Mathf.Min(_keys.Count, _values.Count);
            for (var i = 0; i < count; ++i)
            {
                this.Add(_keys[i], _values[i]);
            }
        }
    }

    [System.Serializable]
    public class SerializationList<T>
    {
        [SerializeField]
        private List<T> target;

        public List<T> ToList()
        {
            return target;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="target"></param>
        public SerializationList(List<T> target)
        {
            this.target = target;
        }
    }

    public static string GetStrToJson<T>(T t)
    {
        return JsonMapper.ToJson(t);
    }

    public static T GetJsonToClass<T>(string str)
    {
        return JsonMapper.ToObject<T>(str);
    }

    public static JsonData GetStrToData(string str)
    {
        return JsonMapper.ToObject(str) ;
    }




    public class CoroutineQueue
    {
        public struct Element
        {
            public Action post, pre, payload, afterPayload;
            public string tag;
            public Element(string tag, Action pl, Action pre = null, Action after = null, Action post = null)
            {
                payload = pl;
                this.pre = pre;
                this.post = post;
                afterPayload = after;
                this.tag = tag;
            }
        }

        private MonoBehaviour mono;
        private LinkedList<Element> queue;
        /// <summary>
        /// breakflag ends the polling loop; processing marks that the head element has run and
        /// waits for ClearHoldState.
        /// </summary>
        bool breakflag, processing;

        public CoroutineQueue(MonoBehaviour mono)
        {
            this.mono = mono;
            queue = new LinkedList<Element>();
            mono.StartCoroutine(Start());
        }


        private IEnumerator Start()
        {
            Debuger.Log("CoroutineQueue start");
            // Stop only takes effect when the loop next checks breakflag, after the current wait.
            while (!breakflag)
            {
                if (!processing && queue.Count > 0)
                {

                    Element elem = queue.First.Value;
                    // The head stays on hold until ClearHoldState is called, so pre, payload and
                    // afterPayload run once per step; a payload may clear it at once.
                    processing = true;

                    if (elem.pre != null)
                        elem.pre();

                    // After this branch the loop does not yield, so a payload that calls
                    // ClearHoldState lets the next element start in the same frame.
                    elem.payload();

                    if (elem.afterPayload != null)
                        elem.afterPayload();
                }
                else
                {
                    // Polls every 0.15 seconds through the shared cached WaitForSeconds.
                    yield return Yield.GetYieldForSeconds(0.15f);
                }
            }
        }

        public void Enqueue(string tag, Action pl, Action pre = null, Action after = null, Action post = null)
        {
            Element elem = new Element(tag, pl, pre, after, post);
            queue.AddLast(elem);
        }

        /// <summary>
        /// 需要按照步骤走完，需手动调用，将队列头元素清除
        /// </summary>
        public void ClearHoldState()
        {
            if (queue.Count <= 0)
            {
                Debuger.Log("queue empty");
                return;
            }
            Element temp = queue.First.Value;
            if (temp.post != null)
                temp.post();

            // Runs post before removing the head and then clears processing, so the loop can start
            // the next element.
            queue.RemoveFirst();
            processing = false;
        }

        public int GetCount()
        {
            return queue.Count;
        }

        public void Stop()
        {
            breakflag = true;
        }

        public void PrintQueue()
        {
            // Logs nothing at all when more than six elements are queued.
            if (queue.Count>6) //上限个数
                return;
            string _tempTag = "";
            foreach (var item in queue)
            {
                _tempTag += item.tag;
                _tempTag += ";";
            }
            Debuger.LogFormat("Queue Count:{0} content:{1}",queue.Count,_tempTag);

        }

        bool Contains(string name)
        {
            foreach (var item in queue)
            {
                // Tags are compared with Equals, so a null tag on a queued element would throw
                // here.
                if (item.tag.Equals(name))
                    return true;
            }
            return false;
        }
    }

    public  class DicRes<T,U>
    {
        Dictionary<T, U> _content;

        public Dictionary<T,U> content
        {
            get
            {
                if (_content == null)
                    _content = new Dictionary<T, U>();
                return _content;
            }
        }

        /// <summary>
        /// A missing key is added with default(U), so reading also grows the dictionary.
        /// </summary>
        public U Get(T t)
        {
            if (!content.ContainsKey(t))
                content.Add(t, default(U));
            return content[t];
        }

        public void Set(T t,U u)
        {
            // Makes sure the key exists first, then overwrites its value.
            Get(t);
            content[t]= u;
        }

        public int GetCount()
        {
            return content.Count;
        }

        public void Clear()
        {
            content.Clear();
        }

        public void Print()
        {
            Utils.PrintDicKVs(content);
        }
    }

    /// <summary>
    /// 代替yieldinstruction.  尽量避免频繁调用yieldinstruction 导致的gc压力，
    /// </summary>
    public class Yield
    {
        /// <summary>
        /// One WaitForSeconds per exact float value is created and reused; 0.15f and 0.1500001f
        /// become separate entries.
        /// </summary>
        private static Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(100);



        private static WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();

        private static WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate();

        public static WaitForEndOfFrame GetYieldEndOfFrame
        {
            get
            {
                return _endOfFrame;
            }
        }

        public static WaitForFixedUpdate GetYieldFixedUpdate
        {
            get
            {
                return _fixedUpdate;
            }
        }

        public static WaitForSeconds GetYieldForSeconds(float seconds)
        {
            if (!_timeInterval.ContainsKey(seconds))
                _timeInterval.Add(seconds, new WaitForSeconds(seconds));
            return _timeInterval[seconds];
        }
    }

    /// <summary>
    /// 对象池。模板设计--一种是一个重型父类处理共同逻辑，
    /// 一种是泛型提取公共逻辑--通常挪用泛型参数范围。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ObjPool<T> where T : MonoBehaviour
    {

        public List<T> pool;

        public GameObject objPrefab;

        private Transform parent,cacheParent;

        public ObjPool(GameObject prefab, Transform parent)
        {
            pool = new List<T>();
            objPrefab = prefab;
            this.parent = parent;
            // Returned elements sit inactive under this root, which is itself a child of parent.
            cacheParent = new GameObject("poolCacheRoot").transform;
            cacheParent.SetParent(parent);
        }

        public T GetElement(bool forceCreate = false)
        {
            if (!forceCreate)
                for (int x = pool.Count - 1; x >= 0; x--)
                {
                    var item = pool[x];
                    // Unity's == treats destroyed objects as null, so entries destroyed elsewhere
                    // are dropped while scanning from the end.
                    if (item == null)
                        pool.RemoveAt(x);
                    else if (item.gameObject == null)
                        pool.RemoveAt(x);
                    else if (!item.gameObject.activeSelf)
                    {
                        // Reuses an inactive element by reactivating it and moving it back under
                        // parent.
                        item.gameObject.SetActive(true);
                        item.transform.SetParent(parent);
                        return item;
                    }
                }

            T comp = default(T);
            try
            {
                comp = MonoBehaviour.Instantiate(objPrefab, parent).GetComponent<T>();
            }catch(Exception ex)
            {
                Debug.Log("PoolGenException:"+ex.Message);           
                Debuger.LogFormat("MissingReferenceException:{0} \n{1}", ex.Message, parent.name);
            }
            // If Instantiate throws, comp stays default and that value is still added and
            // returned; later scans remove it as null.
            pool.Add(comp);
            return comp;
        }

        public void CacheToBackEnd(T element)
        {
            // Looks the element up in the pool, then parks it inactive under cacheParent so
            // GetElement can hand it out again.
            var _cache = pool.Find(item => item == element);
            _cache.transform.SetParent(cacheParent);
            _cache.gameObject.SetActive(false);
        }

        public void CacheAllToBackEnd()
        {
            // Parks every pooled element, active or not, under cacheParent.
            pool.ForEach(e => { e.gameObject.SetActive(false); e.transform.SetParent(cacheParent); });
        }


    }

    public class UIViewControllerPool<T> where T : UIViewController
    {
        public List<UIViewController> pool;

        GameObject objPrefab;

        Transform parent;

        public UIViewControllerPool(GameObject prefab, Transform parent)
        {
            pool = new List<UIViewController>();
            objPrefab = prefab;
            this.parent = parent;
        }

        public UIViewController GetElement(bool forceCreate = false)
        {
            if (!forceCreate)
                for (int x = pool.Count - 1; x >= 0; x--)
                {
                    var item = pool[x];
                    if (item == null)
                        pool.RemoveAt(x);
                    else if (!item.isShow)
                    {
                        item.Show();
                        return item;
                    }
                }
            UIViewController comp = null;
            try
            {
                comp = GameObject.Instantiate(objPrefab, parent).GetComponent<UIViewController>();
            }
            catch (MissingReferenceException ex)
            {
                Debuger.LogFormat("MissingReferenceException:{0} \n{1}", ex.Message,parent.name);
            }
            pool.Add(comp);
            return comp;
        }

        public void CacheToBackEnd(UIViewController element)
        {
            // Hides the first pooled controller equal to element, which keeps it in the pool for
            // reuse.
            pool.Find(item => {
                if (item == element)
                    return true;
                else
                    return false;
            }).Hide();
        }
        public void CacheAllToBakEnd()
        {
            // Hides every pooled controller so that all of them can be reused.
            pool.ForEach(e => {e.Hide(); });
        }

    }

}
