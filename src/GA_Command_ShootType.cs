/// <summary>
/// What a character upgrade was paid with, sent as the reason of the payment.
/// </summary>
public enum GA_Command_ShootType
{
    EItemType_Gold,
    EItemType_Diamond,
}
