/// <summary>
/// Prize table rows. PrizeDataMgrMgr treats each item's nProbabilityMin to nProbabilityMax as an
/// inclusive range of a 1 to 10000 roll.
/// </summary>
public class PrizeItem
{
	public int nGoodsType;
	public int nGoodsID;
	public int nGoodsNum;
	public int nProbabilityMin;
	public int nProbabilityMax;
}

public class PrizeConfigData
{
	public int nPrizeID;
	public PrizeItem[] nPrizeItem;
}
