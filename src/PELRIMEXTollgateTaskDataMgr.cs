/*
 * Keeps the player's list of level tasks, one per level task config entry, with each task's reward
 * state. Init builds a fresh list from config. FillData restores a saved list and appends tasks
 * for config entries not yet saved, and ToDict writes the list back for saving. The counters and
 * sort read each task's state, and UpdateTollgateTaskData changes it when a level is played.
 */
using System.Collections.Generic;

public class PELRIMEXTollgateTaskDataMgr
{
	#region 单例模式
	/// <summary>
	/// Created on first access, with no config loaded until Init or FillData is called.
	/// </summary>
	private static PELRIMEXTollgateTaskDataMgr instance;
	public static PELRIMEXTollgateTaskDataMgr Instance
	{
		get 
		{
			if (instance == null) {
				instance = new PELRIMEXTollgateTaskDataMgr();
			}
			return instance;
		}
	}
	#endregion

	//任务
	private List<TollgateTaskBaseData> mTollgateTaskDatas = new List<TollgateTaskBaseData>();
	public List<TollgateTaskBaseData> TollgateTaskDatas
	{
		get { return mTollgateTaskDatas; }
	}

	//先根据关卡配置数据生成任务基础数据
	public void Init()
	{
		mTollgateTaskDatas.Clear();

		Dictionary<int, TollgateTaskConfigData> tmpConfigDatas = LoadConfigMgr.Instance.mDicTgTaskConfigData;
		// Every config entry becomes one task in dictionary key order; the order on screen comes
		// from SortTaskData.
		foreach(int key in tmpConfigDatas.Keys)
		{
			TollgateTaskBaseData tmpTollgateTaskBaseData = new TollgateTaskBaseData(tmpConfigDatas[key]);
			mTollgateTaskDatas.Add(tmpTollgateTaskBaseData);
		}
	}

	//保存时使用
	public List<object> ToDict()
	{
		List<object> tmpReturnItems = new List<object>();
		for(int i=0;i<mTollgateTaskDatas.Count;++i)
		{
			tmpReturnItems.Add(mTollgateTaskDatas[i].ToDict());
		}
		return tmpReturnItems;
	}
	
	//从硬盘读取时使用
	public void FillData(System.Collections.IList tempList)
	{
		mTollgateTaskDatas.Clear();
		
		Dictionary<string, object> tmpTollgateTaskDataDic = null ;
		for(int i=0;i<tempList.Count;++i)
		{
			tmpTollgateTaskDataDic = tempList[i] as Dictionary<string, object> ;
			// Each saved entry is rebuilt as is. Saved tasks whose config entry no longer exists
			// are kept.
			mTollgateTaskDatas.Add( new TollgateTaskBaseData(tmpTollgateTaskDataDic) );
		}
		
		//根据配置数据新增的条目
		Dictionary<int, TollgateTaskConfigData> tmpConfigDatas = LoadConfigMgr.Instance.mDicTgTaskConfigData;
		TollgateTaskBaseData tmpTollgateTaskBaseData = null;
		foreach(int key in tmpConfigDatas.Keys)
		{
			// A config key counts as present when a saved task has it as nLevelID, so only new
			// config entries are appended.
			tmpTollgateTaskBaseData = mTollgateTaskDatas.Find((TollgateTaskBaseData tdata) => { return tdata.nLevelID == key; });
			if(tmpTollgateTaskBaseData == null)
			{
				TollgateTaskBaseData item = new TollgateTaskBaseData(tmpConfigDatas[key]);
				mTollgateTaskDatas.Add(item);
			}
		}
	}

	public void ResetData()
	{
		mTollgateTaskDatas.Clear();
	}

	//获得已完成的任务数(领取了奖励就算完成)
	public int GetFinishedTaskNum()
	{
		int finishedNum = 0;
		foreach(TollgateTaskBaseData data in mTollgateTaskDatas)
		{
			// Any state other than NotClaimed counts here, so finished plus unfinished always
			// equals the list size.
			if(data.eTaskState != eTollgateTaskState.eTollgateTaskState_NotClaimed)
				finishedNum++;
		}
		return finishedNum;
	}

	//获得未完成的任务数(未领取奖励就算未完成)
	public int GetUnFinishedTaskNum()
	{
		int unFinishedNum = 0;
		foreach(TollgateTaskBaseData data in mTollgateTaskDatas)
		{
			if(data.eTaskState == eTollgateTaskState.eTollgateTaskState_NotClaimed)
				unFinishedNum++;
		}
		return unFinishedNum;
	}

	//获得已领取任务奖励的数量
	public int GetReceiveTaskNum()
	{
		int receiveNum = 0;
		foreach(TollgateTaskBaseData data in mTollgateTaskDatas)
		{
			if(data.eTaskState == eTollgateTaskState.eTollgateTaskState_Claimed)
				receiveNum++;
		}
		return receiveNum;
	}

	//通关一个关卡，任务状态发生改变
	public void UpdateTollgateTaskData()
	{
		// Finds the task for the level in GameLevelMgr.LevelToPlay and marks its reward as
		// claimable. A task whose reward was already collected keeps that state, so replaying a
		// level does not offer it again.
		TollgateTaskBaseData taskData = mTollgateTaskDatas.Find((TollgateTaskBaseData data) => { return data.nLevelID==GameLevelMgr.SharedInstance.LevelToPlay; });
		if(taskData!=null)
		{
			if(taskData.eTaskState != eTollgateTaskState.eTollgateTaskState_FinishClaimed)
				taskData.eTaskState = eTollgateTaskState.eTollgateTaskState_Claimed;
		}
	}

	//排序：可领取，不可领取，完成
	public void SortTaskData()
	{
		mTollgateTaskDatas.Sort(CompareTaskData);
	}

	//状态相同，以TollgateTaskID排序
	private int CompareTaskData(TollgateTaskBaseData src, TollgateTaskBaseData dest)
	{
		// Higher state values sort first, because dest is compared to src. Equal states fall back
		// to ascending task id.
		int compare = dest.eTaskState.CompareTo(src.eTaskState);
		if(compare == 0)
		{
			return src.nTollgateTaskID.CompareTo(dest.nTollgateTaskID);
		}
		return compare;
	}
}
