/// <summary>
/// Sixteen stats run from MaxSpeed at 0 through BoostTime at 15, and Total at 16 equals that count.
/// Inserting a stat before Total raises Total by one.
/// </summary>
public enum StatType
{
	MaxSpeed,
	HeadStart,
	BoostDistance,
	MinSpeed,
	CoinMultiplier,
	ScoreMultplier,
	MagnetDuration,
	ResurrectionDiscount,
	HeadStartDiscount,
	MegaHeadStartDiscount,
	ShieldDuration,
	DoubleCoinStartDistance,
	TripleCoinStartDistance,
	CoinMeterFillCount,
	DistanceBetweenBonusItems,
	BoostTime,
	Total
}
