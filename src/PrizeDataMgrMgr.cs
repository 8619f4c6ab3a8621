/*
 * Rolls prize tables and grants the result. GetPrizeInfo rolls once and fills the shared
 * mShowDatalist. AddPrizeData reuses that list when given the same prize ID, so a preview followed
 * by a grant gives exactly what was shown; it then refreshes the money display and plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrizeShowData
{
	public PrizeGoodsType eGoodsType;
	public int nGoodsId;
	public int nGoodsNum;
	public string strItemName = string.Empty;
	public bool bIsEntity = false;
}

public class PrizeDataMgrMgr
{
	static PrizeDataMgrMgr instance;

	public static PrizeDataMgrMgr Instance
	{ 
		get{ 
			if (instance == null) {
				instance = new PrizeDataMgrMgr ();
			}

			return instance;
		}
	}

	int  mPrizeId;
	public List<PrizeShowData> mShowDatalist = new List<PrizeShowData> ();

	public List<PrizeShowData> GetPrizeInfo (int prizeId)
	{
		mPrizeId = prizeId;
		mShowDatalist.Clear ();
		LoadConfigMgr.Instance.LoadPrizeConfigData ();
		PrizeConfigData prizeConfigData = null;
		if (LoadConfigMgr.Instance.mDicPrizeConfigData.TryGetValue (prizeId, out prizeConfigData)) {
			// Random.Range with int bounds excludes the upper one, so the roll is 1 to 10000.
			// Every item whose range holds the roll is added. For example, a roll of 5000 against
			// ranges 1-5000 and 5001-10000 picks only the first, and an unknown prize ID leaves
			// the list empty.
			int  rndnum = UnityEngine.Random.Range (1, 10001);

			foreach (PrizeItem item in prizeConfigData.nPrizeItem) {
				if (rndnum >= item.nProbabilityMin && rndnum <= item.nProbabilityMax) {
					PrizeShowData data = new PrizeShowData ();
					data.eGoodsType = (PrizeGoodsType)item.nGoodsType;
					data.nGoodsId = item.nGoodsID;
					data.nGoodsNum = item.nGoodsNum;					
					mShowDatalist.Add (data);
				}
			}
		}
		// Callers receive the shared list itself, which the next roll clears.
		return	 mShowDatalist;
	}
	
	public List<PrizeShowData> AddPrizeData (int prizeId, eStatisticsSDK type)
	{
		// A repeated call with the same ID grants the same items again without re-rolling.
		if (mPrizeId != prizeId) {
			GetPrizeInfo (prizeId);
		} 
		foreach (PrizeShowData item in mShowDatalist) {
			AddPrizeItem (item, type);
		}

		WndCharacterSelectUIMgr.Instance.UpdataCharMoney ();	
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.LevelUp_Get_Buy);
		return mShowDatalist;
	}

	public void AddPrizeItem (PrizeShowData item, eStatisticsSDK type = eStatisticsSDK.others)
	{
		
		PlayerStats Player = GameProfile.SharedInstance.Player;
		if (Player != null)
			Player.CommonAddAwardItem (item.eGoodsType, item.nGoodsId, item.nGoodsNum, type.ToString ());	
	}

	public PrizeConfigData GetPrizeDataById (int prizeId)
	{
		LoadConfigMgr.Instance.LoadPrizeConfigData ();
		PrizeConfigData prizeConfigData = null;
		
		LoadConfigMgr.Instance.mDicPrizeConfigData.TryGetValue (prizeId, out prizeConfigData);		
		return prizeConfigData;
	}
	
}
