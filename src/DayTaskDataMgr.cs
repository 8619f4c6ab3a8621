/*
 * Keeps the player's daily tasks in two lists: tasks still on the board and tasks whose rewards
 * were claimed. Both lists are saved and restored through plain dictionaries. RefreshData reports
 * every current task to tracking, clears both lists and draws a new board from the config.
 * AddDayTaskData advances progress by task type, and AcquireDayTaskAward moves a finished task to
 * the claimed list. A finished but unclaimed task stays in the unfinished list, so callers count
 * and sort that list by state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DayTaskDataMgr {
    //该死的硬编码
    private const int g_TotleDayTaskNum = 10;

    private static DayTaskDataMgr instance;
    //未完成的成就数据
    private List<DayTaskBaseData> mUnFinshDayTaskDatas = new List<DayTaskBaseData>();
    //完成的成就数据
    private List<DayTaskBaseData> mFinshDayTaskDatas = new List<DayTaskBaseData>();

    /// <summary>
    /// These keys must match the ones FillData checks when loading.
    /// </summary>
    public Dictionary<string, System.Object> ToDict() {
        List<System.Object> list = null;
        Dictionary<string, System.Object> reValue = new Dictionary<string, System.Object>();
        list = ToDictSing(mUnFinshDayTaskDatas);
        reValue.Add("TaskUnfinshAchieve", list);

        list = ToDictSing(mFinshDayTaskDatas);
        reValue.Add("TaskFinshAchieve", list);

        return reValue;
    }

    private List<System.Object> ToDictSing(List<DayTaskBaseData> AchieveDatas) {
        List<System.Object> reValue = new List<System.Object>();
        for (int i = 0; i < AchieveDatas.Count; ++i) {
            reValue.Add(AchieveDatas[i].ToDict());
        }

        return reValue;
    }

    /// <summary>
    /// Called once per saved key. Each call replaces only the matching list, and unknown keys are
    /// ignored.
    /// </summary>
    public void FillData(string key, IList tempList) {
        if (key == "TaskUnfinshAchieve") {
            mUnFinshDayTaskDatas.Clear();
            Dictionary<string, System.Object> tempDic = null;
            for (int i = 0; i < tempList.Count; ++i) {
                tempDic = tempList[i] as Dictionary<string, System.Object>;
                mUnFinshDayTaskDatas.Add(new DayTaskBaseData(tempDic));
            }
        } else if (key == "TaskFinshAchieve") {
            mFinshDayTaskDatas.Clear();
            Dictionary<string, System.Object> tempDic = null;
            for (int i = 0; i < tempList.Count; ++i) {
                tempDic = tempList[i] as Dictionary<string, System.Object>;
                mFinshDayTaskDatas.Add(new DayTaskBaseData(tempDic));
            }
        }
    }

    public static DayTaskDataMgr Instance {
        get {
            if (instance == null) {
                instance = new DayTaskDataMgr();
            }

            return instance;
        }
    }

    public List<DayTaskBaseData> UnFinshDayTaskDatas {
        get {
            return mUnFinshDayTaskDatas;
        }
    }

    public List<DayTaskBaseData> FinshDayTaskDatas {
        get {
            return mFinshDayTaskDatas;
        }
    }

    /// <summary>
    /// 刷新(每天刷一次)(创建新的)
    /// </summary>
    public void RefreshData() {
        //日志上报
        if (UnFinshDayTaskDatas != null) {
            // Tasks still on the board are reported as complete or not according to their state;
            // tasks in any other state are not reported.
            foreach (var v in UnFinshDayTaskDatas) {
                if (v.eTaskState == eDayTaskState.eDayTaskState_Finsh) {
                    HashtableHelp dataHT = new HashtableHelp();
                    dataHT.Add("method", "DayTaskRefreshData");
                    dataHT.Add("appkey", GameProfile.appkey);
                    dataHT.Add("DayTaskId", v.nTaskID);
                    dataHT.Add("DayTaskCompleteStat", true);
                    DsTrack.mutableFlowNew(dataHT);
                } else if (v.eTaskState == eDayTaskState.eDayTaskState_UnFinsh) {
                    HashtableHelp dataHT = new HashtableHelp();
                    dataHT.Add("method", "DayTaskRefreshData");
                    dataHT.Add("appkey", GameProfile.appkey);
                    dataHT.Add("DayTaskId", v.nTaskID);
                    dataHT.Add("DayTaskCompleteStat", false);
                    DsTrack.mutableFlowNew(dataHT);
                }
            }
        }

        if (mFinshDayTaskDatas != null) {
            // Claimed tasks are always reported as complete.
            foreach (var v in mFinshDayTaskDatas) {
                HashtableHelp dataHT = new HashtableHelp();
                dataHT.Add("method", "DayTaskRefreshData");
                dataHT.Add("appkey", GameProfile.appkey);
                dataHT.Add("DayTaskId", v.nTaskID);
                dataHT.Add("DayTaskCompleteStat", true);
                DsTrack.mutableFlowNew(dataHT);
            }
        }


        UnFinshDayTaskDatas.Clear();
        mFinshDayTaskDatas.Clear();

        // Groups every config task by type, so the draw below can take one task from each chosen
        // type.
        Dictionary<eDayTaskType, List<DayTaskBaseData>> CalculationDic = new Dictionary<eDayTaskType, List<DayTaskBaseData>>();
        Dictionary<int, DayTaskConfigData> dicData = LoadConfigMgr.Instance.mDicDayTaskConfigData;

        List<DayTaskBaseData> tempList = null;
        foreach (var v in dicData.Values) {
            // Each config row gets a fresh DayTaskBaseData, which starts progress at zero and
            // writes its award id to DataLock.
            DayTaskBaseData taskData = new DayTaskBaseData(v);
            if (!CalculationDic.TryGetValue((eDayTaskType)v.nTaskType, out tempList)) {
                tempList = new List<DayTaskBaseData>();
                CalculationDic.Add((eDayTaskType)v.nTaskType, tempList);
            }

            tempList.Add(taskData);
        }

        int maxNum = g_TotleDayTaskNum;
        List<eDayTaskType> taskTypes = new List<eDayTaskType>(CalculationDic.Keys);
        List<DayTaskBaseData> sonList = null;
        int index = 0;
        // Each pass picks a random remaining type, removes it, and adds one random task of that
        // type. For example, with 12 types, 10 distinct types end up on the board and 2 are
        // skipped. Random.Range with int arguments excludes the upper bound, so the indices stay
        // in range while the lists are non-empty.
        while (maxNum > 0) {
            index = UnityEngine.Random.Range(0, taskTypes.Count);
            sonList = CalculationDic[taskTypes[index]];
            taskTypes.RemoveAt(index);
            index = UnityEngine.Random.Range(0, sonList.Count);
            mUnFinshDayTaskDatas.Add(sonList[index]);
            maxNum--;
        }

        // Clearing the grouping lists leaves the drawn tasks alone, because mUnFinshDayTaskDatas
        // already holds them.
        foreach (var skey1 in CalculationDic.Keys) {
            CalculationDic[skey1].Clear();
        }

        CalculationDic.Clear();
    }

    /// <summary>
    /// 增加成就数据
    /// </summary>
    public void AddDayTaskData(eDayTaskType type, int times, bool isUpAdd) {
        // Only the first unfinished task of the given type is updated; after RefreshData there is
        // at most one per type.
        DayTaskBaseData result = mUnFinshDayTaskDatas.Find(data => data.eTaskType == type);
        if (result != null) {
            if (result.nCurrentTimes < result.nTotleTimes) {
                // When isUpAdd is true, times is added to the count; otherwise it replaces the
                // count. For example, with a total of 5, current 3 and times 4, adding gives 7 and
                // finishes the task, while replacing gives 4 and leaves it unfinished.
                result.nCurrentTimes = isUpAdd ? result.nCurrentTimes + times : times;
                result.eTaskState = result.nCurrentTimes >= result.nTotleTimes ? eDayTaskState.eDayTaskState_Finsh : eDayTaskState.eDayTaskState_UnFinsh;
            } else {
                result.eTaskState = eDayTaskState.eDayTaskState_Finsh;
            }
        }
    }

    public void AcquireDayTaskAward(int taskID) {
        // Claiming an unfinished task changes nothing. A finished task moves to the claimed list
        // and leaves the unfinished one.
        DayTaskBaseData result = mUnFinshDayTaskDatas.Find(data => data.nTaskID == taskID);
        if (result != null) {
            if (result.eTaskState == eDayTaskState.eDayTaskState_Finsh) {
                result.eTaskState = eDayTaskState.eDayTaskState_Finsh;
                mFinshDayTaskDatas.Add(result);
                mUnFinshDayTaskDatas.Remove(result);
            }
        } else {
            Debug.LogError("not find task id = " + taskID);
        }

    }

    public void SortUnFinshDatas() {
        UnFinshDayTaskDatas.Sort(CompareToData);
    }

    /// <summary>
    /// Orders by state with the larger enum value first, then by task id in ascending order.
    /// </summary>
    private int CompareToData(DayTaskBaseData src, DayTaskBaseData dest) {
        int value = dest.eTaskState.CompareTo(src.eTaskState);
        if (value == 0) {
            value = src.nTaskID.CompareTo(dest.nTaskID);
        }
        return value;
    }

    public void ResetData() {
        UnFinshDayTaskDatas.Clear();
        mFinshDayTaskDatas.Clear();
    }

    /// <summary>
    /// Counts finished tasks still on the board, which are the tasks whose reward can be claimed
    /// now.
    /// </summary>
    public int GetReceiveTaskNum() {
        int resultNum = 0;
        foreach (var v in UnFinshDayTaskDatas) {
            if (v.eTaskState == eDayTaskState.eDayTaskState_Finsh) {
                ++resultNum;
            }
        }

        return resultNum;
    }
}
