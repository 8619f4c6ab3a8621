/*
 * Prop upgrade config: a max level plus per-level cost and property gain, held in an int-keyed
 * dictionary.
 */
using System.Collections.Generic;

public class PropUpLeveData
{
	public int nLeve;
	public int nCostItemID;
	public int nCostItemNum;
	public int nUpProperty;
}

public class PropUpLeveConfig
{
	public int nPropItemID;
	public int nMaxLeve;
	public Dictionary<int , PropUpLeveData> dicPropLeveData;
}
