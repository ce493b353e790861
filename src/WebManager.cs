/*
 * Provides coroutine HTTP helpers that show SpinView while a request runs and report results
 * through success and failure callbacks. Each helper can add the stored UserInfo token as the
 * Authorization header and applies the timeout field, except the file upload. A network or HTTP
 * error reaches failedAction, with an exact "Request timeout" error swapped for a localized text.
 * Most helpers then read the reply twice: JsonUtility supplies code and message, and
 * Utils.GetStrToData supplies the JsonData passed to successAction. Code 200 means success; in the
 * JSON Request and RequestWWWForm a 403 sends the player back to the login view; any other code
 * goes to failedAction. LoginGame sends credentials without a token and stores the returned token,
 * which later requests put in their header.
 */
using System;
using System.Collections;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using CoreFramework;
using LitJson;
using LuaFramework;

public class WebManager : MonoSingleton<WebManager>
{
    /// <summary>
    /// Seconds assigned to UnityWebRequest.timeout by every helper except RequsetTexture.
    /// </summary>
    public int timeout = 10;
    /// <summary>
    /// 直接传送JSON字符串类型
    /// </summary>
    /// <returns></returns>
    public IEnumerator Request(string url, string objects = null, Action<JsonData> successAction = null, Action<string> failedAction = null, bool isToken = true, WebType netType = WebType.POST)
    {
        // Sends a JSON string body; callers must run the returned IEnumerator with StartCoroutine.
        // Only the body length is logged, not its content.
        SpinView.Instance.Show(1f);
        Debug.LogFormat("request={0},objects={1},istoken={2},netType={3},time={4}", url, objects == null ? 0 : objects.Length, isToken, netType, Time.time);
        using UnityWebRequest www = new UnityWebRequest(url, netType.ToString());
        if (isToken)
        {
            Debuger.Log("token set");
            // The token is sent as stored, with no scheme prefix; it is set by LoginGame.
            www.SetRequestHeader("Authorization", UserInfo.instance.token);
        }
        www.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        www.timeout = timeout;
        www.downloadHandler = new DownloadHandlerBuffer();
        // POST always gets an upload handler, even when objects is null; GET attaches a body only
        // when objects is given; other verbs send no body.
        switch (netType)
        {
            case WebType.POST:
                if (objects != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(objects);
                    www.uploadHandler = new UploadHandlerRaw(bytes);
                }
                else
                {
                    byte[] bytes = null;
                    www.uploadHandler = new UploadHandlerRaw(bytes);
                }
                break;
            case WebType.GET:
                if (objects != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(objects);
                    www.uploadHandler = new UploadHandlerRaw(bytes);
                }
                break;
            default:
                Debug.Log("其它类型");
                break;
        }
        // The coroutine resumes here only after the request finishes, fails or times out.
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            SpinView.Instance.Hide();
            Debug.Log("url" + url + "/error=" + www.error);
            if (failedAction != null)
            {
                // The match is on the exact error text; any other error is passed through
                // unchanged.
                if (www.error == "Request timeout")
                {
                    failedAction.Invoke("网络请求超时");
                }
                else
                {
                    failedAction.Invoke(www.error);
                }
            }
        }
        else
        {
            SpinView.Instance.Hide();
            try
            {
                var str = www.downloadHandler.text;
                // JsonUtility only supplies code and message here; the JsonData from GetStrToData
                // is what callers receive.
                BaseDataInfo baseDataInfo = JsonUtility.FromJson<BaseDataInfo>(str);
                JsonData dataInfo = Utils.GetStrToData(str);
                Debug.Log("str = " + str);
                // On code 200 successAction receives the whole envelope, not just its data field;
                // for example, LoginGame reads ["data"] itself. The data part is logged only when
                // the key exists.
                if (baseDataInfo.code == 200) //成功
                {
                    if (successAction != null)
                    {
                        if (((IDictionary)dataInfo).Contains("data"))
                        {
                            Debuger.LogFormat("response data:{0} time:{1}", dataInfo["data"].ToJson(), Time.time);
                        }
                        successAction(dataInfo);
                    }
                    yield break;
                }
                else if (baseDataInfo.code == 403)
                {
                    // A 403 is treated as the account being signed in elsewhere: the game returns
                    // to the login view and a toast is shown; failedAction is not called.
                    GameTool.GameQuitInitDateToLoginView();
                    ToastManager.Instance.Show("该用户在其他设备上登录", TOAST_TYPE.common, false);
                    yield break;
                }
                else
                {
                    if (failedAction != null)
                    {
                        // Any other code, such as 500, passes the server's message field to
                        // failedAction.
                        failedAction(baseDataInfo.message);
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch also receives exceptions thrown inside successAction, so a callback
                // that throws is reported to failedAction with the exception message.
                Debug.LogError("解析json异常url" + url + "/error=" + ex.Message);
                if (failedAction != null)
                {
                    failedAction(ex.Message);
                }
            }
        }
    }

    public IEnumerator RequestWWWForm(string url, WWWForm form = null, Action<JsonData> successAction = null, Action<string> failedAction = null, bool isToken = true, WebType netType = WebType.POST)
    {
        // Form variant: POST sends the form through UnityWebRequest.Post; GET and any other verb
        // use Get, and the form is ignored.
        Debug.LogFormat("request={0},form={1},istoken={2},netType={3},time={4}", url, form, isToken, netType, Time.time);
        SpinView.Instance.Show(1f);
        UnityWebRequest www;
        switch (netType)
        {
            case WebType.POST:
                www = UnityWebRequest.Post(url, form);
                break;
            case WebType.GET:
                www = UnityWebRequest.Get(url);
                break;
            default:
                www = UnityWebRequest.Get(url);
                Debug.Log("其它类型");
                break;
        }
        if (isToken)
        {
            Debuger.Log("token set");
            www.SetRequestHeader("Authorization", UserInfo.instance.token);
        }
        // The form-urlencoded Content-Type is set after the request is created, together with the
        // token and timeout.
        www.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
        www.timeout = timeout;
        // A new DownloadHandlerBuffer replaces the one the factory method created.
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            SpinView.Instance.Hide();
            Debug.Log("url" + url + "/error=" + www.error);
            if (failedAction != null)
            {
                if (www.error == "Request timeout")
                {
                    failedAction.Invoke("网络请求超时");
                }
                else
                {
                    failedAction.Invoke(www.error);
                }
            }
        }
        else
        {
            SpinView.Instance.Hide();
            try
            {
                var str = www.downloadHandler.text;
                BaseDataInfo baseDataInfo = JsonUtility.FromJson<BaseDataInfo>(str);
                JsonData dataInfo = Utils.GetStrToData(str);
                Debug.Log("str = " + str);
                if (baseDataInfo.code == 200) //成功
                {
                    if (successAction != null)
                    {
                        successAction(dataInfo);
                    }
                    // This overload has no using block, so every exit path disposes the request
                    // itself: here, the 403 branch, and the end of the method.
                    www.Dispose();
                    yield break;
                }
                else if (baseDataInfo.code == 403)
                {
                    GameTool.GameQuitInitDateToLoginView();
                    ToastManager.Instance.Show("该用户在其他设备上登录", TOAST_TYPE.common, false);
                    www.Dispose();
                    yield break;
                }
                else
                {
                    if (failedAction != null)
                    {
                        failedAction(baseDataInfo.message);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("解析json异常url" + url + "/error=" + ex.Message);
                if (failedAction != null)
                {
                    failedAction(ex.Message);
                }
            }
        }
        www.Dispose();
    }
    /// <summary>
    /// 返回字符串类型
    /// </summary>
    /// <returns></returns>
    public IEnumerator Request(string url, string objects = null, Action<string> successAction = null, Action<string> failedAction = null, bool isToken = true, WebType netType = WebType.POST)
    {
        // Returns the raw response body as a string: there is no envelope parsing and no 403
        // handling, so any successful HTTP status reaches successAction.
        SpinView.Instance.Show(1f);
        Debug.LogFormat("request={0},objects={1},istoken={2},netType={3},time={4}", url, objects == null ? 0 : objects.Length, isToken, netType, Time.time);
        using UnityWebRequest www = new UnityWebRequest(url, netType.ToString());
        if (isToken)
        {
            Debuger.Log("token set");
            www.SetRequestHeader("Authorization", UserInfo.instance.token);
        }
        www.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        www.timeout = timeout;
        www.downloadHandler = new DownloadHandlerBuffer();
        switch (netType)
        {
            case WebType.POST:
                // POST sends the UTF-8 bytes of objects, or no bytes when it is null; GET sends no
                // body in this overload.
                byte[] bytes = objects != null ? Encoding.UTF8.GetBytes(objects) : null;
                www.uploadHandler = new UploadHandlerRaw(bytes);
                break;
            case WebType.GET:
                break;
            default:
                Debug.Log("其它类型");
                break;
        }
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            SpinView.Instance.Hide();
            Debug.Log("url" + url + "/error=" + www.error);
            if (failedAction != null)
            {
                if (www.error =="Request timeout")
                {
                    failedAction.Invoke("网络请求超时");
                }
                else
                {
                    failedAction.Invoke(www.error);
                }
            }
        }
        else
        {
            SpinView.Instance.Hide();
            try
            {
                // Exceptions thrown by successAction land in the catch below and are reported to
                // failedAction.
                var str = www.downloadHandler.text;
                Debug.Log("url=" + url + "/str=" + str);
                successAction(str);
            }
            catch (Exception ex)
            {
                Debug.LogError("解析json异常url" + url + "/error=" + ex.Message);
                if (failedAction != null)
                {
                    failedAction(ex.Message);
                }
            }
        }
    }

    public IEnumerator RequestWWWFrom(string url, WWWForm from, Action<JsonData> successAction = null, Action<string> failedAction = null, bool isToken = true, WebType netType = WebType.POST)
    {
        // netType is only logged; the request is always a POST. ToString is called on from first,
        // so from must be non-null.
        Debug.LogFormat("request={0},form={1},istoken={2},netType={3},time={4}", url, from.ToString(), isToken, netType, Time.time);
        SpinView.Instance.Show(1f);
        // UnityWebRequest.Post supplies its own download handler, so none is assigned here; the
        // using block disposes the request on every path.
        using (UnityWebRequest www = UnityWebRequest.Post(url, from))
        {
            if (isToken)
            {
                Debuger.Log("token set");
                www.SetRequestHeader("Authorization", UserInfo.instance.token);
            }
            www.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            www.timeout = timeout;
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                SpinView.Instance.Hide();
                Debug.Log("url" + url + "/error=" + www.error);
                if (failedAction != null)
                {
                    if (www.error == "Request timeout")
                    {
                        failedAction.Invoke("网络请求超时");
                    }
                    else
                    {
                        failedAction.Invoke(www.error);
                    }
                }
            }
            else
            {
                SpinView.Instance.Hide();
                try
                {
                    var str = www.downloadHandler.text;
                    BaseDataInfo baseDataInfo = JsonUtility.FromJson<BaseDataInfo>(str);
                    JsonData dataInfo = Utils.GetStrToData(str);
                    Debug.Log("str = " + str);
                    // There is no 403 branch here: a 403 code goes to failedAction with the server
                    // message, like any other code that is not 200.
                    if (baseDataInfo.code == 200) //成功
                    {
                        if (successAction != null)
                        {
                            if (((IDictionary)dataInfo).Contains("data"))
                            {
                                Debuger.LogFormat("response data:{0} time:{1}", dataInfo["data"].ToJson(), Time.time);
                            }
                            successAction(dataInfo);
                        }
                    }
                    else
                    {
                        if (failedAction != null)
                        {
                            failedAction(baseDataInfo.message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("解析json异常url" + url + "/error=" + ex.Message);
                    if (failedAction != null)
                    {
                        failedAction(ex.Message);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 上传的二进制
    /// </summary>
    /// <param name="url"></param>
    /// <param name="bytes"></param>
    /// <param name="successAction"></param>
    /// <param name="failedAction"></param>
    /// <returns></returns>
    public IEnumerator RequsetTexture(string url, byte[] bytes = null, Action<JsonData> successAction = null, Action<string> failedAction = null)
    {
        // Uploads the bytes as a multipart form field "file" named screenShot.png with type
        // image/png. The token header is always set, and no timeout is applied.
        SpinView.Instance.Show(1f);
        Debug.LogFormat("request={0},bytes={1},time={2}", url, bytes, Time.time);
        WWWForm form = new WWWForm();
        form.AddBinaryData("file", bytes, "screenShot.png", "image/png");
        using (UnityWebRequest webRequest = UnityWebRequest.Post(url, form))
        {
            webRequest.SetRequestHeader("Authorization", UserInfo.instance.token);
            webRequest.SetRequestHeader("uploader.contentType", "custom/content-type");
            yield return webRequest.SendWebRequest();
            // The spinner is hidden once, here, before either outcome is handled.
            SpinView.Instance.Hide();
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                print(webRequest.error);
                if (failedAction != null)
                {
                    failedAction(webRequest.error);
                }
            }
            else
            {
                MonoBehaviour.print("Finished Uploading Screenshot");
                try
                {
                    var str = webRequest.downloadHandler.text;
                    BaseDataInfo baseDataInfo = JsonUtility.FromJson<BaseDataInfo>(str);
                    JsonData dataInfo = Utils.GetStrToData(str);
                    Debug.Log("str = " + str);
                    if (baseDataInfo.code == 200) //成功
                    {
                        if (successAction != null)
                        {
                            if (((IDictionary)dataInfo).Contains("data"))
                            {
                                Debuger.LogFormat("response data:{0} time:{1}", dataInfo["data"].ToJson(), Time.time);
                            }
                            successAction(dataInfo);
                        }
                    }
                    else
                    {
                        if (failedAction != null)
                        {
                            failedAction(baseDataInfo.message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("解析json异常url" + url + "/error=" + ex.Message);
                    if (failedAction != null)
                    {
                        failedAction(ex.Message);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the upload on this component, so it runs only while this GameObject stays active.
    /// </summary>
    public void RequsetTex(string url, byte[] bytes = null, Action<JsonData> successAction = null, Action<string> failedAction = null)
    {
       StartCoroutine(RequsetTexture(url, bytes, successAction, failedAction));
    }

    /// <summary>
    /// The URL comes from Gconfig, keyed by the name of UrlInfo.LoginGame; the body is
    /// {"phone":..., "pwd":...}, and isToken is false because no token exists yet.
    /// </summary>
    public void LoginGame(string userName, string passWord)
    {
        var url = Gconfig.instance[nameof(UrlInfo.LoginGame)].ToString();
        JsonData data = new JsonData();
        data["phone"] = userName;
        data["pwd"] = passWord;
        Debug.Log("phone=" + userName);
        base.StartCoroutine(MonoSingleton<WebManager>.Instance.Request(url, data.ToJson(), (JsonData baseDataInfo) =>
        {
            // If the reply has no data field, the LitJson indexer throws; Request's catch then
            // passes that message to the failure toast. On success the token is stored for later
            // Authorization headers.
            TestDataInfo info = JsonUtility.FromJson<TestDataInfo>(baseDataInfo["data"].ToJson());
            UserInfo.instance.token = info.token;
            Debuger.Log("成功");
        }, (string message) =>
        {
            ToastManager.Instance.Show(message, TOAST_TYPE.common, false);
        }, false, WebType.POST));
    }
} 
