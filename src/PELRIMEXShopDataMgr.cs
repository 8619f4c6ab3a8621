/*
 * Builds shop entries from the item config and groups them by shop tab. It also maps a wanted
 * amount of diamonds, coins or energy to a purchase product and its confirm text. The singleton's
 * first access runs Init, which reads every config item flagged for the shop UI, so the config
 * must be loaded by then; UpdateShopItemData repeats this. An entry's numbers live in DataLock
 * under a key made of field name plus item ID. Prop levels therefore persist only there, and
 * SavePropData and LoadPropData move them to and from a string-keyed dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One shop entry. Most values are copied from ItemData at construction. The numeric ones are
/// stored in DataLock keyed by item ID, so two entries with the same ID share them.
/// </summary>
public class PELRIMEXShopBaseData
{
	public PELRIMEXShopBaseData(ItemData data, bool isProp)
	{
		// nItemID must be set first, because every DataLock-backed property below builds its key
		// from it.
		nItemID = data.nItemID;
		strItemName = data.strItemName;
		strItemExplane = data.strDes;
		nItemAddProperty = data.nPropFuctionValue;
		saleState = data.nSaleState;
		nItemIcon = data.nItemIcon;

		// A new entry starts at level 1 with max 0, and max is filled only for props found in the
		// upgrade config. Writing level 1 here also overwrites any level already stored for this
		// ID, so rebuilding entries resets levels until LoadPropData runs again.
		nPropLeve = 1;
		nPropMaxLeve = 0;

		nCostItemID = data.nPropCurrencyType;
		nCostItemNum = data.nPrice;
		sSDKShopItemID = data.sSDKShopItemID;

		if (isProp)
		{
			PropUpLeveConfig propConfig = null;
			if (LoadConfigMgr.Instance.mDicPropUpLeveData.TryGetValue(nItemID, out propConfig))
			{
				nPropMaxLeve = propConfig.nMaxLeve;
			}
			else
			{
				Debug.LogError("not find propItemID = " + nItemID);
			}
		}
	}
	
	public int nItemIcon 
	{ 
		get{
			// Stored values of 999999999 or more read back as 0. The other int properties below do
			// the same.
			int simpleData = DataLock.Instance.getSimpleData("PELRIMEXShopBaseData_nItemIcon" + nItemID);
			simpleData = simpleData >= 999999999 ? 0 : simpleData;
			return simpleData;
		} 
		set{ DataLock.Instance.setSimpleData("PELRIMEXShopBaseData_nItemIcon" + nItemID, value); }
	}
	public int nPropLeve 
	{ 
		get{
			int simpleData = DataLock.Instance.getSimpleData("PELRIMEXShopBaseData_nPropLeve" + nItemID);
			simpleData = simpleData >= 999999999 ? 0 : simpleData;
			return simpleData;
		} 
		set{ DataLock.Instance.setSimpleData("PELRIMEXShopBaseData_nPropLeve" + nItemID, value); }
	}
	public int nPropMaxLeve 
	{ 
		get{
			int simpleData = DataLock.Instance.getSimpleData("PELRIMEXShopBaseData_nPropMaxLeve" + nItemID);
			simpleData = simpleData >= 999999999 ? 0 : simpleData;
			return simpleData;
		} 
		set{ DataLock.Instance.setSimpleData("PELRIMEXShopBaseData_nPropMaxLeve" + nItemID, value); }
	}
	public int nItemAddProperty 
	{ 
		get{
			int simpleData = DataLock.Instance.getSimpleData("PELRIMEXShopBaseData_nItemAddProperty" + nItemID);
			simpleData = simpleData >= 999999999 ? 0 : simpleData;
			return simpleData;
		} 
		set{ DataLock.Instance.setSimpleData("PELRIMEXShopBaseData_nItemAddProperty" + nItemID, value); }
	}
	public int nCostItemID 
	{ 
		get{
			int simpleData = DataLock.Instance.getSimpleData("PELRIMEXShopBaseData_nCostItemID" + nItemID);
			simpleData = simpleData >= 999999999 ? 0 : simpleData;
			return simpleData;
		} 
		set{ DataLock.Instance.setSimpleData("PELRIMEXShopBaseData_nCostItemID" + nItemID, value); }
	}
	/// <summary>
	/// Unlike the int properties, the float cost is returned as stored, with no cap on reading.
	/// </summary>
	public float nCostItemNum 
	{ 
		get{
			float simpleData = DataLock.Instance.getSimpleFloatData("PELRIMEXShopBaseData_nCostItemNum" + nItemID);
			return simpleData;
		} 
		set{ DataLock.Instance.setSimpleFloatData("PELRIMEXShopBaseData_nCostItemNum" + nItemID, value); }
	}
	
	public int nItemID;
	public string strItemName;
	public string strItemExplane;
	public int saleState;
	public string sSDKShopItemID;
}

public class PELRIMEXShopDataMgr
{
	/// <summary>
	/// Entries per shop tab, filled by AddShopData. A tab with no flagged items has no key at all.
	/// </summary>
	private Dictionary<ePELRIMEXShopDataState, List<PELRIMEXShopBaseData>> mDicShopItemData = new Dictionary<ePELRIMEXShopDataState, List<PELRIMEXShopBaseData>>();
	/// <summary>
	/// Reused output of SavePropData. The caller gets this same dictionary, which the next call
	/// clears.
	/// </summary>
	private Dictionary<string, object> mPropDataToDic = new Dictionary<string, object>();

	private static PELRIMEXShopDataMgr instance = null;
	private PELRIMEXShopDataMgr ()
	{
		Init();
	}
	public static PELRIMEXShopDataMgr Instance {
		get {
			if(instance == null)
			{
				instance = new PELRIMEXShopDataMgr();
			}
			return instance;
		}
	}
	/// <summary>
	/// Returns item ID string to current prop level, for the Prop tab only. The result is empty if
	/// that tab has no entries.
	/// </summary>
	public Dictionary<string, object> SavePropData()
	{
		mPropDataToDic.Clear();
		List<PELRIMEXShopBaseData> listData = null;
		if (mDicShopItemData.TryGetValue(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Prop, out listData))
		{
			for (int i = 0; i < listData.Count; i++)
			{
				mPropDataToDic.Add(listData[i].nItemID.ToString(), listData[i].nPropLeve);
			}
		}
		return mPropDataToDic;
	}
	/// <summary>
	/// Only entries whose ID is a key in dicPropData change; the others keep their stored level.
	/// </summary>
	public void LoadPropData(Dictionary<string, object> dicPropData)
	{
		List<PELRIMEXShopBaseData> listData = null;
		if (mDicShopItemData.TryGetValue(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Prop, out listData))
		{
			for (int i = 0; i < listData.Count; i++)
			{
				string key = listData[i].nItemID.ToString();
				if (dicPropData.ContainsKey(key))
				{
					listData[i].nPropLeve = JSONTools.ReadInt(dicPropData[key]);
				}
			}
		}
	}
	
	private void AddShopData(ItemData data)
	{
		// The item's nShopState picks the tab, and only the Prop tab loads upgrade limits.
		ePELRIMEXShopDataState tempState = (ePELRIMEXShopDataState)data.nShopState;
		if (!mDicShopItemData.ContainsKey(tempState))
		{
			List<PELRIMEXShopBaseData> tempListData = new List<PELRIMEXShopBaseData>();
			mDicShopItemData.Add(tempState, tempListData);
		}
		bool isProp = tempState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Prop ? true:false;
		PELRIMEXShopBaseData tempData = new PELRIMEXShopBaseData(data, isProp);
		
		mDicShopItemData[tempState].Add(tempData);
	}
	
	private void Init()
	{
		Dictionary<int, ItemData> dicItemData = LoadConfigMgr.Instance.mDicItemData;
		foreach(var item in dicItemData.Values)
		{
			if (item.bIsShowPropUI != 0)
			{
				AddShopData(item);
			}
		}
	}
	
	public void UpdateShopItemData()
	{
		if (mDicShopItemData != null)
		{
			mDicShopItemData.Clear();
			Init();
		}
	}
	
	public List<PELRIMEXShopBaseData> GetShopBaseData(ePELRIMEXShopDataState state)
	{
		if(!mDicShopItemData.ContainsKey(state))
		{
			Debug.LogError("not find state = " + state);
		}
		return mDicShopItemData[state];
	}
	
	/// <summary>
	/// Picks a product ID by amount band. For diamonds, 100 falls in 71–170 and gives "11". Any
	/// amount outside the first two bands, including 0 or negatives, falls to the top tier. Other
	/// item types return an empty string.
	/// </summary>
	public string GetShopItemIDByCount(eItemType itemType, int count)
	{
		string shopItemID = string.Empty;
		if (itemType == eItemType.ItemType_Diamond)
		{
			if(count > 0 && count <= 70)
			{
				shopItemID = "10";
			}
			else if(count > 70 && count <= 170)
			{
				shopItemID = "11";
			}
			else
			{
				shopItemID = "12";
			}
		}
		else if (itemType == eItemType.ItemType_Coin)
		{
			if(count > 0 && count <= 7000)
			{
				shopItemID = "5";
			}
			else if(count > 7000 && count <= 17000)
			{
				shopItemID = "6";
			}
			else
			{
				shopItemID = "7";
			}
		}
		else if (itemType == eItemType.ItemType_Energy)
		{
			if(count > 0 && count <= 4)
			{
				shopItemID = "2";
			}
			else if(count > 4 && count <= 10)
			{
				shopItemID = "3";
			}
			else
			{
				shopItemID = "4";
			}
		}
		return shopItemID;
	}
	
	public string GetShopTipsByCount(eItemType itemType, int count)
	{
		// In the nvShenBan build the tip comes from a numeric item-ID table instead of the SDK
		// product keys.
		if(GlobalConfig.xiaoBaoType == GlobalConfig.XiaoBaoType.nvShenBan)
		{
			return NvShenBanHandle(itemType, count);
		}
		
		string shopItemID = GetShopItemIDByCount(itemType, count);
		return GetShopTipsByCount(shopItemID);
	}
	
	/// <summary>
	/// Looks up the item by SDK product ID and builds a prompt asking whether to spend its price in
	/// yuan on it. An unknown ID gives an empty string.
	/// </summary>
	public string GetShopTipsByCount(string shopItemId)
	{
		string tipsStr = string.Empty;
		ItemData configItem = null;
		if(LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(shopItemId, out configItem))
		{
			return "是否花费" + configItem.nPrice + "元购买" + configItem.strItemName;
		}
		else
		{
			return string.Empty;
		}
	}
	
	private string NvShenBanHandle(eItemType itemType, int count)
	{
		if (GlobalConfig.xiaoBaoType == GlobalConfig.XiaoBaoType.nvShenBan)
		{
			// Same amount bands as GetShopItemIDByCount, mapped to config item IDs. An item type
			// outside the three leaves 0.
			int shopItemID = 0;
			if (itemType == eItemType.ItemType_Diamond)
			{
				if(count > 0 && count <= 70)
				{
					shopItemID = 1014;
				}
				else if(count > 70 && count <= 170)
				{
					shopItemID = 1016;
				}
				else
				{
					shopItemID = 1018;
				}
			}
			else if (itemType == eItemType.ItemType_Coin)
			{
				if(count > 0 && count <= 7000)
				{
					shopItemID = 1009;
				}
				else if(count > 7000 && count <= 17000)
				{
					shopItemID = 1011;
				}
				else
				{
					shopItemID = 1013;
				}
			}
			else if (itemType == eItemType.ItemType_Energy)
			{
				if(count > 0 && count <= 4)
				{
					shopItemID = 1005;
				}
				else if(count > 4 && count <= 10)
				{
					shopItemID = 1006;
				}
				else
				{
					shopItemID = 1008;
				}
			}
			
			ItemData itemConfig = null;
			Dictionary<int, ItemData> dicShopItemData = LoadConfigMgr.Instance.mDicItemData;
			// Returns empty when the item config is missing or empty.
			if(dicShopItemData != null && dicShopItemData.Count > 0)
			{
				itemConfig = dicShopItemData[shopItemID];
				return "是否花费" + itemConfig.nPrice + "元购买" + itemConfig.strItemName;
			}
		}
		
		return string.Empty;
	}
}
