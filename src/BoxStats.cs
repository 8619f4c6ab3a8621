/// <summary>
/// Internal enum, visible only within its assembly, with nine states from eDoFreak 0 through
/// eShowUp 8.
/// </summary>
internal enum BoxStats
{
	eDoFreak,
	eCompleteFreak,
	eSpeedUp,
	eSlowDown,
	eNormal,
	eDisappear,
	eInvincibilityOut,
	eCatChing,
	eShowUp
}
