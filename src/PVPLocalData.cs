/*
 * Keeps a player's PVP progress on the device: the last match records, experience, level, account
 * data and the score from the last win in each zone. Awake resets the fields, loads the level
 * table once to find the top level, then calls Deserialize to overwrite the defaults with whatever
 * the save file holds. Methods that change progress (AddMatchRecord, addIntegral, the experience
 * setter and clearData) call Serialize, which writes the whole state back to one JSON file under
 * Application.persistentDataPath. The experience setter also recomputes the level from the table
 * before saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

public class PVPLocalData : ISingleton<PVPLocalData>
{
    private const string SaveFilePath = "PVPLocalData.txt";
    private int pvpLevel = 1;
    private List<PvpResultData> pvpResultData;
    private int pvpExperience;
    private PvpAccountData accountData;

    /// <summary>
    /// Maps a zone id to the player's score in the last match won there. getLastScore reads it and
    /// falls back to a default when a zone has no entry.
    /// </summary>
    private Dictionary<int, int> _lastScore = new Dictionary<int, int>();

    public PVPLocalData() 
    { 
    }

    public void Init()
    { 
    }
    void Awake()
    {
        // Defaults are set before Deserialize, so any key missing from the file keeps these
        // values.
        pvpResultData = new List<PvpResultData>();
        pvpExperience = 0;
        pvpLevel = 1;
        accountData = new PvpAccountData();
        // pvp 等级
        if (null == mPVPLevelConfig)
        {
            // The level table is loaded only while mPVPLevelConfig is null. maxLevel becomes its
            // highest key and stays 0 until then.
            LoadConfigMgr.Instance.LoadPvpLevelData();
            mPVPLevelConfig = LoadConfigMgr.Instance.mPvpLevelConfigData;
            foreach (var kvp in mPVPLevelConfig)
            {
                maxLevel = Mathf.Max(maxLevel, kvp.Key);
            }
        }

        Deserialize();
    }

    void Start()
    {
        // TD 账号信息
        if (null != accountData)
        {
            accountData.checkUID();
        }
    }

    public string UUID
    {
        get 
        { 
            return SystemInfo.deviceUniqueIdentifier; 
        }
    }
    public void Serialize()
    {
        Dictionary<string, object> dicSave = new Dictionary<string, object>();
        // With no record list nothing is written and the file on disk keeps its previous contents.
        if (null == pvpResultData)
        {
            return;
        }

        // pvp 记录
        List<object> list = new List<object>();
        foreach (var item in pvpResultData)
        {
            list.Add(item.ToDict());
        }
        dicSave.Add("PVPResultList", list);

        // pvp 经验
        dicSave.Add("experience", pvpExperience);

        // pvp 等级
        dicSave.Add("level", pvpLevel);

        // pvp TD 账号
        dicSave.Add("accountData", accountData.ToDict());

        // Adds the zone score map under "lastscore". Deserialize reads that key back with the
        // matching SerializeUtil reader.
        SerializeUtil.SaveDictionaryData<int, int>(ref dicSave, _lastScore, "lastscore");

        // SaveLoad.Save wraps the data. Deserialize checks it with SaveLoad.Load and then reads
        // the fields from the "data" entry.
        Dictionary<string, object> toSave = SaveLoad.Save(dicSave);

        string str = Json.Serialize(toSave);

        string path = GetFullSaveFilePath(SaveFilePath);
        try
        {
            using (StreamWriter streamWriter = File.CreateText(path))
            {
                streamWriter.WriteLine(str);
                streamWriter.Close();
            }
        }
        catch (Exception ex)
        {
            Dictionary<string, string> parameter = new Dictionary<string, string>();
            parameter.Add("Exception", ex.ToString());
        }

        GC.Collect();
    }

    public void Deserialize()
    {
        //反序列化
        string path = GetFullSaveFilePath(SaveFilePath);
        // With no file yet, the defaults set in Awake stay in place.
        if (!File.Exists(path))
        {
            return;
        }
        using (StreamReader streamReader = File.OpenText(path))
        {
            string s = streamReader.ReadToEnd();
            Dictionary<string, object> dicAll = Json.Deserialize(s) as Dictionary<string, object>;
            // If the loaded content fails SaveLoad.Load, nothing is read and every field keeps its
            // current value.
            if (!SaveLoad.Load(dicAll))
            {
                return;
            }

            Dictionary<string, object> dicObject = dicAll["data"] as Dictionary<string, object>;

            // 反序列化 pvp 记录
            if (dicObject.ContainsKey("PVPResultList"))
            {
                List<object> objects = dicObject["PVPResultList"] as List<object>;
                if (null != objects)
                {
                    if (null != pvpResultData)
                    {
                        pvpResultData.Clear();
                    }
                    else
                    {
                        pvpResultData = new List<PvpResultData>();
                    }

                    foreach (var obj in objects)
                    {
                        Dictionary<string, object> dicPVP = obj as Dictionary<string, object>;
                        pvpResultData.Add(new PvpResultData(dicPVP));
                    }
                }
            }

            // 反序列化 pvp 经验
            if (dicObject.ContainsKey("experience"))
            {
                pvpExperience = JSONTools.ReadInt(dicObject["experience"]);
            }

            // 反序列化 pvp 等级
            if (dicObject.ContainsKey("level"))
            {
                pvpLevel = JSONTools.ReadInt(dicObject["level"]);
            }

            //pvp 账号
            if (dicObject.ContainsKey("accountData"))
            {
                accountData = new PvpAccountData(dicObject["accountData"] as Dictionary<string, object>);
            }

            if (dicObject.ContainsKey("lastscore"))
            {
                _lastScore = SerializeUtil.ReadDictionaryData<int, int>(dicObject["lastscore"].ToString());
            }
            else 
            {
                // Unlike the other keys, a missing "lastscore" clears the zone scores rather than
                // keeping them.
                _lastScore = new Dictionary<int, int>();
            }
        }
    }

    public void AddMatchRecord(PvpResultData data)
    {
        //如果赢了，记录上次成功匹配进入的场景id
        if (data.score >= data.enemy_score)
        {
            if (_lastScore != null && _lastScore.ContainsKey((int)data.zone))
            {
                _lastScore[(int)data.zone] = data.score;
            }
            else 
            {
                _lastScore.Add((int)data.zone, data.score);
            }
        }

        if (null != pvpResultData)
        {
            // Drops the oldest record once ten are held, so each added record keeps the list from
            // growing past its current size when that size is ten.
            if (pvpResultData.Count >= 10)
            {
                pvpResultData.RemoveAt(0);
            }
            pvpResultData.Add(data);
        }

        // Status 0 adds 100 experience, 1 adds 25, 2 adds 50, and 3 or 4 add nothing. Each change
        // goes through the experience setter, which re-levels and saves before the final Serialize
        // here.
        switch (data.status)
        {
            case 0:
                experience += 100;
                break;
            case 1:
                experience += 25;
                break;
            case 2:
                experience += 50;
                break;
            case 3:
                break;
            case 4:
                break;
        }


        Serialize();
    }

    public void addIntegral(int addValue)
    {
        accountData.integral += addValue;;
        // Adding zero leaves the total unchanged, so the save and the PVPLogic submit are skipped.
        if (addValue != 0)
        {
            Serialize();

            ISingleton<PVPLogic>.Instance.SunmitIntegral();
        }
    }

    string GetFullSaveFilePath(string strPath = "PVPLocalData.txt")
    {
        // Builds the path from the persistent data folder, the platform's separator and the file
        // name.
        string fullPath = Application.persistentDataPath + Path.DirectorySeparatorChar + strPath;
        return fullPath;
    }

    public int level
    {
        get
        {
            return pvpLevel;
        }
    }

    public int getLastScore(int sceneId)
    {
        int index = 0;
        if (_lastScore != null && _lastScore.ContainsKey(sceneId))
        {
            index = _lastScore[sceneId];
        }

        // A stored score of 0 is treated the same as no entry. For example, an unknown zone
        // returns 8000, while a zone holding 9200 returns 9200.
        if (index == 0)
        {
            return 8000; // 没有上次，就是默认值
        }

        return index;
    }

    public int experience
    {
        get
        {
            return pvpExperience;
        }
        set
        {
            // Setting an unchanged value does nothing. Otherwise the level is recomputed, which
            // can lower pvpExperience again, and then the result is saved.
            if (pvpExperience != value)
            {
                pvpExperience = value;
                setPVPLevelByExperience();
                Serialize();
            }
        }
    }

    /// <summary>
    /// 清除 pvp 本地数据所有数据
    /// </summary>
    public void clearData()
    {
        if (null != pvpResultData)
        {
            pvpResultData.Clear();
        }
        else
        {
            pvpResultData = new List<PvpResultData>();
        }

        pvpLevel = 1;
        pvpExperience = 0;
        accountData = new PvpAccountData();
        if (null != _lastScore)
        {
            _lastScore.Clear();
        }

        // Saving right away overwrites the file with the defaults, so the cleared state survives a
        // restart.
        Serialize();
    }

    // pvp 等级
    private Dictionary<int, PVPLevel> mPVPLevelConfig; // 等级信息
    /// <summary>
    /// Highest level key in mPVPLevelConfig, computed in Awake.
    /// </summary>
    private int maxLevel;
    private void setPVPLevelByExperience()
    {
        if (null == mPVPLevelConfig)
        {
            return;
        }

        // At or above the top level, experience is discarded and the level is clamped to maxLevel.
        if (level >= maxLevel)
        {
            pvpLevel = maxLevel;
            pvpExperience = 0;
        }
        else
        {
            // Example: at level 1 needing 100, with level 2 needing 200, experience 250 becomes
            // level 2 with 150 left, because 150 does not exceed 200.
            PVPLevel levelData = mPVPLevelConfig[pvpLevel];
            // The loop only advances while experience strictly exceeds the current need, so
            // experience equal to the need stays at the current level. Each pass compares
            // against the configured entry for the current level and stops at maxLevel;
            // reading mPVPLevelConfig[pvpLevel] throws if a level between the
            // current one and maxLevel has no entry.
            while (pvpExperience > levelData.expNeed && pvpLevel < maxLevel)
            {
                pvpExperience -= levelData.expNeed;
                pvpLevel++;
                levelData = mPVPLevelConfig[pvpLevel];
            }
        }
    }
    public PvpAccountData AccountData
    {
        get
        {
            return accountData;
        }
        set
        {
            // The setter copies icon, integral and nickname into the held instance and marks it
            // inited. Anyone holding the previous reference sees these changes.
            if (accountData == null)
            {
                accountData = new PvpAccountData();
            }
            accountData.icon = value.icon;
            accountData.integral = value.integral;
            accountData.nickname = value.nickname;
            accountData.inited = true;
        }
    }

    public List<PvpResultData> resultList
    {
        get
        {
            // Returns the live list, so changes made by callers reach the next Serialize.
            return pvpResultData;
        }
    }
}
