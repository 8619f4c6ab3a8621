/// <summary>
/// Item definition implementing IBaseDataObject. It holds names, icons, usability, type, pricing,
/// shop state, function values and an SDK shop item ID as auto-properties with no logic.
/// </summary>
public class ItemData : IBaseDataObject
{
	public ItemData ()
	{
	}

	//  公用属性
	public int nItemID { get; set; }

	public string strItemName { get; set; }

	public string strDes { get; set; }

	public string strGuideTip { get; set; }

	public int nItemIcon { get; set; }

	/// <summary>
	/// Holds a string, while nItemIcon is an int; nPrice is likewise a float.
	/// </summary>
	public string nMinItemIcon { get; set; }

	public int nIsCanUse { get; set; }

	public int nIsCanSell { get; set; }

	public int nItemType { get; set; }

	public int nDropType { get; set; }

	public float nPrice { get; set; }

	public int nPropCurrencyType { get; set; }

	public int nShopState { get; set; }

	public int nSaleState { get; set; }

	public int bIsShowPropUI { get; set; }

	public int nPropFuctionType { get; set; }

	public int nPropFuctionValue { get; set; }

	public int nFirstBuyFucntionValue { get; set; }

	public string strFirstBuyDes { get; set; }

	public string sSDKShopItemID { get; set; }
}
