/*
 * Character upgrade step from nLeve to nTargetLeve. It holds property gains by int key, item cost
 * arrays, and coin, score, HP and sprint bonuses.
 */
using System.Collections.Generic;
public class UpLeveCharacterPropertyData
{
	public int nLeve;
	public int nTargetLeve;
	public int nPromoteNum;
	public Dictionary<int,int> nUpPorpertyData;
	public int nCostTotleItemNum;
	public int[] nItemTypes;
	public int[] nItemPelriMex;
	public int[] nCostItemNums;
	public int nCoinAdd;
	public int nScoreAdd;
	public int nHpAdd;
	public int nSprintAdd;
}
