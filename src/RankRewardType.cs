/// <summary>
/// Three reward kinds from 0: Coins, then Gems 1 and Power 2.
/// </summary>
public enum RankRewardType
{
	Coins,
	Gems,
	Power
}
