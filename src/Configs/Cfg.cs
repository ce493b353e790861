using System.Collections.Generic;
using LitJson;

namespace Configs
{
    /// <summary>
    /// A config table: one row of T for each element of the JSON array Gconfig hands it.
    /// </summary>
    public class Cfg<T>
    {
        public List<T> mDataList = new List<T>();

        public Cfg(JsonData json)
        {
            for (int i = 0; i < json.Count; i++)
            {
                mDataList.Add(JsonMapper.ToObject<T>(json[i].ToJson()));
            }
        }
    }

    public class ChapterCfg : Cfg<ChapterCfgData>
    {
        public ChapterCfg(JsonData json) : base(json) { }
    }

    public class LevelCfg : Cfg<LevelCfgData>
    {
        public LevelCfg(JsonData json) : base(json) { }
    }

    public class FeaturesCfg : Cfg<FeaturesCfgData>
    {
        public FeaturesCfg(JsonData json) : base(json) { }
    }

    public class LevelPropertyCfg : Cfg<LevelPropertyCfgData>
    {
        public LevelPropertyCfg(JsonData json) : base(json) { }
    }

    public class PotCfg : Cfg<PotCfgData>
    {
        public PotCfg(JsonData json) : base(json) { }
    }

    public class ChapterCfgData
    {
        public int id;
        public int level_num;
        public string bg_name;
        public string logo_name;
    }

    /// <summary>
    /// A level; id counts within its chapter. litleList holds the level's name and title.
    /// </summary>
    public class LevelCfgData
    {
        public int id;
        public int chapterId;
        public string icon_name;
        public string prefab;
        public List<string> litleList;
        public bool stimulant;
        public string stimulant_icon;
        public string stimulant_str;
        public string stimulant_btntxt;
    }

    public class FeaturesCfgData
    {
        public int id;
        public string name;
    }

    /// <summary>
    /// Failure counts of a level kind: 1 for normal levels, 2 after the stimulant.
    /// </summary>
    public class LevelPropertyCfgData
    {
        public int id;
        public int level_type;
        public List<int> failed_numList;
        public int stimulant_failNum;
    }

    /// <summary>
    /// A pot; chapterId 0 is owned from the start, -1 unlocks by video, -2 by the daily mission, and
    /// a positive value with that chapter.
    /// </summary>
    public class PotCfgData
    {
        public int id;
        public int chapterId;
        public string name;
        public string icon;
    }
}
