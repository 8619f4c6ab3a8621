/// <summary>
/// Alert kinds numbered from 0, where None is 0 and NewGameCenterChallenge is 4.
/// </summary>
public enum AlertMessageType
{
	None,
	TRCrossPromo,
	GiveCurrency,
	NewChallenge,
	NewGameCenterChallenge
}
