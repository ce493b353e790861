/*
 * Startup screen that loads the game's configuration tables, then starts the update flow and shows
 * its progress. Awake sizes the canvas to the screen and runs Gconfig.LoadResAllConfig; Start
 * waits one frame and calls CheckVersion, which activates the hot-update object. Progress arrives
 * in two ways: message handlers bound while the view is enabled, and an app download whose request
 * OutputProgress polls once a second while the shared downloading flag stays true. Android calls
 * go through Utils.currentActivity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class VersionManager : UIViewController
{
	[HideInInspector]
	public static bool IsDebug = true;

	public GameObject hotManager;
	public Image bg;
	public Canvas canvas;
	public CanvasScaler canvasScaler;

	public Slider downloadProgressBar;
	public Text progressTxt;
	public Text detailTxt;
	public Text downloadSpeedTxt;
	public Text fileSizeTxt;
	public GameObject downloadRoot;

	private string _versionFilePath;
	private string serverVersion;
	private string downloadURL;
	/// <summary>
	/// Number of one-second polls in OutputProgress with no rise in progress before the
	/// slow-network prompt appears.
	/// </summary>
	private int FAIL_THRETHOLD = 5;
	/// <summary>
	/// Shared by CheckAndroidPermission, LoopReqPermission and permissionRequestCallback. Each
	/// check overwrites it, so each loop starts from a fresh result.
	/// </summary>
	bool permissionGranted = false;
	// Use this for initialization
	protected override void Awake()
	{
		Debug.Log ("versionmanager awake");
		base.Awake ();
		SetSizeDelta (GameTool.UIScreen());
		Debuger.EnableLog = IsDebug;

		Gconfig.LoadResAllConfig();
	}
	private void SetSizeDelta(Vector2 screen)
	{
		this.GetComponent<RectTransform>().sizeDelta = screen;
		canvas.rectTransform().sizeDelta = screen;
		canvasScaler.referenceResolution = screen;
	}

	/// <summary>
	/// Built on the first read and then cached, with its directory created if missing. The second
	/// assignment replaces the first, so the activity's external storage directory is the one used.
	/// </summary>
	private string versionFilePath
	{
		get
		{
			if (StringExtension.IsNullOrEmpty(_versionFilePath))
			{
				_versionFilePath = Application.persistentDataPath + "/vers/";
				_versionFilePath = Utils.currentActivity.GetStatic<string> ("externalStorageDir") + "/norririaVersions/";
				Debuger.Log ("externalStoragePath = " + _versionFilePath);

				if (!Directory.Exists(_versionFilePath))
					Directory.CreateDirectory(_versionFilePath);
			}
			return _versionFilePath;
		}
		set
		{
			_versionFilePath = value;
		}
	}

	IEnumerator Start()
	{
		Debuger.LogFormat("VersionManager Start() {0}:{1}", Screen.width, Screen.height);
		yield return null;
		CheckVersion();
	}

	IEnumerator CheckAndroidPermission()
	{
		Debug.Log("Permission check");
		int sdkVersion = Utils.currentActivity.Call<int>("getSDKVersion");
		Debuger.Log("AndroidVersion:"+sdkVersion);
		// Below API level 23, nothing is checked.
		if (sdkVersion < 23)// 6.0以上才需要检查
		{
			Debuger.Log("needn't check permission");
			yield break;
		}

		// Each permission index follows the same pattern: check it, and if denied, wait in
		// LoopReqPermission until it is granted before moving to the next index.
		permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 0);
		Debug.Log ("storagePermission:"+permissionGranted);
		if (!permissionGranted)
		{
			Debug.Log("进行app WRITE_EXTERNAL_STORAGE 授权");
			yield return StartCoroutine(LoopReqPermission(0));
		}

		permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 1);
		Debug.Log("ACCESS_COARSE_LOCATION:" + permissionGranted);
		if (!permissionGranted)
		{
			Debug.Log("进行app ACCESS_COARSE_LOCATION 授权");
			yield return StartCoroutine(LoopReqPermission(1));
		}

		permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 2);
		Debug.Log("ACCESS_FINE_LOCATION:" + permissionGranted);
		if (!permissionGranted)
		{
			Debug.Log("进行app ACCESS_FINE_LOCATION 授权");
			yield return StartCoroutine(LoopReqPermission(2));
		}

		permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 3);
		Debug.Log("statePermission:" + permissionGranted);
		if (!permissionGranted)
		{
			Debug.Log("进行app READ_PHONE_STATE 授权");
			yield return StartCoroutine(LoopReqPermission(3));
		}

		permissionGranted = Utils.currentActivity.Call<bool>("checkPermission", 5);
		Debug.Log("statePermission:" + permissionGranted);
		if (!permissionGranted)
		{
			Debug.Log("进行app READ_PHONE_STATE 授权");
			yield return StartCoroutine(LoopReqPermission(5));
		}

		// Only above level 23: if the location service is off, a prompt appears whose button opens
		// the system location settings. The coroutine ends without waiting for the user.
		if(sdkVersion>23)
		{
			bool locationOpen = Utils.currentActivity.Call<bool>("checkGPSServic");
			if(locationOpen == false)
			{
				EntryPromptManager.Instance.Show("定位失败，点击跳转设置界面\n请开启\"定位服务\"开关",()=>{
					Utils.currentActivity.Call("openSysLocaltionSetting");
				},null,60,TextAnchor.MiddleCenter);
			}
		}
	}

	/// <summary>
	/// Asks again every second while permissionGranted is false. Here only
	/// permissionRequestCallback sets it true, so the coroutine keeps running until that callback
	/// reports a grant.
	/// </summary>
	IEnumerator LoopReqPermission(int permissionIndex)
	{
		while (!permissionGranted)
		{
			Utils.currentActivity.Call("grantPermission", permissionIndex);
			yield return Utils.Yield.GetYieldForSeconds(1.0f);
		}
	}

	/// <summary>
	/// Receives the result string from the Android side. Any value other than PERMISSION_GRANTED
	/// leaves the flag unchanged, so the request loop asks again.
	/// </summary>
	void permissionRequestCallback(string result)// only for android
	{
		Debuger.Log("permissionRequestCallback:"+result);
		if (result.Equals("PERMISSION_GRANTED"))
		{
			permissionGranted = true;
		}
	}

	void CheckVersion()
	{
		detailTxt.gameObject.SetActive(true);
		downloadRoot.SetActive(false);
		downloadProgressBar.value = 0.0f;

		// lastest new version
		string url = Gconfig.instance["getVersion"].ToString();
		// The {platform} placeholder becomes 0, so ".../{platform}/v" becomes ".../0/v". The
		// result is logged before hot update starts.
		int platform = 0;
		url = url.Replace("{platform}", platform.ToString());
		Debuger.LogFormat("getVersion url:{0}", url);
		InitHotUpdate ();
	}

	/// <summary>
	/// Keeps the screen awake and deletes any earlier file with the same name before the new
	/// download starts.
	/// </summary>
	void DownloadVersion(string url, string filename)
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		string versionFilePathname = versionFilePath + "/" + filename;
		if (File.Exists(versionFilePathname))
		{
			Debuger.Log("Delete Exist version file");
			File.Delete(versionFilePathname);
		}

		Debuger.Log("Url:" + url);
		Debuger.Log("begin to Download, dest: " + versionFilePathname);

		detailTxt.gameObject.SetActive(false);
		downloadRoot.SetActive(true);
		downloadProgressBar.value = 0.0f;

		// Must be true before the progress coroutine starts, because OutputProgress loops only
		// while it holds. Both result branches set it false, which ends that loop.
		downloading = true;
		progressTxt.text = "正在下载新版本   0%";
		// The first callback receives the live request and starts polling it. The second runs when
		// the request finishes.
		StartCoroutine(GameTool.SendDownloadRequest(url, versionFilePathname, (UnityWebRequest uwr) => {
			StartCoroutine(OutputProgress(uwr));
			}, (bool success, UnityWebRequest uwr) => {
			// On a network or HTTP error the progress loop stops and the player may try again.
			if (!uwr.isNetworkError && !uwr.isHttpError)
			{
				downloading = false;
				Debuger.LogFormat("Downloaded. filename:{0} pathname:{1}", filename, versionFilePathname);

				progressTxt.text = "下载完成";
				downloadProgressBar.value = 1.0f;

				EntryPromptManager.Instance.Show ("下载完成，点击确定进行安装！", () => {
					Debuger.Log("下载完成，准备安装："+filename);
					Utils.currentActivity.Call ("InstallNewVersion", filename);
				},null,60,TextAnchor.MiddleCenter);
			}
			else
			{
				downloading = false;
				progressTxt.text = "下载失败";
				// Retrying calls DownloadVersion again with the same arguments, which deletes the
				// partial file and starts over.
				EntryPromptManager.Instance.Show ("下载失败，点击确定重新下载！", () => DownloadVersion(url, filename),null,60,TextAnchor.MiddleCenter);
			}
		}));
	}

	bool downloading = false;

	IEnumerator OutputProgress(UnityWebRequest req)
	{
		float lastProgress = 0;
		int totalStopTime = 0;
		while (downloading)
		{
			Debuger.Log("Downloading : " + (req.downloadProgress * 100.0f) + "%");
			// Clamped to 0..1 for the bar and the text; {0:P0} shows 0.456 as about 46%.
			float value = Mathf.Clamp01(req.downloadProgress);
			progressTxt.text = string.Format("正在下载新版本   {0:P0}", value);
			downloadProgressBar.value = value;
			// Any rise resets the stall count. After five polls without a rise, about five
			// seconds, a prompt appears unless one is already showing. Its button resets the
			// count, and polling continues instead of aborting.
			if(req.downloadProgress > lastProgress)
			{
				totalStopTime = 0;
				lastProgress = req.downloadProgress;
			}else{
				totalStopTime++;
				Debuger.Log("download timeout:"+totalStopTime);
				if (totalStopTime >= FAIL_THRETHOLD && !EntryPromptManager.Instance.isShow)
				{
					Debuger.Log("download failed, abort");

					EntryPromptManager.Instance.Show("网络连接缓慢，请检查网络！", ()=> {
						totalStopTime = 0;
					},null,60,TextAnchor.MiddleCenter);
				}
			}

			yield return new WaitForSeconds(1.0f);
		}
	}

	void InitHotUpdate()
	{
		hotManager.SetActive (true);
	}

	/// <summary>
	/// Switches to text mode by hiding the progress group, showing the detail text and writing the
	/// message content into it.
	/// </summary>
	void OnShowHotUpdateMsg(ShowHotUpdateTextMsg msg)
	{
		if(downloadRoot.activeInHierarchy)
		{
			downloadRoot.SetActive (false);
		}
		if (!detailTxt.gameObject.activeInHierarchy)
		{
			detailTxt.gameObject.SetActive(true);
		}
		detailTxt.text = string.Format("{0}", msg.content);
	}

	void OnShowHotUpdateProgressMsg(ShowHotUpdateProgressMsg msg)
	{
		if (!downloadRoot.activeInHierarchy)
		{
			downloadRoot.SetActive (true);
		}
		if (detailTxt.gameObject.activeInHierarchy)
		{
			detailTxt.gameObject.SetActive(false);
		}

		// The reverse switch for progress messages: the progress value is clamped to 0..1, and the
		// total size text comes from UICache.
		float value = Mathf.Clamp01((float)msg.progress);
		progressTxt.text = string.Format("正在更新资源  {0:P0}", value);
		fileSizeTxt.text = string.Format("{0}", UICache.totalFileSizeStr);
		downloadProgressBar.value = value;
	}

	protected override void OnEnable()
	{
		// Listeners are bound only while the view is enabled, so messages sent while it is
		// disabled are not shown.
		base.OnEnable();
		AddListener<ShowHotUpdateTextMsg>(OnShowHotUpdateMsg);
		AddListener<ShowHotUpdateProgressMsg>(OnShowHotUpdateProgressMsg);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RemoveListener<ShowHotUpdateTextMsg>(OnShowHotUpdateMsg);
		RemoveListener<ShowHotUpdateProgressMsg>(OnShowHotUpdateProgressMsg);
	}

	void Update()
	{
		// The speed text refreshes each frame only while the bar is strictly between 0 and 1, so
		// it keeps its last value at 0 or at completion.
		if (downloadProgressBar.value > 0f && downloadProgressBar.value < 1f) {
			downloadSpeedTxt.text = UICache.DownLoadSpeed;
		}
	}

	void InitApp()
	{
		// Keeps the screen awake, enables auto-rotation, and shows both the progress group and the
		// detail text.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GameTool.SetScreenAutoRotation();

		downloadRoot.SetActive(true);
		detailTxt.gameObject.SetActive(true);
	}
}
