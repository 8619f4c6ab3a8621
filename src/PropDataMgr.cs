/*
 * Builds a list of prop records from the loaded item table on first access of the lazily created
 * singleton, keeping only items of type 4. The save methods flatten each prop's level or tip flag
 * into dictionaries keyed by the prop ID as a string. The matching load methods write such
 * dictionaries back into the list. After a level changes, UpdatePropData recomputes the prop's
 * function value and next-level upgrade cost from the upgrade table.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropDataMgr {


	static PropDataMgr instance;

	private PropDataMgr()
	{
        InitDate();
	}

	public static PropDataMgr Instance
	{
		get{
			// The first access runs the constructor, which loads the item data and fills the prop
			// list.
			if( instance == null )
			{
				instance = new PropDataMgr();
			}
			return instance;
		}
	}

    public List<PropBaseData> mListPropBaseData = new List<PropBaseData>();

    private void InitDate()
    {
        // Clearing first means a repeated call rebuilds the list rather than appending to it.
        mListPropBaseData.Clear();
        // The item table must be loaded before mDicItemData is read below.
        LoadConfigMgr.Instance.LoadItemData();
        ItemData itemdata = null;
        Dictionary<int,ItemData> dicItem = LoadConfigMgr.Instance.mDicItemData;
        foreach (int nItemID in dicItem.Keys)
        {
            itemdata = dicItem[nItemID];
            if (itemdata.nItemType == 4)
            {
                PropBaseData propData = new PropBaseData(dicItem[nItemID]);

                mListPropBaseData.Add(propData);
            }
        }
    }

    public PropBaseData GetPropBaseData(int propID)
    {
        // Linear search by nPropID; the first match wins, and a missing ID yields null after the
        // log line.
        PropBaseData propBaseData = mListPropBaseData.Find((PropBaseData data) => { return data.nPropID == propID; });
        if (propBaseData == null)
        {
            Debug.Log("not find propID = " + propID);
        }

        return propBaseData;
    }

    private Dictionary<string, object> mPropDataToDic = new Dictionary<string, object>();

    private Dictionary<string, object> mPropGuideDataToDic = new Dictionary<string, object>();

    public Dictionary<string, object> SavePropData()
    {
        // The same dictionary instance is reused and returned, so a result kept from an earlier
        // call is emptied and refilled by the next call; Add throws if two props share an nPropID.
        mPropDataToDic.Clear();

        for (int i = 0; i < mListPropBaseData.Count; i++)
        {
            mPropDataToDic.Add(mListPropBaseData[i].nPropID.ToString(), mListPropBaseData[i].nPropLeve);
        }

        return mPropDataToDic;
    }

    public Dictionary<string, object> SaveTipPropData()
    {
        mPropGuideDataToDic.Clear();

        for(int i = 0; i < mListPropBaseData.Count; i++)
        {
            mPropGuideDataToDic.Add(mListPropBaseData[i].nPropID.ToString(), mListPropBaseData[i].bIsTip);
        }

        return mPropGuideDataToDic;
    }

    /// <summary>
    /// PelriMex missing from the saved data keep their current level. Each loaded level is followed by
    /// UpdatePropData so the derived values match it.
    /// </summary>
    public void LoadPropData(Dictionary<string, object> dicPropData)
    {
        for (int i = 0; i < mListPropBaseData.Count; i++)
        {
            string key = mListPropBaseData[i].nPropID.ToString();

            if (dicPropData.ContainsKey(key))
            {
                // The level is written before UpdatePropData so the derived values are computed
                // from the loaded level.
                mListPropBaseData[i].nPropLeve = JSONTools.ReadInt(dicPropData[key]);

                UpdatePropData(mListPropBaseData[i].nPropID);
            }
        }
    }

    public void LoadTipPropData(Dictionary<string, object> dicPropData)
    {
        for (int i = 0; i < mListPropBaseData.Count; i++)
        {
            string key = mListPropBaseData[i].nPropID.ToString();

            if (dicPropData.ContainsKey(key))
            {
                // The direct cast expects a boxed bool; props absent from the dictionary keep
                // their current tip flag.
                mListPropBaseData[i].bIsTip = (bool)dicPropData[key];
            }
        }
    }

    public void UpdatePropData(int propId)
    {
        PropBaseData propData = GetPropBaseData(propId);
        if (propData == null)
        {
            Debug.Log("not find propID = " + propId);
        }

        PropUpLeveConfig config = null;
        if (LoadConfigMgr.Instance.mDicPropUpLeveData.TryGetValue(propId, out config))
        {
            PropUpLeveData upLeveData = null;
            // The function value is the initial value plus the current level's nUpProperty, so an
            // initial value of 10 at a level whose entry has nUpProperty 5 gives 15; with no
            // config or no entry for this level the value is left as it was.
            if (config.dicPropLeveData.TryGetValue(propData.nPropLeve, out upLeveData))
            {
                propData.nPropFunctionValue = propData.nIntialFunctionValue + upLeveData.nUpProperty;
            }

            upLeveData = null;
            // The cost to reach the next level comes from the level + 1 entry, so a prop at level
            // 2 takes its cost from the level 3 entry; when no such entry exists the previous cost
            // fields stay.
            if (config.dicPropLeveData.TryGetValue(propData.nPropLeve + 1, out upLeveData))
            {
                propData.nCostItemID = upLeveData.nCostItemID;
                propData.nCostItemNum = upLeveData.nCostItemNum;
            }
        }
    }
}
