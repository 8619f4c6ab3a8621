using System.Collections.Generic;

/// <summary>
/// One bag slot of PlayerStats.mItemDataArr. thisItemID names the slot and never changes; itemID 0
/// marks an empty slot. Only the item and its count are saved, the flags come back from the item
/// table.
/// </summary>
public class ItemBaseData
{
	public int thisItemID;
	public int itemID;
	public int itemNum;
	public int isCanSell;
	public int isCanUse;

	public ItemBaseData(int nThisItemID)
	{
		thisItemID = nThisItemID;
	}

	public ItemBaseData(Dictionary<string, object> data)
	{
		if (data.ContainsKey("thisItemID"))
		{
			thisItemID = JSONTools.ReadInt(data["thisItemID"]);
		}
		if (data.ContainsKey("itemID"))
		{
			itemID = JSONTools.ReadInt(data["itemID"]);
		}
		if (data.ContainsKey("itemNum"))
		{
			itemNum = JSONTools.ReadInt(data["itemNum"]);
		}
		SetItemID(itemID);
	}

	/// <summary>
	/// Puts an item in the slot (0 empties it) and takes its flags from the item table.
	/// </summary>
	public void SetItemID(int nItemID)
	{
		itemID = nItemID;
		isCanSell = 0;
		isCanUse = 0;
		ItemData data = null;
		if (nItemID != 0 && LoadConfigMgr.Instance.mDicItemData.TryGetValue(nItemID, out data))
		{
			isCanSell = data.nIsCanSell;
			isCanUse = data.nIsCanUse;
		}
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("thisItemID", thisItemID);
		dict.Add("itemID", itemID);
		dict.Add("itemNum", itemNum);
		return dict;
	}
}
