/// <summary>
/// Eight states, from Idle at 0 through TearWinDead at 7.
/// </summary>
public enum TearYouNPCState
{
	Idle,
	Chase,
	SameSpeedFollow,
	Qte,
	TearFailed,
	TearDown,
	TearWin,
	TearWinDead
}
