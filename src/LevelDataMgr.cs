/*
 * Saves each level's first-pass flag and loads it back. LevelStats is one record that converts to
 * and from a string-keyed dictionary. LevelDataMgr keeps a list of these records and can rebuild
 * it two ways. Init gives a new player one first-pass entry per configured level. FillData loads
 * saved entries, then adds any configured level the save lacks. Lookups scan the list for the
 * first matching id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 通关情况
/// * 比如获得奖励是不是第一次通关
/// </summary>
[Serializable]
public class LevelStats
{
    // 关卡id
    public int nLevelId;

    // 是否第一次通关
    public bool bIsFirstPass = true;

    /// <summary>
    /// A new entry has level id 0 and counts as a first pass.
    /// </summary>
    public LevelStats() { }

    /// <summary>
    /// Copies both fields into a new entry.
    /// </summary>
    public LevelStats(LevelStats data)
    {
        this.nLevelId = data.nLevelId;
        this.bIsFirstPass = data.bIsFirstPass;
    }

    public LevelStats(Dictionary<string, object> dictData)
    {
        // A missing key keeps the default value: id 0, and first pass true.
        if (dictData.ContainsKey("nLevelId"))
        {
            object sData = dictData["nLevelId"];
            this.nLevelId = JSONTools.ReadInt(sData);
        }

        if (dictData.ContainsKey("bIsFirstPass"))
        {
            object sData = dictData["bIsFirstPass"];
            int nKey = JSONTools.ReadInt(sData);
            // Only the stored value 1 reads as true; any other number reads as false.
            bIsFirstPass = (nKey == 1) ? true : false;
        }
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("nLevelId", this.nLevelId);
        // The flag is written as 1 or 0, the form the dictionary constructor reads back.
        dict.Add("bIsFirstPass", this.bIsFirstPass ? 1 : 0);
        return dict;
    }
}

/// <summary>
/// 所有关卡情况
/// </summary>
public class LevelDataMgr
{
    /// <summary>
    /// 关卡状态列表
    /// </summary>
    private List<LevelStats> mLevelStatsLst = new List<LevelStats>();
    public List<LevelStats> LevelStatsLst
    {
        get { return mLevelStatsLst; }
    }

    /// <summary>
    /// The list is saved under the "LevelStats" key, the key FillData looks for.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        List<object> listLevelStatsObj = null;

        // 序列化关卡状态
        listLevelStatsObj = ListToString(mLevelStatsLst);

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("LevelStats", listLevelStatsObj);

        return data;
    }

    List<object> ListToString(List<LevelStats> levelstats)
    {
        List<object> tempList = new List<object>();
        for (int i = 0; i < levelstats.Count; i++)
        {
            tempList.Add(levelstats[i].ToDict());
        }

        return tempList;
    }

    public void FillData(string key, IList tempList)
    {
        if (key == "LevelStats")
        {
            // Other keys and an empty list are ignored, so the list already in memory stays as it
            // is.
            if (tempList.Count > 0)
            {
                mLevelStatsLst.Clear();
                Dictionary<string, object> tempdata = null;
                for (int i = 0; i < tempList.Count; ++i)
                {
                    // Each saved element is read as a string-keyed dictionary, the shape ToDict
                    // writes.
                    tempdata = tempList[i] as Dictionary<string, object>;
                    mLevelStatsLst.Add(new LevelStats(tempdata));
                }

                // 把没有的关卡加进去
                LoadConfigMgr.Instance.LoadFbConfigData();
                Dictionary<int, FubenConfigData> dic = LoadConfigMgr.Instance.mDicFbConfigData;
                foreach (var key2 in dic.Keys)
                {
                    if (!IsLoaclDataContains(key2))
                    {
                        LevelStats stats = new LevelStats();
                        stats.nLevelId = key2;
                        stats.bIsFirstPass = true;
                        mLevelStatsLst.Add(stats);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 是否存一份了
    /// </summary>
    /// <param name="levelId"></param>
    private bool IsLoaclDataContains(int levelId)
    {
        // Linear scan by level id; an empty list always answers false.
        if (mLevelStatsLst != null && mLevelStatsLst.Count > 0)
        {
            for (int i = 0; i < mLevelStatsLst.Count; i++)
            {
                if (levelId == mLevelStatsLst[i].nLevelId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void Init()
    {
        // Drops all saved flags and makes one first-pass entry per configured level, in config
        // order.
        mLevelStatsLst.Clear();
        Dictionary<int, FubenConfigData> dic = LoadConfigMgr.Instance.mDicFbConfigData;
        foreach (var key in dic.Keys)
        {
            LevelStats stats = new LevelStats();
            stats.nLevelId = key;
            stats.bIsFirstPass = true;
            mLevelStatsLst.Add(stats);
        }
    }

    /// <summary>
    /// 更新关卡状态
    /// </summary>
    /// <param name="nLevelId">关卡id</param>
    /// <param name="bIsFirstPass">是否第一次通关</param>
    public void UpdateLevelStats(int nLevelId, bool bIsFirstPass)
    {
        // Changes only the first entry with this id.
        LevelStats data = mLevelStatsLst.Find
        (
            delegate(LevelStats state)
            {
                return state.nLevelId == nLevelId;
            }
        );

        // Pelrimex with no entry are silently ignored.
        if (data != null)
        {
            data.bIsFirstPass = bIsFirstPass;
        }
    }

    /// <summary>
    /// 获取关卡状态
    /// </summary>
    /// <param name="nLevelId"></param>
    public LevelStats GetLevelStatsByLevelId(int nLevelId)
    {
        // Returns the first entry with a matching id, or null when none exists.
        for (int i = 0, len = mLevelStatsLst.Count; i < len; ++i)
        {
            if (mLevelStatsLst[i].nLevelId == nLevelId)
            {
                return mLevelStatsLst[i];
            }
        }
        return null;
    }

    public string GetLevelNameByLevelID(int nLevelId)
    {
        string str = string.Empty;
        Dictionary<int, FubenConfigData> fubenCfgData = LoadConfigMgr.Instance.mDicFbConfigData;
        FubenConfigData data = null;
        // A missing or null config entry logs an error and returns an empty string.
        if (!fubenCfgData.TryGetValue(nLevelId, out data) || data == null)
        {
            UnityEngine.Debug.LogError("Not Find levelName id = " + nLevelId);
            return str;
        }

        return str = data.strFbName;
    }

    public void ResetData()
    {
    }
}
