/*
 * A one-shot prompt dialog. The public Show picks a layout from the callbacks it gets. With none,
 * it shows text only in a small toast style and closes after 3 seconds. With only ok, it shows an
 * OK button, or, when a timeout is given, closes after it and then runs ok. With both, it shows OK
 * and Cancel. Each button closes the prompt before running its callback. Close clears isShow on
 * EntryPromptManager in the "entry" scene and on PromptManager elsewhere, then destroys the
 * object, so each instance is used once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PromptView : MonoBehaviour
{
    public PROMPT_TYPE mType;
    public Text mTitle;
    public Text mToggleTip;
    public Button mButtonOK;
    public Button mButtonCancel;
    public GameObject mAniImage;
    public Toggle mToggle;
    public RectTransform adapterRT;
    public RectTransform panelRT;
    public RectTransform titleRoot;
    public Text TobRight;
    public Image img_bg;
    public Sprite sprite_bg;
    protected System.Action mOK;
    protected System.Action mCancel;

    public delegate void TG(bool b);
    protected PromptView.TG mTG;

    CrudeElapsedTimer timer = new CrudeElapsedTimer(1);

    private void Update()
    {
        if (this.timer != null)
        {
            this.timer.Advance(Time.deltaTime);
            // Escape acts as Cancel only after the timer reports at least one timeout, so it is
            // ignored just after the prompt appears.
            if (this.timer.TimeOutCount > 0 && Input.GetKey(KeyCode.Escape))
            {
                this.OnClickCancel();
            }
        }
    }

    public void SetTitle(string str)
    {
        mTitle.text = str;
    }

    public void Show(string str, System.Action ok = null, System.Action cancel = null, float timeout = -1, int fontSize = 45, TextAnchor textAlignment = TextAnchor.MiddleCenter)
    {
        mTitle.fontSize = fontSize;
        mTitle.alignment = textAlignment;
        mTitle.color = Color.white;
        img_bg.sprite = sprite_bg;
        // The size and sprite are reset on every call because the no-callback branch below shrinks
        // the dialog to 500x100 and removes the sprite.
        img_bg.rectTransform.sizeDelta = new Vector2(879,345);
        
        if (TobRight != null)
        {
            // TobRight is shown only when the message contains this fixed text.
            if (str.Contains("购买一套"))
            {
                TobRight.gameObject.SetActive(true);
            }
            else
            {
                TobRight.gameObject.SetActive(false);
            }
        }
        
        if ((ok == null) && (cancel == null))
        {
            // The overload sets the text first, and the lines after it restyle the dialog as a
            // toast.
            Show(str, timeout);
            mTitle.color = Color.black;
            img_bg.sprite = null;
            mTitle.alignment = TextAnchor.LowerCenter;
            img_bg.rectTransform.sizeDelta = new Vector2(500, 100);

            // This 3-second close is independent of timeout; Close cancels it with CancelInvoke if
            // the prompt closes sooner.
            Invoke("Close",3);

        }
        else if (cancel == null)
        {
            // Only the default -1 chooses the OK-button layout. Any other value takes the timed
            // path, where a timeout of 0 or below starts no timer, shows no button and never runs
            // ok.
            if (timeout == -1)
            {
                Show(str, ok);
            }
            else
            {
                Show(str, timeout, ok);
            }

        }
        else
        {
            Show(str, ok, cancel);
        }

    }

    void Show(string str, float timeout)
    {
        HideAll();

        gameObject.SetActive(true);
        if (mAniImage) mAniImage.SetActive(true);
        mTitle.text = str;

        if (timeout > 0)
        {
            StartCoroutine(WaitToClose(timeout, null));
        }
    }

    void Show(string str, float timeout, System.Action ok)
    {
        HideAll();

        gameObject.SetActive(true);
        if (mAniImage) mAniImage.SetActive(true);
        mTitle.text = str;

        if (timeout > 0)
        {
            StartCoroutine(WaitToClose(timeout,ok));
        }
    }

    System.Collections.IEnumerator WaitToClose(float sec, System.Action action)
    {
        yield return new WaitForSeconds(sec);
        // Close runs before the callback, so the manager's isShow flag is already cleared when
        // action runs.
        Close();

        if(action != null)
        {
            action();
        }
    }

    void Show(string str, System.Action ok)
    {
        HideAll();

        gameObject.SetActive(true);

        mButtonOK.gameObject.SetActive(true);

        mTitle.text = str;
        mOK = ok;
    }

    void Show(string str, System.Action ok, System.Action cancel)
    {
        HideAll();

        gameObject.SetActive(true);

        if (ok != null)
        {
            mButtonOK.gameObject.SetActive(true);
        }
        mButtonCancel.gameObject.SetActive(true);

        mTitle.text = str;

        if (ok != null)
        {
            mOK = ok;
        }
        mCancel = cancel;
    }

    void OnClickOK()
    {
        Close();

        if (mOK != null)
        {
            mOK();
        }
        // Stops any pending WaitToClose after the prompt has been closed here.
        StopAllCoroutines();
    }

    void OnClickCancel()
    {
        Close();

        if (mCancel != null)
        {
            mCancel();
        }

        StopAllCoroutines();

    }

    public void ShowWithToggle(string str, System.Action ok, string tip,PromptView.TG tg=null)
    {
        HideAll();

        gameObject.SetActive(true);

        mButtonOK.gameObject.SetActive(true);

        mTitle.text = str;
        mToggleTip.text = tip;
        mOK = ok;
        if(tg == null)
        {
            mToggle.gameObject.SetActive(false);
        }
        else
        {
            mToggle.gameObject.SetActive(true);
            // If the toggle was on, this fires OnToggle while the previous mTG is still set,
            // because mTG is replaced only below.
            mToggle.isOn = false;
        }
        mTG = tg;
    }

    void OnToggle(bool b)
    {
        if(mTG!=null)
        {
            mTG(b);
        }
        GameTool.playBttonMus();
        Debuger.Log("yinyue音乐");
    }

    protected void HideAll()
    {
        mButtonOK.gameObject.SetActive(false);
        mButtonCancel.gameObject.SetActive(false);
        if (mAniImage) mAniImage.SetActive(false);

    }

    public void Close()
    {
        this.CancelInvoke();
        this.gameObject.SetActive(false);
        var activeScene = SceneManager.GetActiveScene();
        Debuger.LogFormat("activeScene:{0} {1}", activeScene.name, activeScene.buildIndex);
        if (activeScene.name == "entry")
        {
            // Which manager's flag is cleared depends only on whether the active scene is named
            // "entry".
            MonoSingleton<EntryPromptManager>.Instance.isShow = false;
        }
        else
        {
         
            MonoSingleton<PromptManager>.Instance.isShow = false;
        }
     
        Object.Destroy(this.gameObject);
    }

    private void Awake()
    {
        if(mToggle)
        {
            mToggle.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // OnDisable removes these with RemoveAllListeners, which drops every runtime listener on
        // these buttons and not just the ones added here.
        mButtonOK.onClick.AddListener(OnClickOK);
        mButtonCancel.onClick.AddListener(OnClickCancel);
        if(mToggle)
        {
            mToggle.onValueChanged.AddListener(OnToggle);
        }

    }

    private void OnDisable()
    {
        mButtonOK.onClick.RemoveAllListeners();
        mButtonCancel.onClick.RemoveAllListeners();

        if (mToggle)
        {
            mToggle.onValueChanged.RemoveAllListeners();
        }

    }
}
