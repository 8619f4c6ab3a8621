/// <summary>
/// Internal two-value enum in which Coin is 0 and Diamond is 1.
/// </summary>
internal enum CostItemType
{
	Coin,
	Diamond
}
