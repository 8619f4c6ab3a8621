/*
 * One level task row. Its task ID, task type and condition type are stored through DataLock under
 * keys made from a prefix, levelId and configTaskID. The description, completion condition and
 * last line are ordinary fields.
 */
using UnityEngine;

public class LevelTaskConfigData
{
	/// <summary>
	/// Together with configTaskID, this feeds every DataLock key below. Changing either points the
	/// properties at different stored values.
	/// </summary>
	public int levelId;
	public int configTaskID;
	/// <summary>
	/// Keys join the prefix, levelId and configTaskID with no separator, so level 3, task 12 gives
	/// "LevelTaskConfigData_taskId312". Set both pelrimex first. Values of 999999999 or more read back
	/// as 0.
	/// </summary>
	public int taskId
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData ("LevelTaskConfigData_taskId" + levelId.ToString () + configTaskID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData ("LevelTaskConfigData_taskId" + levelId.ToString () + configTaskID.ToString (), value);
		}
	}
	public int taskType
	{
		get
		{
			// Builds its key the same way as taskId, with its own prefix, and applies the same
			// 999999999-to-0 read rule; conditionType does likewise.
			int playerData = DataLock.Instance.getSimpleData("LevelTaskConfigData_taskType" + levelId.ToString()+ configTaskID.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("LevelTaskConfigData_taskType" + levelId.ToString()+ configTaskID.ToString(), value);
		}
	}
	public int conditionType
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("LevelTaskConfigData_conditionType" + levelId.ToString()+ configTaskID.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("LevelTaskConfigData_conditionType" + levelId.ToString()+ configTaskID.ToString(), value);
		}
	}
	public string taskDesc;
	public string completeCondition;
	public string lastWord; 
}
