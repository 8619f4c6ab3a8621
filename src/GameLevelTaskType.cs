/// <summary>
/// Task kinds are numbered from 1, EatCoin 1 through JumpFromBullCount 16, so 0 matches no member.
/// </summary>
public enum GameLevelTaskType
{
	EatCoin = 1,
	CollectChar,
	CrashCask,
	GainScore,
	FatGranny,
	PommelHorse,
	Hurdles,
	FrictionRoad,
	TimeDuration,
	TearDownCount,
	CatchMysteryBoxCount,
	CrashNumber,
	RightAnswerCount,
	MaxComboCount,
	MaxEludeNPCCount,
	JumpFromBullCount
}
