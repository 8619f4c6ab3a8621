/*
 * Holds one daily task: fields copied from the day-task config plus the player's progress. One
 * constructor builds a fresh task from a config row. The other restores a saved task from a
 * JSON-style dictionary that carries only the id and the progress, then fills everything else from
 * the config table. ToDict writes back only those two fields, so the state is worked out again
 * from progress on every load.
 */
using System.Collections.Generic;
using UnityEngine;

public class DayTaskReportStrut {
    public int dayTaskId;
    public bool completeOrNot;
    public DayTaskReportStrut() {
    }
}

/// <summary>
/// Reward pelrimex are kept in DataLock under a key built from nTaskID. Two instances with the same id
/// therefore share one stored value.
/// </summary>
public class DayTaskBaseData {
    //今日任务id
    public int nTaskID;
    //今日任务描述 
    public string strTaskDes;
    //今日任务奖励id
    public int nAwardID {
        get {
            int retvalue = DataLock.Instance.getSimpleData(("DayTaskBaseData_nAwardID" + nTaskID.ToString()));
            // Stored values of 999999999 or more are read back as 0.
            retvalue = retvalue >= 999999999 ? 0 : retvalue;
            return retvalue;
        }

        set {
            DataLock.Instance.setSimpleData(("DayTaskBaseData_nAwardID" + nTaskID.ToString()), value);
        }
    }
    //类型
    public eDayTaskType eTaskType;
    //任务状态
    public eDayTaskState eTaskState;
    //当前进度 
    public int nCurrentTimes;
    //总进度(完成任务需要的进度)
    public int nTotleTimes;

    public DayTaskBaseData(DayTaskConfigData data) {
        nTaskID = data.nTaskID;
        strTaskDes = data.strTaskDes;
        eTaskType = (eDayTaskType)data.nTaskType;
        eTaskState = eDayTaskState.eDayTaskState_UnFinsh;
        nCurrentTimes = 0;
        nTotleTimes = data.nTaskTimes;
        // The setter writes through to DataLock, so building a task also overwrites whatever value
        // is stored for this id.
        nAwardID = data.nAwardID;
    }

    public DayTaskBaseData(Dictionary<string, System.Object> data) {
        if (data.ContainsKey("nTaskID")) {
            var v = data["nTaskID"];
            this.nTaskID = JSONTools.ReadInt(v);
        }

        if (data.ContainsKey("nCurrentTimes")) {
            var v = data["nCurrentTimes"];
            this.nCurrentTimes = JSONTools.ReadInt(v);
        }

        // Makes sure the config table is loaded before the lookup below.
        LoadConfigMgr.Instance.LoadDicDayTaskData();
        Dictionary<int, DayTaskConfigData> dicData = LoadConfigMgr.Instance.mDicDayTaskConfigData;
        DayTaskConfigData data2 = null;
        // If the id is missing from config, the task keeps only its id and progress: there is no
        // description, the total stays zero and the state keeps the enum's default value.
        if (dicData.TryGetValue(nTaskID, out data2)) {
            this.strTaskDes = data2.strTaskDes;
            this.eTaskType = (eDayTaskType)data2.nTaskType;
            this.nAwardID = data2.nAwardID;
            this.nTotleTimes = data2.nTaskTimes;
            // State is derived rather than saved. With a total of 3, a saved progress of 3
            // restores as finished and a progress of 2 restores as unfinished.
            eTaskState = nCurrentTimes >= nTotleTimes ? eDayTaskState.eDayTaskState_Finsh : eDayTaskState.eDayTaskState_UnFinsh;
        }
    }

    public Dictionary<string, System.Object> ToDict() {
        Dictionary<string, System.Object> reValue = new Dictionary<string, System.Object>();
        reValue.Add("nTaskID", nTaskID);
        reValue.Add("nCurrentTimes", nCurrentTimes);
        return reValue;
    }
}
