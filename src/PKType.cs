/// <summary>
/// PKType_None is 0, and four kinds follow at 1 through 4.
/// </summary>
public enum PKType
{
    PKType_None,
    PKType_Coin_600,
    PKType_Coin_2000,
    PKType_Diamond_10,
    PKType_Diamond_30
}
