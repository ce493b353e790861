/*
 * Holds game configuration in two independent sets of static state. The instance property parses
 * one key/value resource on first use into a shared Hashtable of strings. LoadResAllConfig parses
 * a second JSON resource once, merges its objects into a name-keyed dictionary and builds five
 * typed tables. The id lookup methods scan those tables, so LoadResAllConfig must run first or the
 * static fields they read are still null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Configs;

[System.Serializable]
public class Gconfig{
	
	/// <summary>
	/// Filled by JsonUtility from the resource's configsArray field; each Config supplies the key
	/// and value that instance copies into the table.
	/// </summary>
	public Config[] configsArray;
	
	static Configs.ChapterCfg chapterCfg;
	static Configs.LevelCfg levelCfg;
	static Configs.FeaturesCfg featuresCfg;
	static Configs.LevelPropertyCfg levelPropertyCfg;
	static Configs.PotCfg potCfg;
	static Gconfig _config = null;
	/// <summary>
	/// Static, so all Gconfig objects share one table; the hash property hands it out from
	/// whichever object was parsed.
	/// </summary>
	static Hashtable _hashTable= new Hashtable();

	public Hashtable hash{
        get{
            return _hashTable;
        }
    }

    /// <summary>
    /// Lazily parses the "config" resource on first access and fills the shared table. Entries 0
    /// and 1 keep their value as is; every later value gets the server base prefixed, so order in
    /// the array matters; the base is the "server" entry when an earlier entry names it. A duplicate
    /// key makes Hashtable.Add throw.
    /// </summary>
    public static Hashtable instance
    {
        get
        {
			if(_config==null)
			{
				_config = JsonUtility.FromJson<Gconfig> (Resources.Load("config").ToString());
				for(int i=0;i<_config.configsArray.Length;i++)
				{
					if(i == 0 || i == 1)
					{
						_hashTable.Add(_config.configsArray[i].key,_config.configsArray[i].value);
					}
					else
					{
						_hashTable.Add(_config.configsArray[i].key,(_hashTable["server"] ?? "http://203.0.113.10:8080") + _config.configsArray[i].value);
					}
				}
			}
			return _config.hash;
        }
    }

	/// <summary>
	/// Set before parsing starts, so a failed or partial load is never retried by a later call.
	/// </summary>
	static bool isLoadCfg = false;
	
    public static void LoadResAllConfig()
    {
        if (isLoadCfg)
            return;
        isLoadCfg = true;
		
        JsonData json = JsonMapper.ToObject((Resources.Load("Configs/Config") as TextAsset).text);
		Debug.Log("LoadResAllConfig  count = --------------------------="+json.Count);
        Dictionary<string, JsonData> jsonDic = new Dictionary<string, JsonData>();
        for (int i = 0; i < json.Count; i++)
        {
            System.Collections.IDictionary tdic = json[i];
            foreach (object key in tdic.Keys)
            {
                // Each array element is an object keyed by table name. A name seen in a later
                // element overwrites the earlier one, so the last occurrence wins.
                jsonDic[key.ToString()] = tdic[key.ToString()] as JsonData;
            }
        }
        // A missing table name makes the dictionary indexer throw. The catch only logs, so tables
        // assigned before that name stay set and the rest stay null.
        try
        {
            chapterCfg = new ChapterCfg(jsonDic["ChapterCfg"]);
			levelCfg = new LevelCfg(jsonDic["LevelCfg"]);
            featuresCfg = new FeaturesCfg(jsonDic["FeaturesCfg"]);
            levelPropertyCfg = new LevelPropertyCfg(jsonDic["LevelPropertyCfg"]);
            potCfg = new PotCfg(jsonDic["PotCfg"]);
			// These logs read row 1. If that row is absent, the lookup returns null, the member
			// access throws, and the catch reports a load failure even though all five tables were
			// built.
			Debug.Log ("配置表加载完成"+LevelCfgData(1).icon_name);
			Debug.Log ("配置表加载完成"+LevelPropertyCfgData(1).level_type);
		}
        catch(Exception e)
		{
            Debug.Log("配置表加载失败:"+e.Message);
        }
    }

    public static LevelCfg LevelCfg
    {
        get
        {
            return levelCfg;
        }
    }

    public static PotCfg PotCfg
    {
        get
        {
            return potCfg;
        }
    }

    /// <summary>
    /// Linear scan that returns the first row whose id matches, or null when none does. The four
    /// lookups below repeat this for their own tables, and each throws if its table field is still
    /// null.
    /// </summary>
    public static ChapterCfgData ChapterCfgData(int id)
    {
		int max = chapterCfg.mDataList.Count;
		for (int i = 0; i < max; ++i)
		{
			ChapterCfgData mCfgData = chapterCfg.mDataList[i];
			if (id == mCfgData.id)
			{
				return mCfgData;
			}
		}
        return null;
    }

    public static LevelCfgData LevelCfgData(int id)
    {
		int max = levelCfg.mDataList.Count;
		for (int i = 0; i < max; ++i)
		{
			LevelCfgData mCfgData = levelCfg.mDataList[i];
			if (id == mCfgData.id)
			{
				return mCfgData;
			}
		}
        return null;
    }

    public static FeaturesCfgData FeaturesCfgData(int id)
    {
		int max = featuresCfg.mDataList.Count;
		for (int i = 0; i < max; ++i)
		{
			FeaturesCfgData mCfgData = featuresCfg.mDataList[i];
			if (id == mCfgData.id)
			{
				return mCfgData;
			}
		}
        return null;
    }

    public static LevelPropertyCfgData LevelPropertyCfgData(int id)
    {
		int max = levelPropertyCfg.mDataList.Count;
		for (int i = 0; i < max; ++i)
		{
			LevelPropertyCfgData mCfgData = levelPropertyCfg.mDataList[i];
			if (id == mCfgData.id)
			{
				return mCfgData;
			}
		}
        return null;
    }

    public static PotCfgData PotCfgData(int id)
    {
		int max = potCfg.mDataList.Count;
		for (int i = 0; i < max; ++i)
		{
			PotCfgData mCfgData = potCfg.mDataList[i];
			if (id == mCfgData.id)
			{
				return mCfgData;
			}
		}
        return null;
    }
}
