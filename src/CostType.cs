/// <summary>
/// Coin 0, Special 1, RealMoney 2, and Total at 3 counts the members before it.
/// </summary>
public enum CostType
{
	Coin,
	Special,
	RealMoney,
	Total
}
