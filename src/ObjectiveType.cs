/// <summary>
/// Ten objective kinds, from CollectCoins at 0 through UnlockCharacters at 9.
/// </summary>
public enum ObjectiveType
{
	CollectCoins,
	Distance,
	Score,
	CollectPowerups,
	CollectSpecialCurrency,
	HeadStarts,
	Resurrects,
	UnlockPowerups,
	UnlockArtifacts,
	UnlockCharacters
}
