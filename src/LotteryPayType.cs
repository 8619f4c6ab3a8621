/// <summary>
/// None is 0, and the rest jump to 4 and run through 9, leaving 1 to 3 unnamed.
/// </summary>
public enum LotteryPayType
{
	LotteryPayType_None,
	LotteryPayType_Coin_Once = 4,
	LotteryPayType_Diamond_Once,
	LotteryPayType_Integral_Once,
	LotteryPayType_Coin_Twelve,
	LotteryPayType_Diamond_Twelve,
	LotteryPayType_Integral_Twelve
}
