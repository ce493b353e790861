/*
 * Runs the login screen. It fills the account and a saved password from PlayerPrefs, checks the
 * typed pair locally, and only if every check passes posts it as JSON to the URL configured under
 * "LoginGame". A successful reply sets GameService.state.isLogin and stores the account and the
 * encrypted, Base64-encoded password. It then broadcasts the messages that start the game and the
 * main views, and hides this view. Handlers are attached in OnEnable and detached in OnDisable, so
 * they only fire while the view is active. Another screen can open the view with given credentials
 * through ShowLoginMsg.
 */
using System;
using System.Collections;
using CoreFramework;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LoginView : CoreFramework.UIView
{
    /// <summary>
    /// Scene references set in the Inspector. The two input fields are used in Awake and OnEnable,
    /// so they must be assigned.
    /// </summary>
    public Button userLoginBtn;
    public Button registerBtn;
    public Button forgetBtn;
    public Button fillInBtn;
    public InputField userName;
    public InputField passWord;
    /// <summary>
    /// Deactivated each time Show(ShowLoginMsg) runs; no method in this class activates it.
    /// </summary>
    public GameObject ForGetPassUIRoot;

    
    protected override void Awake()
    {
        // Awake runs before the first OnEnable, so the fields already hold the stored account and
        // decrypted password when the view first appears.
        base.Awake();
        userName.text = PlayerPrefs.GetString("userName");
        passWord.text = SavedPassWord();
    }

    /// <summary>
    /// The saved password is kept encrypted with the game's file key, never as plain text. No entry,
    /// or one that does not decrypt, gives an empty password.
    /// </summary>
    private static string SavedPassWord()
    {
        string saved = PlayerPrefs.GetString("pwd");
        try
        {
            // PlayerPrefs.GetString returns an empty string when no key is stored, so the length
            // test skips decoding. Malformed Base64 throws FormatException, which the catch turns
            // into an empty password, and a null from Decrypt also becomes empty.
            return saved.Length == 0 ? "" : Common.Decrypt(Convert.FromBase64String(saved), Common.secret) ?? "";
        }
        catch (FormatException)
        {
            return "";
        }
    }

    private void OnUserLoginClick()
    {
        Debuger.LogFormat("OnUserLoginClick");
        ConfirmLogin(userName.text, passWord.text);
    }

    /// <summary>
    /// Checks run in a fixed order and only the first failure is shown as a toast; input that
    /// passes calls LoginGame, which sends the field texts. The empty and character checks read the
    /// fields and the length and prefix checks read the parameters; OnUserLoginClick passes the
    /// field texts, so both agree on that path.
    /// </summary>
    public void ConfirmLogin(string userName, string passWord)
    {
        var errStr = default(string);
        var account = default(string);
        if (!string.IsNullOrEmpty(userName))
        {
            // First character of the account. With the checks below, an account passes only if it
            // has at least 11 characters and starts with "1". For example, "13800000000" passes,
            // while "23800000000" fails.
            account = userName.Substring(0, 1);
        }

        Debuger.Log(account + ":" + account != "1");
        if (string.IsNullOrEmpty(this.userName.text))
        {
            errStr = "账号不可为空";
        }
        else if (string.IsNullOrEmpty(this.passWord.text))
        {
            errStr = "密码不可为空";
        }
        else if (!GameTool.IsNumberAndWord(this.passWord.text))
        {
            errStr = "密码只能输入字母、数字、下划线";
        }
        else if (passWord.Length < 6)
        {
            // A password that is too short is also cleared from its field.
            this.passWord.text = string.Empty;
            errStr = "密码不得少于6位字符";
        }
        else if (userName.Length < 11)
        {
            Debuger.Log("username Len:" + userName.Length);
            // Length and prefix failures show the same generic wrong-account-or-password message
            // as a bad login.
            errStr = "账号或密码错误";
        }
        else if (account != "1")
        {
            errStr = "账号或密码错误";
        }

        if (!string.IsNullOrEmpty(errStr))
        {
            UIViewSingleton<ToastManager>.Instance.Show(errStr, TOAST_TYPE.common);
            Debuger.Log("[" + errStr + "]");
        }
        else
        {
            Debuger.Log(" [ 发送消息中 ] " + userName);
            LoginGame();
        }
    }

    IEnumerator CheckLoginTimeOut()
    {
        // After 10 seconds, shows a timeout toast unless a login reply has already set isLogin.
        yield return Utils.Yield.GetYieldForSeconds(10f);
        if (!GameService.state.isLogin)
        {
            UIViewSingleton<ToastManager>.Instance.Show("登陆超时，请重新登陆!", TOAST_TYPE.common);
        }
    }

    private void LoginGame()
    {
        // The request is a coroutine on this view, so it stops if this GameObject is deactivated
        // before the reply arrives. On success, isLogin is set before onLoginSuccessfully saves
        // the fields; on failure, the server message is shown as a toast.
        string url = Gconfig.instance["LoginGame"].ToString();
        JsonData requestData = new JsonData();
        requestData["phone"] = userName.text;
        requestData["pwd"] = passWord.text;

        StartCoroutine(MonoSingleton<WebManager>.Instance.Request(url, requestData.ToJson(), delegate(JsonData baseDataInfo)
        {
            GameService.state.isLogin = true;
            Debug.Log("登录成功");
            onLoginSuccessfully();
        }, delegate(string message)
        {
            UIViewSingleton<ToastManager>.Instance.Show(message, TOAST_TYPE.common);
            onLoginFailed();
        }, false, WebType.POST));
    }

    private void UnloadTexture()
    {
        // Loads an image from a local file URL, encodes it as PNG, frees the texture and sends the
        // bytes to the URL configured under "UpLoadTexture". It logs the reply's "data" field.
        string url = Gconfig.instance["UpLoadTexture"].ToString();
        string strURL = "file://F:/petProject/pet/BlockChainPet/Assets/UI/Login/login.png";
        WWW www = new WWW(strURL);
        // 等待下载
        do
        {
        } while (!www.isDone);
        Debug.Log(Time.time);
        Texture2D texture = null;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Debug.Log("下载完成");
            texture = www.texture;
        }
        else
        {
            // On a load error it logs and returns before anything is uploaded.
            Debuger.Log("error=" + www.error);
            return;
        }

        byte[] bytes = texture.EncodeToPNG();
        // The PNG bytes are already copied into the array, so the texture can be destroyed before
        // the upload.
        Destroy(texture);
        MonoSingleton<WebManager>.Instance.RequsetTex(url, bytes, o => { Debuger.Log("data=" + o["data"].ToJson()); },
            delegate(string message)
            {
                UIViewSingleton<ToastManager>.Instance.Show(message, TOAST_TYPE.common);
            });
    }

    private void onLoginSuccessfully()
    {
        // Credentials are saved before hiding so that Awake, onFillInClick and Show(null) can
        // restore them. The password is stored in the form that SavedPassWord reverses.
        PlayerPrefs.SetString("userName", userName.text);
        PlayerPrefs.SetString("pwd", Convert.ToBase64String(Common.Encrypt(passWord.text, Common.secret)));
        TMessage.Notify<GameInitMsg>(null);
        TMessage.Notify<ShowMainViewMsg>(null);
        TMessage.Notify<ShowAnimalMarketViewMsg>(null);
        Hide();
    }

    private void onLoginFailed()
    {
    }

    private void OnRregisterClick()
    {
        Debug.Log("OnRregisterClick");

        TMessage.Notify<ShowScanQRCodeViewMsg>(null);
        Hide();
    }

    private void OnForgetClick()
    {
    }

    private void onFillInClick()
    {
        // Replaces whatever is typed with the last saved credentials.
        userName.text = PlayerPrefs.GetString("userName");
        passWord.text = SavedPassWord();
    }


    public void Show(ShowLoginMsg msg)
    {
        // Credentials carried by the message go straight into the fields; a null message falls
        // back to the saved values.
        if (msg != null)
        {
            userName.text = msg.account;
            passWord.text = msg.passwd;
            Debuger.Log("新密码1：******");
            
        }
        else
        {
            userName.text = PlayerPrefs.GetString("userName");
            passWord.text = SavedPassWord();
        }
        ForGetPassUIRoot.SetActive(false);
        Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// When the account field is left empty at the end of editing, the password is cleared as well;
    /// InputUserName does the same while typing.
    /// </summary>
    private void UserEndInput(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            passWord.text = string.Empty;
        }
    }
    protected override void OnEnable()
    {
        // Each of the eight listeners added here has a matching removal in OnDisable, so enabling
        // the view again does not stack handlers.
        AddListener<ShowLoginMsg>(Show);
        AddButtonListener(userLoginBtn, OnUserLoginClick);
        AddButtonListener(registerBtn, OnRregisterClick);
        AddButtonListener(forgetBtn, OnForgetClick);
        AddButtonListener(fillInBtn, onFillInClick);
        userName.onEndEdit.AddListener(UserEndInput);
        userName.onValueChanged.AddListener(InputUserName);
        passWord.onValueChanged.AddListener(InputPassWord);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowLoginMsg>(Show);
        RemoveButtonListener(userLoginBtn, OnUserLoginClick);
        RemoveButtonListener(registerBtn, OnRregisterClick);
        RemoveButtonListener(forgetBtn, OnForgetClick);
        RemoveButtonListener(fillInBtn, onFillInClick);
        userName.onEndEdit.RemoveListener(UserEndInput);
        userName.onValueChanged.RemoveListener(InputUserName);
        passWord.onValueChanged.RemoveListener(InputPassWord);
    }
    public void InputUserName(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            this.passWord.text = string.Empty;
        }
    }

    public void InputPassWord(string str)
    {

    }



}

/// <summary>
/// Reply shape with public message, numeric code and data string fields.
/// </summary>
public class LoginInfo
{
    public string message;
    public int code;
    public string data;
}
