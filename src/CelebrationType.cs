/// <summary>
/// Diamond 0, Coin 1, Heart 2, and MaxIndex 3 equals the number of members before it.
/// </summary>
public enum CelebrationType
{
	Diamond,
	Coin,
	Heart,
	MaxIndex
}
