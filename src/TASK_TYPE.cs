/// <summary>
/// Level task types as TargetProgressUI names them; the numbers are those of GameLevelTaskType,
/// the taskType column of LevelTaskConfigData.
/// </summary>
public enum TASK_TYPE
{
	/// <summary>
	/// Each member is set by a cast, so casting it back to GameLevelTaskType gives the same task
	/// again. A GameLevelTaskType value not listed here still casts to a TASK_TYPE, only an unnamed
	/// one.
	/// </summary>
	TASK_COINCOUNT = (int)GameLevelTaskType.EatCoin,
	TASK_LETTER = (int)GameLevelTaskType.CollectChar,
	TASK_TONG = (int)GameLevelTaskType.CrashCask,
	TASK_SCORE = (int)GameLevelTaskType.GainScore,
	TASK_BEARFATWOMAN = (int)GameLevelTaskType.FatGranny,
	TASK_JUMPORSLIDE = (int)GameLevelTaskType.PommelHorse,
	TASK_COLLISION = (int)GameLevelTaskType.Hurdles,
	TASK_RUNDISTANCE = (int)GameLevelTaskType.FrictionRoad,
	TASK_TIMELIMITEDTIME = (int)GameLevelTaskType.TimeDuration,
	TASK_TEARDOWNENEMY = (int)GameLevelTaskType.TearDownCount,
	TASK_CATCHMOVEBOX = (int)GameLevelTaskType.CatchMysteryBoxCount,
	TASK_CRASHENEMY = (int)GameLevelTaskType.CrashNumber,
	TASK_ANSWER_QUESTION_RIGHTCOUNT = (int)GameLevelTaskType.RightAnswerCount,
	TASK_COMBOCOUNT = (int)GameLevelTaskType.MaxComboCount,
	/// <summary>
	/// Its number is that of MaxEludeNPCCount, not of TearDownCount, which TASK_TEARDOWNENEMY
	/// carries.
	/// </summary>
	TASK_TEARDOWNENEMYCOUNT = (int)GameLevelTaskType.MaxEludeNPCCount,
	TASK_JUMPTHROUGHBULL = (int)GameLevelTaskType.JumpFromBullCount,
}
