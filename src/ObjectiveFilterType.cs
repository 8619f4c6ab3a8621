/// <summary>
/// None is 0, then three filters from WithoutCoins 1 to WithoutStumble 3.
/// </summary>
public enum ObjectiveFilterType
{
	None,
	WithoutCoins,
	WithoutPowerups,
	WithoutStumble
}
