/// <summary>
/// Level task types as GameLevelMgr and LevelStartTipUI name them. The numbers are those of
/// GameLevelTaskType, the taskType column of LevelTaskConfigData; eLetter and eTimeLimit are
/// second names of the letter and time-limit tasks.
/// </summary>
public enum LevelTaskType
{
	LevelTaskType_CoinCount = (int)GameLevelTaskType.EatCoin,
	LevelTaskType_Alphabet = (int)GameLevelTaskType.CollectChar,
	LevelTaskType_TearDownTong = (int)GameLevelTaskType.CrashCask,
	LevelTaskType_Score = (int)GameLevelTaskType.GainScore,
	LevelTaskType_TearDownOwner = (int)GameLevelTaskType.FatGranny,
	LevelTaskType_OperatorTong = (int)GameLevelTaskType.PommelHorse,
	LevelTaskType_SpecialTrack = (int)GameLevelTaskType.FrictionRoad,
	LevelTaskType_LimitedTime = (int)GameLevelTaskType.TimeDuration,
	LevelTaskType_HitName = (int)GameLevelTaskType.TearDownCount,
	LevelTaskType_GetBox = (int)GameLevelTaskType.CatchMysteryBoxCount,
	LevelTaskType_Crash = (int)GameLevelTaskType.CrashNumber,
	LevelTaskType_Quiz = (int)GameLevelTaskType.RightAnswerCount,
	LevelTaskType_HitCombo = (int)GameLevelTaskType.MaxComboCount,
	LevelTaskType_HitOpponent = (int)GameLevelTaskType.MaxEludeNPCCount,
	LevelTaskType_JumpFromBull = (int)GameLevelTaskType.JumpFromBullCount,

	eLetter = LevelTaskType_Alphabet,
	eTimeLimit = LevelTaskType_LimitedTime,
}
