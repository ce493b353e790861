/*
 * A singleton component that brings up a remote device service and a UI state cache service, plus
 * static helpers for paths, file sizes and file moves. Start collects every child remote service,
 * including inactive ones. Init then deactivates every child and initialises one remote service
 * and the cache found on this object. UIStateCacheServiceBase keeps camera and recording settings
 * for the session, and treats recording and counted capture as mutually exclusive flags.
 */
using System;
using System.IO;
using UnityEngine;

public class HardwareInterfaceManager : MonoSingleton<HardwareInterfaceManager>
{
	RemoteServiceInterface[] _RomoteDeviceServiceArr;
	RemoteServiceInterface _RemoteDeviceService;
	UIStateCacheServiceBase _UIStateCacheService;

	void Start()
	{
		// Passing true includes inactive children, so services on disabled objects are collected
		// too.
		_RomoteDeviceServiceArr = GetComponentsInChildren<RemoteServiceInterface>(true);
		Init();
	}

	public void Init()
	{
		// Every child is deactivated before the lookup. GetComponentInChildren below is called
		// without includeInactive, so it only considers this object and children that are still
		// active.
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}

		_RemoteDeviceService = GetComponentInChildren<RemoteServiceInterface>();
		_RemoteDeviceService.Init();
		// The cache service must sit on this same GameObject, because GetComponent does not search
		// children.
		_UIStateCacheService = GetComponent<UIStateCacheServiceBase>();
		_UIStateCacheService.Init();
	}

	/// <summary>
	/// Releases both services that Init stored. If Init has not run, the fields are still null.
	/// </summary>
	public void Deinit()
	{
		_RemoteDeviceService.Deinit();
		_UIStateCacheService.Deinit();
	}

	public void ReInit()
	{
		_RemoteDeviceService.ReInit();
	}

	public void ReDeinit()
	{
		_RemoteDeviceService.ReDeinit();
	}

	public void SwitchHardware(string name)
	{
	}

	public void Req_Command(MESSAGE_TYPE cmd, params object[] arr)
	{
	}

	public void Req_Record_Quality()
	{
	}

	public void Req_Record_Quality(int x, int y)
	{
	}

	public RemoteServiceInterface GetRemoteDeviceService()
	{
		return _RemoteDeviceService;
	}

	public UIStateCacheServiceBase GetUIStateCacheService()
	{
		return _UIStateCacheService;
	}

	public bool IsOnline()
	{
		return true;
	}

	public void SetOnline(bool b, bool showconnectview = true)
	{
	}

	/// <summary>
	/// Flips a 0/1 flag: 0 gives 1, and any other value, such as 1 or 5, gives 0.
	/// </summary>
	public static int getOppValue(int value)
	{
		if (value == 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Creates the directory and any missing parents when it is absent. For a null path,
	/// Directory.Exists returns false, so the call is logged and still reaches CreateDirectory,
	/// which throws ArgumentNullException.
	/// </summary>
	public static void checkDir(string filePath)
	{
		if (filePath == null)
		{
			Debuger.LogError("checkDir() filePath == null!");
		}
		if (!Directory.Exists(filePath))
		{
			Directory.CreateDirectory(filePath);
		}
	}

	/// <summary>
	/// 直接获取文件后缀名
	/// </summary>
	/// <param name="filename"></param>
	/// <returns></returns>
	public static string getExtensionName(string filename)
	{
		// "a.txt" gives "txt". A name with no dot, or one ending in a dot such as "a.", falls
		// through and is returned whole. Null or empty gives an empty string.
		if (!string.IsNullOrEmpty(filename) && filename.Length > 0)
		{
			int index = filename.LastIndexOf('.');
			if ((index > -1) && (index < (filename.Length - 1)))
			{
				return filename.Substring(index + 1);
			}
		}
		else
		{
			return "";
		}
		return filename;
	}
	/// <summary>
	/// Backslashes become slashes first so both separators work. "a/b/c.txt" gives "c". If the last
	/// dot comes before the last slash, the name has no extension and the path is returned.
	/// </summary>
	public static string getFileNameNoExFromPath(string filename)
	{
		if (filename != null && filename.Length > 0)
		{
			filename = filename.Replace("\\", "/");
			int indexStart = filename.LastIndexOf('/');
			int index = filename.LastIndexOf('.');
			if ((index > indexStart) && (index < (filename.Length)))
			{
				return filename.Substring(indexStart + 1, index - indexStart - 1);
			}
		}
		return filename;
	}

	/// <summary>
	/// Cuts at the last dot anywhere and ignores separators, so "dir.v2/file" gives "dir". A name
	/// without a dot is returned unchanged.
	/// </summary>
	public static string getFileNameNoEx(string filename)
	{
		if (filename != null && filename.Length > 0)
		{
			int index = filename.LastIndexOf('.');
			if ((index > -1) && (index < (filename.Length)))
			{
				return filename.Substring(0, index);
			}
		}
		return filename;
	}

	/// <summary>
	/// Converts bytes to megabytes rounded to two decimals: 1572864 gives "1.5M".
	/// </summary>
	public static string getFileSizeInByte2M(long size)
	{
		return Mathf.Round(size / 1024f / 1024f * 100f) / 100f + "M";
	}

	/// <summary>
	/// Divides by 1024 only once, so 2048 gives "2GB" and 1536 gives "1.5GB".
	/// </summary>
	public static string getFileSizeInM2G(long size)
	{
		return Mathf.Round((float)(size / 1024.0) * 100) / 100 + "GB";
	}

	/// <summary>
	/// Converts bytes to gigabytes rounded to two decimals: 1610612736 (1.5 × 1024³) gives "1.5G".
	/// </summary>
	public static string FormatFileSize(long size)
	{
		return (Mathf.Round(size / 1024f / 1024f / 1024f * 100f) / 100f + "G");
	}

	/// <summary>
	/// Uses File.Move, so the source no longer exists afterward. An existing target is deleted
	/// first, and a missing target directory is created. Returns false when the source is missing
	/// or the move throws.
	/// </summary>
	public static bool copyFile(string from, string to)
	{
		if (!File.Exists (from)) {
			Debuger.LogError (from + " can't find!");
			return false;
		}
		FileInfo fileInfo = new FileInfo (to);
		if (fileInfo.Exists) {
			fileInfo.Delete ();
		}
		if(!fileInfo.Directory.Exists){
			fileInfo.Directory.Create ();
		}
		try{
			File.Move (from, to);
		}catch(Exception e){
			UnityEngine.Debug.LogException (e);
			return false;
		}
		return true;
	}
}

/// <summary>
/// Camera and recording state held in memory for the session. Only the RTSP URL, FPS and bitrate
/// are read from PlayerPrefs; everything else starts false, zero, empty or at the NULL mode.
/// </summary>
public class UIStateCacheServiceBase : ServiceBase
{
	public enum ENUM_CAPTURE_MODE
	{
		/// <summary>
		/// -1 marks that no mode is chosen, and the members after it take 0, 1 and 2; the record
		/// modes below follow the same scheme.
		/// </summary>
		CMT_NULL = -1,
		CMT_TIMER,
		CMT_AUTO,
		CMT_NOTION,
	};
	public enum ENUM_RECORD_MODE
	{
		RMT_NULL = -1,
		RMT_TIMER,
		RMT_LOOP,
		RMT_LAPSE,
		RMT_SLOW,
	};

	private ENUM_CAPTURE_MODE _CurrentCaptureMode = ENUM_CAPTURE_MODE.CMT_NULL;
	private ENUM_RECORD_MODE _CurrentRecordMode = ENUM_RECORD_MODE.RMT_NULL;

	private bool _UseGravity;
	private bool _CamDirDown;
	private int _TimerCapture;
	private int _TimerContinuous;
	private int _AutoCapture;
	private int _TimerRecord;
	private int _LoopRecord;
	private int _LapseRecord;
	private int _SlowRecord;
	private string _CurrentFilter = "";
	private bool isLastExitVR = false;
	public string _RTSPURL;
	public string _FPS;
	public string _Bitrate;
	public bool _IsRecording;
	public bool _IsCountCapture;

	public override void Init()
	{
		_UseGravity = false;
		_CamDirDown = false;
		_RTSPURL = UnityEngine.PlayerPrefs.GetString("RTSPUrl", "");
		// The defaults apply only when the PlayerPrefs key is absent; the values are kept as
		// strings.
		_FPS = UnityEngine.PlayerPrefs.GetString("FPS", "30"); 
		_Bitrate = UnityEngine.PlayerPrefs.GetString("Bitrate", "600000"); 
	}

	public override void Deinit()
	{
	}

	public void showOptionsNotPermittedView()
	{
		Debuger.LogError("afafasf");
		if (_IsRecording) {
			LocalizationConfig.Instance.GetStringByName("recording_not_allow_doing_anything");
			return;
		}
		if (_IsCountCapture) {
			LocalizationConfig.Instance.GetStringByName("capturing_not_allow_doing_anything");
		}
	}

	/// <summary>
	/// Returns true when either busy flag is set, after first calling the prompt method; otherwise
	/// it returns false and does nothing else.
	/// </summary>
	public bool CheckIsRecordingOrCountCapture()
	{
		if (_IsCountCapture || _IsRecording) {
			showOptionsNotPermittedView ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Setting either busy flag through these setters clears the other, so at most one is true.
	/// Passing false clears both.
	/// </summary>
	public void SetCountCapture(bool isCountCapture)
	{
		_IsCountCapture = isCountCapture;
		_IsRecording = false;
	}
	public bool GetCountCapture()
	{
		return _IsCountCapture;
	}
	public void SetRecording(bool isRecording)
	{
		_IsRecording = isRecording;
		_IsCountCapture = false;
	}
	public bool GetRecording()
	{
		return _IsRecording;
	}

	public void SetUseGravity(bool b)
	{
		_UseGravity = b;
	}

	public bool GetUseGravity()
	{
		return _UseGravity;
	}
	public void SetCamDirDown(bool b)
	{
		_CamDirDown = b;
	}
	public bool GetCamDirDown()
	{
		return _CamDirDown;
	}
	public void SetCurrentCaptureMode(ENUM_CAPTURE_MODE m)
	{
		_CurrentCaptureMode = m;
	}
	public ENUM_CAPTURE_MODE GetCurrentCaptureMode()
	{
		return _CurrentCaptureMode;
	}
	public void SetCurrentRecordMode(ENUM_RECORD_MODE m)
	{
		_CurrentRecordMode = m;
	}
	public ENUM_RECORD_MODE GetCurrentRecordMode()
	{
		return _CurrentRecordMode;
	}


	public void SetTimeCapture(int v)
	{
		_TimerCapture = v;
	}
	public int GetTimeCapture()
	{
		return _TimerCapture;
	}

	public void SetTimeCon(int v)
	{
		_TimerContinuous = v;
	}
	public int GetTimeCon()
	{
		return _TimerContinuous;
	}
	public void SetAutoCapture(int v)
	{
		_AutoCapture = v;
	}
	public int GetAutoCapture()
	{
		return _AutoCapture;
	}

	public void SetTimeRecode(int v)
	{
		_TimerRecord = v;
	}
	public int GetTimeRecode()
	{
		return _TimerRecord;
	}
	public void SetLoopRecord(int v)
	{
		_LoopRecord = v;
	}
	public int GetLoopRecord()
	{
		return _LoopRecord;
	}
	public void SetLapseRecord(int v)
	{
		_LapseRecord = v;
	}
	public int GetLaspeRecord()
	{
		return _LapseRecord;
	}
	public void SetSlowRecord(int v)
	{
		_SlowRecord = v;
	}
	public int GetSlowRecord()
	{
		return _SlowRecord;
	}

	public void SetCameraFilter(string v)
	{
		_CurrentFilter = v;
	}
	public string GetCameraFilter()
	{
		return _CurrentFilter;
	}
	public bool GetIsLastExitVR()
	{
		return isLastExitVR;
	}
	public void SetIsLastExitVR(bool b)
	{
		isLastExitVR = b;
	}
}
