/// <summary>
/// The GameType column of TipsConfigData: which mode's loading tips a row belongs to.
/// </summary>
public enum eStartTipsGameType
{
	NormalMode = 1,
	EndlessMode = 2,
	BossMode = 3,
}
