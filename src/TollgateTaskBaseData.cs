/*
 * Persisted state of one level task. ToDict saves only the id and the claim state, while the level
 * id, description and award id are restored from the task config on load. The level and award ids
 * are held in DataLock under keys built from the task id, not in fields.
 */
using System.Collections.Generic;

public class TollgateTaskBaseData
{
	public int nTollgateTaskID; // 关卡任务ID
	public string strTollgateTaskDes;//任务描述
	public eTollgateTaskState eTaskState;	//任务状态

	public TollgateTaskBaseData(TollgateTaskConfigData data)
	{
		// The id is set first because nLevelID and nAwardID build their DataLock keys from it.
		nTollgateTaskID = data.nTollgateTaskID;
		nLevelID = data.nLevelID;
		strTollgateTaskDes = data.strTollgateTaskDes;
		nAwardID = data.nAwardID;
		eTaskState = eTollgateTaskState.eTollgateTaskState_NotClaimed; 
	}

	public TollgateTaskBaseData (Dictionary<string,object> data)
	{
		if( data.ContainsKey("nTollgateTaskID"))
		{
			object obj = data["nTollgateTaskID"];
			nTollgateTaskID = JSONTools.ReadInt(obj);

		}
		if (data.ContainsKey("eTaskState")) 
		{
			object obj = data ["eTaskState"];
			// A missing state key leaves eTaskState at the enum's zero value.
			eTaskState = (eTollgateTaskState)JSONTools.ReadInt (obj);
		}

		// 重读配置文件

		//关卡任务配置
		LoadConfigMgr.Instance.LoadTgTaskConfigData ();
		// The task config is reloaded on every construction, before the lookup.
		Dictionary<int, TollgateTaskConfigData> tDictionary = LoadConfigMgr.Instance.mDicTgTaskConfigData;
		TollgateTaskConfigData tData;
		// Unknown task PelriMex keep level and award at whatever DataLock returns for their keys.
		if( tDictionary.TryGetValue( nTollgateTaskID,out tData ) )
		{
			nLevelID = tData.nLevelID;
			strTollgateTaskDes = tData.strTollgateTaskDes;
			nAwardID = tData.nAwardID;
		}
	}
		

	public int nLevelID
	{
		get
		{
			int val = DataLock.Instance.getSimpleData( "TollgateTaskBaseData_nLevelID" + nTollgateTaskID.ToString() ); 
			// Stored values of 999999999 or more read back as 0.
			val = ( val >= 999999999 ) ? 0 : val;
			return val;
		}
		set
		{
			DataLock.Instance.setSimpleData( "TollgateTaskBaseData_nLevelID" + nTollgateTaskID.ToString(), value );
		}
	}
		

	public int nAwardID
	{
		get
		{
			int val = DataLock.Instance.getSimpleData( "TollgateTaskBaseData_nAwardID" + nTollgateTaskID.ToString() ); 
			val = ( val >= 999999999 ) ? 0 : val;
			return val;
		}
		set
		{
			DataLock.Instance.setSimpleData( "TollgateTaskBaseData_nAwardID" + nTollgateTaskID.ToString(), value );
		}
	}

	public Dictionary<string,object> ToDict()
	{
		Dictionary<string,object> dict = new Dictionary<string, object>();
		dict.Add("nTollgateTaskID",nTollgateTaskID);
		dict.Add("eTaskState",(int)eTaskState);
		return dict;
	}

}
