/// <summary>
/// Payment kinds from 0: COIN, then DIAMOND 1, RMB 2 and SCORE 3.
/// </summary>
public enum COST_BY_TYPE
{
	COIN,
	DIAMOND,
	RMB,
	SCORE
}
