/// <summary>
/// None is 0, then Integral 1, Diamond 2, Coin 3 and Entity 4.
/// </summary>
public enum LotteryType
{
	LotteryType_None,
	LotteryType_Integral,
	LotteryType_Diamond,
	LotteryType_Coin,
	LotteryType_Entity
}
