/*
 * Holds the local login settings and the design-data lists, loading the settings from a plain JSON
 * user file. Init clears the lists and initializes UserInfo. It then overwrites the fields from
 * the user file, creating the file empty when it is missing. Save and SaveBuildTime each rewrite
 * the whole file through UserData, whose field names match Data's so that
 * JsonUtility.FromJsonOverwrite maps them back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;

[Serializable]
public class Data
{
    #region dataList
    public string guestAccount;
    public string userAccount;
    public string userPassword;
    public bool rememberPwd;
    public bool autoLogin;
    public string buildTimeStr;

    #endregion

    #region variable


    #region secondWork

    #endregion

    #region configValue

    #endregion

    #region const
    #endregion
    #endregion



    #region alsoInMain
    /// <summary>
    /// Emptied by Clear. ParseFromUrl fills a list only while it is empty.
    /// </summary>
    public List<QuestionInfo> QuestionInfoList = new List<QuestionInfo>();
    public List<PetInfo> PetInfoList = new List<PetInfo>();


    #endregion
    void OnEnable()
    {
        Debuger.Log("Data OnEnable()");
    }

    public void Init()
    {
        Debuger.Log("Data Init()");

        Clear();

        //secondWork
        UserInfo.InitUserInfo();

        #region otherConf
        ImportFromUserFile();
        ReImportDesignData();
        InitFromDesignData();
        #endregion
    }

    /// <summary>
    /// Fields are reset first so values from an earlier session don't survive when the file lacks
    /// them. The keys in an existing file then overwrite them.
    /// </summary>
    void ImportFromUserFile()
    {
        guestAccount = "";
        userAccount = "";
        userPassword = "";
        rememberPwd = false;
        autoLogin = false;

        Debuger.Log("UserFile:" + CONST.USER_FILE_PATH);
        Debuger.Log("Exist UserFile:" + File.Exists(CONST.USER_FILE_PATH).ToString());
        if (!File.Exists(CONST.USER_FILE_PATH))
        {
            // Dispose closes the handle that File.Create opens, so later writes to the same path
            // are not blocked.
            File.Create(CONST.USER_FILE_PATH).Dispose();
        }
        else
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(CONST.USER_FILE_PATH), this);
        }
    }

    void ReImportDesignData()
    {
        Debuger.Log("ReImportDesignData");
    }

    void ParseFromUrl<T>(string filename, List<T> list)
    {
        // Skipping a non-empty list stops a repeated call from appending duplicates; calling Clear
        // allows a reload.
        if (list != null && list.Count > 0)
        {
            Debuger.LogFormat("ParseFromUrl(list not empty). filename:{0}  datalist count:{1}", filename, list.Count);
            return;
        }

        string jsonFilePath = "";
        if (filename.Contains("Pet.py"))
        {
            jsonFilePath = string.Format("{0}GameData/{1}", Util.DataPath, "Pet.py." + filename);
        }
        else
        {
            jsonFilePath = string.Format("{0}GameData/{1}", Util.DataPath, "Pet.py." + filename);
        }

        string text;
        // On Android the file is read through WWW, and elsewhere with File.ReadAllText. Each
        // object parsed from the text is then appended to list.
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(jsonFilePath);
            while (!www.isDone)
            {
            }
            text = www.text;
            Debuger.LogFormat("finish load, jsonFilePath:{0} \ntext:{1}", jsonFilePath, text);
        }
        else
        {
            Debuger.LogFormat("ParseFromUrl:{0}    fileExist:{1}  fileSize:{2}",
                              jsonFilePath, File.Exists(jsonFilePath), new FileInfo(jsonFilePath).Length);
            text = File.ReadAllText(jsonFilePath);
        }

        JsonUtils.ParseJsonObjectToInfoArray<T>(text, (T info) =>
        {
            list.Add(info);
        });
    }

    void InitFromDesignData()
    {
        InitProductDesc();
    }

    void InitProductDesc()
    {

    }

    public void Save()
    {
        // Writes the five login fields. buildTimeStr is left unset in this UserData, so a value
        // stored by SaveBuildTime is not carried over.
        string json = JsonUtility.ToJson(new UserData(
                        guestAccount,
                        userAccount,
                        userPassword,
                        rememberPwd,
                        autoLogin));
        File.WriteAllText(CONST.USER_FILE_PATH, json);
    }

    public static void SaveBuildTime(string buildTimeStr)
    {
        // Replaces the whole file, so the login fields stored by Save fall back to defaults on the
        // next import.
        string json = JsonUtility.ToJson(new UserData(buildTimeStr));
        File.WriteAllText(CONST.USER_FILE_PATH, json);
    }

    public void Clear()
    {
        QuestionInfoList.Clear();
        PetInfoList.Clear();
    }
}



[Serializable]
class UserData
{
    public string guestAccount;
    public string userAccount;
    public string userPassword;
    public bool rememberPwd;
    public bool autoLogin;
    public string buildTimeStr;

    public UserData(string guestAccount, string userAccount, string userPassword, bool remeberPwd, bool autoLogin)
    {
        this.guestAccount = guestAccount;
        this.userAccount = userAccount;
        this.userPassword = userPassword;
        this.rememberPwd = remeberPwd;
        this.autoLogin = autoLogin;
    }
    public UserData(string buildTimeStr)
    {
        this.buildTimeStr = buildTimeStr;
    }
}
