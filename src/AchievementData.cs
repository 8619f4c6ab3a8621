/*
 * AchievementData holds one achievement's progress (ID, finish count, required count, state) plus
 * display fields, filled either from a config record or from a saved dictionary whose other fields
 * are looked up in the config table. Several numeric and boolean fields are not stored on the
 * object but in DataLock under a key built from the field name and nAchieveID, so they depend on
 * the ID being set first and are shared by every instance with the same ID. AchievementDataMgr
 * keeps three lists: active entries in mUnFinshAchieves, entries waiting on a prerequisite in
 * mWaitAchieves, and claimed entries in mFinshAchieves. Progress calls advance active entries,
 * claiming moves an entry into the claimed list and promotes its successor, and ToDict/FillData
 * save and restore the lists by ID and count only.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchieveReportStruct
{
    public int achieveId = 0;
    public bool completeOrNot = false;
}

public class AchievementData
{
    public int nAchieveID;
    public string strDes;
    /// <summary>
    /// Progress counter; the entry counts as finished once it reaches nTotleTimes.
    /// </summary>
    public int nFinshTimes = 0;
    public int nTotleTimes = 0;
    public eAchievementType eAchieveType;
    public eAchieveState eState = eAchieveState.eAchieveState_UnFinsh;

    public string icon;
    public string title;
    public string evaluate;

    public AchievementData()
    {  
    }

    public AchievementData(AchievementConfigData data)
    {
        // nAchieveID is assigned first because the DataLock-backed setters below build their keys
        // from it.
        nAchieveID = data.nAchieveID;
        strDes = data.strDes;
        nFinshTimes = 0;
        eAchieveType = (eAchievementType)data.nAchieveType;
        // Any nonzero nAddUpNext enables carrying this entry's count over to its successor when it
        // is claimed.
        bAddUpNext = data.nAddUpNext == 0 ? false : true;
        nFrontAchieveID = data.nFrontAchieveID;
        eState = eAchieveState.eAchieveState_UnFinsh;
        nTotleTimes = data.nTimes;
        nGetScore = data.nScore;
        nQuality = data.nQuality;
        nAffiliationState = data.nAffiliationState;
        nShareScore = data.nShareScore;
        title = data.title;
        icon = data.icon;
        evaluate = data.evaluate;
    }

    public AchievementData(Dictionary<string, object> data)
    {
        // Only the ID and finish count are read from the saved data; a missing ID leaves it at 0,
        // and the config lookup below then uses 0.
        if (data.ContainsKey("nAchieveID"))
        {
            object temp_value = data["nAchieveID"];
            nAchieveID = JSONTools.ReadInt(temp_value);
        }
        // 已完成次数
        if (data.ContainsKey("nFinshTimes"))
        {
            object temp_value = data["nFinshTimes"];
            nFinshTimes = JSONTools.ReadInt(temp_value);
        }

        // Called before the config dictionary is read.
        LoadConfigMgr.Instance.LoadDicDayTaskData();
        Dictionary<int ,AchievementConfigData> configDatas = LoadConfigMgr.Instance.mDicAchievementConfigData;
        AchievementConfigData configData = null;
        // When no config entry matches, the descriptive fields stay null, nTotleTimes stays 0 and
        // eState keeps its UnFinsh default.
        if(configDatas.TryGetValue(nAchieveID, out configData))
        {
            strDes = configData.strDes;
            eAchieveType = (eAchievementType)configData.nAchieveType;
            bAddUpNext = configData.nAddUpNext == 0 ? false : true;
            nFrontAchieveID = configData.nFrontAchieveID;
            nTotleTimes = configData.nTimes;
            nGetScore = configData.nScore;
            nShareScore = configData.nShareScore;
            // State is derived rather than saved: 5 finishes of a 5-time achievement restore as
            // Finsh, 4 of 5 as UnFinsh.
            eState = nFinshTimes >= nTotleTimes ? eAchieveState.eAchieveState_Finsh : eAchieveState.eAchieveState_UnFinsh;
            nQuality = configData.nQuality;
            nAffiliationState = configData.nAffiliationState;
            title = configData.title;
            icon = configData.icon;
            evaluate = configData.evaluate;
        }
    }

    public bool bAddUpNext
    {
        get
        {
            // Stored in DataLock under the field name plus the ID, so ID 12 uses a key ending in
            // "12"; before the ID is set, the key ends in "0".
            bool nData = DataLock.Instance.getSimpleBoolData("AchievementData_bAddUpNext" + nAchieveID.ToString());
            return nData;
        }
        set
        {
            DataLock.Instance.setSimpleBoolData("AchievementData_bAddUpNext" + nAchieveID.ToString(), value);
        }
    }
    public int nFrontAchieveID
    {
        get
        {
            int nData = DataLock.Instance.getSimpleData("AchievementData_nFrontAchieveID" + nAchieveID.ToString());
            // Any stored value at or above 999999999 is reported as 0; the other integer getters
            // below apply the same clamp.
            nData = nData >= 999999999 ? 0 : nData;
            return nData;
        }
        set
        {
            DataLock.Instance.setSimpleData("AchievementData_nFrontAchieveID" + nAchieveID.ToString(),value);
        }
    }
    public int nGetScore
    {
        get
        {
            int nData = DataLock.Instance.getSimpleData("AchievementData_nGetScore" + nAchieveID.ToString());
            nData = nData >= 999999999 ? 0 : nData;
            return nData;
        }
        set
        {
            DataLock.Instance.setSimpleData("AchievementData_nGetScore" + nAchieveID.ToString(), value);
        }
    }

    public int nShareScore
    {
        get
        {
            int nData = DataLock.Instance.getSimpleData("AchievementData_nShareScore" + nAchieveID.ToString());
            nData = nData >= 999999999 ? 0 : nData;
            return nData;
        }
        set
        {
            DataLock.Instance.setSimpleData("AchievementData_nShareScore" + nAchieveID.ToString(), value);
        }
    }

    public int nQuality
    {
        get
        {
            int nData = DataLock.Instance.getSimpleData("AchievementData_nQuality" + nAchieveID.ToString());
            nData = nData >= 999999999 ? 0 : nData;
            return nData;
        }
        set
        {
            DataLock.Instance.setSimpleData("AchievementData_nQuality" + nAchieveID.ToString(), value);
        }
    }

    public int nAffiliationState
    {
        get
        {
            int nData = DataLock.Instance.getSimpleData("AchievementData_nAffiliationState" + nAchieveID.ToString());
            nData = nData >= 999999999 ? 0 : nData;
            return nData;
        }
        set
        {
            DataLock.Instance.setSimpleData("AchievementData_nAffiliationState" + nAchieveID.ToString(), value);
        }
    }

    /// <summary>
    /// Builds a new instance with the same values; nAchieveID comes first in the initializer, so
    /// the DataLock-backed properties are written under the same ID and the copy shares those slots
    /// with the original.
    /// </summary>
    public AchievementData Clone
    {
        get
        {
            return new AchievementData()
            {
                nAchieveID = nAchieveID,
                strDes = strDes,
                nFinshTimes = nFinshTimes,
                eAchieveType = eAchieveType,
                bAddUpNext = bAddUpNext,
                nFrontAchieveID = nFrontAchieveID,
                eState = eState,
                nTotleTimes = nTotleTimes,
                nGetScore = nGetScore,
                nQuality = nQuality,
                nAffiliationState = nAffiliationState,
                nShareScore = nShareScore,
                title = title,
                icon = icon,
                evaluate = evaluate
            };
        }
    }

    /// <summary>
    /// Saves only the ID and progress; everything else is rebuilt from config by the dictionary
    /// constructor.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();

        ret.Add("nAchieveID", nAchieveID);
        ret.Add("nFinshTimes", nFinshTimes);

        return ret;
    }

    /// <summary>
    /// Message codes sent as the reason of a coin or diamond award.
    /// </summary>
    public enum GameMsg
    {
        Game_Money = 1,
        Game_Diamond = 2,
    }
}

public class AchievementDataMgr
{
    /// <summary>
    /// Active entries: not yet finished, or finished but not yet claimed.
    /// </summary>
    List<AchievementData> mUnFinshAchieves = new List<AchievementData>();
    /// <summary>
    /// Entries whose nFrontAchieveID names a prerequisite; one moves to the active list when its
    /// prerequisite is claimed.
    /// </summary>
    List<AchievementData> mWaitAchieves = new List<AchievementData>();
    /// <summary>
    /// Claimed entries, at most one per nAffiliationState group when added through ClainmedAchieve.
    /// </summary>
    List<AchievementData> mFinshAchieves = new List<AchievementData>();
    /// <summary>
    /// Snapshot of clones set through PreGameAchieveData; it is not saved by ToDict and not cleared
    /// by Init or ResetData.
    /// </summary>
    List<AchievementData> mPreGameAchievesData = new List<AchievementData>();

    /// <summary>
    /// Saves the three lists under fixed keys that FillData reads back; the pre-game snapshot is
    /// not included.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        List<object> tempList = null;
        Dictionary<string, object> res = new Dictionary<string, object>();

        tempList = ToDictSing(mUnFinshAchieves);
        res.Add("unfinshAchieve", tempList);
        tempList = ToDictSing(mWaitAchieves);
        res.Add("waitAchieve", tempList);
        tempList = ToDictSing(mFinshAchieves);
        res.Add("finshAchieve", tempList);

        return res;
    }

    List<object> ToDictSing(List<AchievementData> achievementDatas)
    {
        List<object> tempList = new List<object>();
        for (int i = 0; i < achievementDatas.Count; i++)
        {
            tempList.Add(achievementDatas[i].ToDict());
        }
        return tempList;
    }

    /// <summary>
    /// Each recognised key replaces that list's contents with entries rebuilt from the saved
    /// dictionaries; any other key is ignored.
    /// </summary>
    public void FillData(string key, System.Collections.IList tempList)
    {
        if (key == "unfinshAchieve")
        {
            mUnFinshAchieves.Clear();
            Dictionary<string, object> tempDict = null;
            for (int i = 0; i < tempList.Count; i++)
            {
                tempDict = tempList[i] as Dictionary<string, object>;
                mUnFinshAchieves.Add(new AchievementData(tempDict));
            }
        }
        else if (key == "waitAchieve")
        {
            mWaitAchieves.Clear();
            Dictionary<string, object> tempDict = null;
            for (int i = 0; i < tempList.Count; i++)
            {
                tempDict = tempList[i] as Dictionary<string, object>;
                mWaitAchieves.Add(new AchievementData(tempDict));
            }

        }
        else if (key == "finshAchieve")
        {
            mFinshAchieves.Clear();
            Dictionary<string, object> tempDict = null;
            for (int i = 0; i < tempList.Count; i++)
            {
                tempDict = tempList[i] as Dictionary<string, object>;
                mFinshAchieves.Add(new AchievementData(tempDict));
            }
        }
    }

    public List<AchievementData> UnFinshAchieves
    {
        get
        {
            return mUnFinshAchieves;
        }
    }

    public List<AchievementData> WaitAchieves
    {
        get
        {
            return mWaitAchieves;
        }
    }

    public List<AchievementData> FinshAchieves
    {
        get
        {
            return mFinshAchieves;
        }
    }

    public List<AchievementData> PreGameAchieveData
    {
        get { return mPreGameAchievesData; }
        set 
        {
            mPreGameAchievesData.Clear();
            // The snapshot holds its own objects, so later membership changes to the source list
            // do not alter it, though the DataLock-backed fields stay shared by ID.
            foreach (AchievementData achieveData in value)
            {
                mPreGameAchievesData.Add(achieveData.Clone);
            }
        }
    }

    /// <summary>
    /// Starts fresh from config: entries with no prerequisite (nFrontAchieveID 0) become active and
    /// all others wait; list order follows the dictionary's key enumeration.
    /// </summary>
    public void Init()
    {
        mUnFinshAchieves.Clear();
        mWaitAchieves.Clear();
        mFinshAchieves.Clear();

        Dictionary<int, AchievementConfigData> configDatas = LoadConfigMgr.Instance.mDicAchievementConfigData;
        foreach (int id in configDatas.Keys)
        {
            AchievementData data = new AchievementData(configDatas[id]);
            if (configDatas[id].nFrontAchieveID == 0)
            {
                mUnFinshAchieves.Add(data);
            }
            else
            {
                mWaitAchieves.Add(data);
            }
        }
    }

    /// <summary>
    /// Advances only the first active entry of the given type. With isAddUp false the count only
    /// rises to a new maximum (current 5 with count 7 gives 7, with count 3 it stays 5); with
    /// isAddUp true the count is added (5 + 3 gives 8).
    /// </summary>
    public void AddAchieveCount(eAchievementType eType, int count, bool isAddUp)
    {
        AchievementData tAchievedata = mUnFinshAchieves.Find(data => { return data.eAchieveType == eType; });
        if (tAchievedata != null)
        {
            if (!isAddUp)
            {
                if (tAchievedata.nFinshTimes < count)
                {
                    tAchievedata.nFinshTimes = count;
                }
            }
            else
            {
                tAchievedata.nFinshTimes += count;
            }
            // The state changes and the tracking event is sent only on the transition from
            // UnFinsh; later calls still raise the count but send nothing.
            if (tAchievedata.eState == eAchieveState.eAchieveState_UnFinsh 
                && tAchievedata.nFinshTimes >= tAchievedata.nTotleTimes)
            {
                tAchievedata.eState = eAchieveState.eAchieveState_Finsh;

                HashtableHelp tmp = new HashtableHelp();
                tmp.Add("method", "AddAchieveCount");
                tmp.Add("appkey", GameProfile.appkey);
                tmp.Add("AchieveId", tAchievedata.nAchieveID);
                tmp.Add("AchievementStat", true);
                DsTrack.mutableFlowNew(tmp);
            }
        }
        else
        {
            Debug.Log("查找不到类型 eType = " + eType);
        }
    }

    /// <summary>
    /// Claims a finished active entry and returns its score; an ID not in the active list, or an
    /// entry not in Finsh state, returns 0.
    /// </summary>
    public int ClainmedAchieve(int achieveID)
    {
        int getScore = 0;
        AchievementData tAchievedata = mUnFinshAchieves.Find(data => { return data.nAchieveID == achieveID; });
        if (tAchievedata != null)
        {
            if(tAchievedata.eState == eAchieveState.eAchieveState_Finsh)
            {
                getScore = tAchievedata.nGetScore;
                if (tAchievedata.nFinshTimes >= tAchievedata.nTotleTimes)
                {
                    // Promotes the first waiting entry whose prerequisite is this one. Example:
                    // this entry ends at 10 of 10 with bAddUpNext set; a successor needing 20
                    // starts at 10 of 20, and one needing 10 starts already Finsh.
                    AchievementData nextAchieveData = mWaitAchieves.Find(data => data.nFrontAchieveID == tAchievedata.nAchieveID);
                    if (nextAchieveData != null)
                    {
                        nextAchieveData.nFinshTimes = tAchievedata.bAddUpNext ? tAchievedata.nFinshTimes : 0;
                        if (nextAchieveData.nFinshTimes >= nextAchieveData.nTotleTimes)
                        {
                            nextAchieveData.eState = eAchieveState.eAchieveState_Finsh;
                        }
                        mUnFinshAchieves.Add(nextAchieveData);
                        mWaitAchieves.Remove(nextAchieveData);
                    }

                    // The claimed list keeps one entry per nAffiliationState: a higher nQuality
                    // replaces the stored entry, while an equal or lower one leaves the old entry
                    // in place and the claimed entry is dropped.
                    AchievementData oldAchieveData = mFinshAchieves.Find(fdata => fdata.nAffiliationState == tAchievedata.nAffiliationState);
                    if (oldAchieveData != null)
                    {
                        if (oldAchieveData.nQuality < tAchievedata.nQuality)
                        {
                            mFinshAchieves.Remove(oldAchieveData);
                            mFinshAchieves.Add(tAchievedata);
                        }
                    }
                    else
                    {
                        mFinshAchieves.Add(tAchievedata);
                    }
                    // Removed from the active list in every case above, whether or not it entered
                    // the claimed list.
                    mUnFinshAchieves.Remove(tAchievedata);
                }
                else
                {
                    tAchievedata.eState = eAchieveState.eAchieveState_UnFinsh;
                }

            }
        }
        else
        {
            Debug.LogError("查找不到成就 id = " + achieveID);
        }
        return getScore;
    }

    public int OneKeyClainmedAchieve()
    {
        int nScore = 0;
        for (int i = 0; i < mUnFinshAchieves.Count; i++)
        {
            if(mUnFinshAchieves[i].eState == eAchieveState.eAchieveState_Finsh)
            {
                nScore += ClainmedAchieve(mUnFinshAchieves[i].nAchieveID);
                // Steps back because a claim removes the entry at i and shifts the next one into
                // its place; if the claim only reset the state, the same index is rechecked and
                // passed. Successors appended to the end are reached in the same pass, so one that
                // starts finished is claimed too.
                i--;
            }
        }
        return nScore;
    }

    public void SortUnFinshAchieveData()
    {
        mUnFinshAchieves.Sort(CompareAchieveData);
    }

    /// <summary>
    /// Orders by eState descending (dest compared against src), then by ascending ID within equal
    /// states.
    /// </summary>
    int CompareAchieveData(AchievementData src, AchievementData dest)
    {
        int nRes = dest.eState.CompareTo(src.eState);
        if (nRes == 0)
        {
            return src.nAchieveID.CompareTo(dest.nAchieveID);
        }
        else
        {
            return nRes;
        }
    }

    public void ResetData()
    {
        mUnFinshAchieves.Clear();
        mWaitAchieves.Clear();
        mFinshAchieves.Clear();
    }

    /// <summary>
    /// 可领取任务数量
    /// </summary>
    public int GetReceiveTaskNum()
    {
        int result = 0;
        foreach (AchievementData data in mUnFinshAchieves)
        {
            // Only finished entries still in the active list are claimable; claimed ones have
            // already moved to mFinshAchieves.
            if (data.eState == eAchieveState.eAchieveState_Finsh)
            {
                result++;
            }
        }
        return result;
    }

}
