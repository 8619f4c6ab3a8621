/// <summary>
/// The two level task types that ChooseLevelUI words differently; the numbers are those of
/// GameLevelTaskType, the taskType column of LevelTaskConfigData.
/// </summary>
public enum eLevelTaskConditionType
{
	eLevelTaskConditionType_Words = (int)GameLevelTaskType.CollectChar,
	eLevelTaskConditionType_Time = (int)GameLevelTaskType.TimeDuration,
}
