/// <summary>
/// Reason codes for currency that is stored to the player (bought or mailed), sent as the reason
/// of CommonAddAwardItem. The values are the ones the shop sends for a coin (0) and a diamond (18)
/// purchase.
/// </summary>
public class PlayerStorageMgr
{
	public enum PlayerStorageItemType
	{
		ePST_BuyGold = 0,
		ePST_BuyDiamond = 18,
	}
}
