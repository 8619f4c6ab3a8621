/// <summary>
/// Why money was spent on a PK room; its number is the reason text PVPLogic passes to
/// PlayerStats.AddGameMoney (coin rooms and diamond rooms).
/// </summary>
public enum PV_ConsumeType
{
    PVConsumeType_Pk,
    PVConsumeType_PkSpecial,
}
