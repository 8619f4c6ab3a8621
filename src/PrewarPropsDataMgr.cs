/*
 * Manages the player's list of prewar prop entries. Init builds the list from config when a save
 * is created. FillData builds it from saved dictionaries and adds any config props missing from
 * the save, and ToDict writes the list back. OpeningPropsCost spends one of each prop at the start
 * of a run through ChangePropsCount. ChangePropsCount clamps counts at zero, tallies spent
 * single-function props, and rolls a random effect for multi-function props. The per-round cost
 * tally is kept in DataLock and read back by GetPropsCostEachRound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Prewar props data mgr.
/// </summary>
public class PrewarPropsDataMgr {
	
	List<PrewarPropsData> mPrewarPropsListData = new List<PrewarPropsData>();

	private int nPropsNumCost {
		
		get {
			
			int tempBaseValue = DataLock.Instance.getSimpleData("PrewarPropsDataMgr_nPropsNumCost");
			
			// As with the prop counts, stored values of 999999999 or more read back as 0.
			tempBaseValue = tempBaseValue >= 999999999 ? 0 : tempBaseValue;
			
			return tempBaseValue;
			
		}
		set { 
			
			DataLock.Instance.setSimpleData("PrewarPropsDataMgr_nPropsNumCost", value);
		} 
	}

	public List<PrewarPropsData> PrewarPropsListData {
		get {
			return mPrewarPropsListData;
		}
	}

	/// <summary>
	/// To the dict.
	/// </summary>
	public List<object> ToDict() {

		List<object> dict = new List<object>();

		for (int i = 0; i < mPrewarPropsListData.Count; i++) {

			dict.Add(mPrewarPropsListData[i].ToDict());
		}

		return dict;
	}

	/// <summary>
	/// Fills the data.
	/// </summary>
	/// <param name="tempList">Temp list.</param>
	public void FillData(IList tempList) {

		// Saved entries come first, in save order. Config props missing from the save are then
		// appended with a count of zero.
		mPrewarPropsListData.Clear ();

		Dictionary<string, object> temp = null;

		for (int i = 0; i < tempList.Count; i++) {

			temp = tempList[i] as Dictionary<string, object>;

			mPrewarPropsListData.Add(new PrewarPropsData(temp));
		}

		Dictionary<int, PrewarPropConfigData> tempConfigData = LoadConfigMgr.Instance.mDicPrewarPropConfigData;
		
		PrewarPropsData perWarData = null;

		foreach (int key in tempConfigData.Keys) {
			
			// Matches by ID, so a config key already loaded from the save is not added twice.
			perWarData = mPrewarPropsListData.Find(data => data.nPropsID == key);

			if (perWarData == null) {
				
				mPrewarPropsListData.Add (new PrewarPropsData (tempConfigData [key]));
			}
		}
	}

	/// <summary>
	/// 创建存档时使用，读取数据表
	/// </summary>
	public void Init () {

		mPrewarPropsListData.Clear ();

		Dictionary<int, PrewarPropConfigData> tempConfigData = LoadConfigMgr.Instance.mDicPrewarPropConfigData;

		foreach (int key in tempConfigData.Keys) {
			
			PrewarPropsData perWarData = new PrewarPropsData(tempConfigData [key]);

			mPrewarPropsListData.Add (perWarData);
		}
	}

	/// <summary>
	/// 开战道具消耗
	/// </summary>
	public void OpeningPropsCost () {

		// The tally restarts on each call. Multi-function props with a positive count are counted
		// here before they are decremented. For example, a single-function prop holding 2 adds 1
		// inside ChangePropsCount, and a multi-function prop holding 1 adds 1 here, for a total of
		// 2.
		nPropsNumCost = 0;

		foreach(PrewarPropsData item in mPrewarPropsListData) {

			PrewarPropsData tempProps = mPrewarPropsListData.Find(data=>data.nPropsID==item.nPropsID);

			if (tempProps != null) {

				if (tempProps.nPropsNum > 0 && tempProps.configData.nFunctionNum != 1) {

					nPropsNumCost ++;
				}
			}

			// ChangePropsCount adds to nPropsNumCost for single-function items, so those are
			// counted there rather than above.
			ChangePropsCount (item.nPropsID, -1);
		}

		// Saves the profile so that the spent counts persist.
		GameProfile.SharedInstance.Serialize();
	}

	/// <summary>
	/// 返回战斗中开始道具消耗的数量
	/// </summary>
	/// <returns>The props cost each round.</returns>
	public int GetPropsCostEachRound () {

		return nPropsNumCost;
	}

	/// <summary>
	/// Resets the props cost each round.
	/// </summary>
	public void ResetPropsCostEachRound () {
		// Clears the tally and reports zero use to GamePlayer.
		nPropsNumCost = 0;

		GamePlayer.SharedInstance.UpdateSpecialUseProp (0, 0);
	}

	/// <summary>
	/// 修改 -1 减 1 开启
	/// </summary>
	/// <param name="propId">Prop identifier.</param>
	/// <param name="count">Count.</param>
	public void ChangePropsCount(int propId, int count) {

		PrewarPropsData propsItem = mPrewarPropsListData.Find(data=>data.nPropsID==propId);

		if (propsItem != null) {
			
			// The count is added first and clamped afterwards. Decrementing a count of 0 therefore
			// leaves 0 and counts nothing as spent.
			propsItem.nPropsNum += count;

			if (propsItem.nPropsNum < 0) {

				propsItem.nPropsNum = 0;
			
			} else {
				//开启一个自己本身增加1

				if (count == -1) {

					// Only a decrement of exactly 1 on a single-function prop that did not go
					// below zero adds to the tally and reports it to GamePlayer.
					if (propsItem.configData.nFunctionNum == 1) {

						nPropsNumCost++;
						
						GamePlayer.SharedInstance.UpdateSpecialUseProp (nPropsNumCost, 1);
					}
				}
			}

			//神秘转换 effectType
			if (propsItem.configData.nFunctionNum > 1) {

				// A multi-function prop holds at most 1. While held, it gets a fresh effect on
				// every call, chosen between its first two function IDs.
				if (propsItem.nPropsNum > 0) {
					propsItem.nPropsNum = 1;

					// Random.Range with integer arguments excludes the maximum, so rd is between 1
					// and 9999.
					int rd = Random.Range(1, 10000);

					int prewarPropEffectType      = 0;

					int minPropFunction = propsItem.configData.nPropFunctionId[0];

					int maxPropFunction = propsItem.configData.nPropFunctionId[1];

					Dictionary<int, PropEffectsConfigData> tempDic = LoadConfigMgr.Instance.mDicPropEffectsConfigData;

					//神秘祝福随着显示概率的关系
					for (int i = minPropFunction; i <= maxPropFunction; i ++) {
						// Each effect's nProbability acts as a cumulative bound: a roll above p[i]
						// and at or below p[i+1] selects effect i+1. For example, with p[5]=3000
						// and p[6]=6000, a roll of 4500 picks 6.
						if (tempDic.ContainsKey(i) == true && tempDic.ContainsKey(i + 1) && 
				         	rd > tempDic[i].nProbability && rd <= tempDic[i + 1].nProbability) {

							prewarPropEffectType = (i + 1);

							break;
						}
					}

					// A roll at or below the first bound, or one matching no pair, falls back to
					// the first function ID.
					if (prewarPropEffectType == 0) {

						prewarPropEffectType = minPropFunction;
					}

					propsItem.ePrewarPropEffectType = (PrewarPropEffectType)prewarPropEffectType;
				
					PELRIMEXPrewarPropsMgr.Instance.UpdateMysteriousBlessings(propsItem.ePrewarPropEffectType);
				} else {
					
					// A multi-function prop with no count goes back to Max, with no effect chosen.
					propsItem.ePrewarPropEffectType = PrewarPropEffectType.PrewarPropEffectType_Max;
				}
			}
		} else {

			Debug.Log("查找不到道具 ID = " + propId);
		}
	}

	/// <summary>
	/// 根据道具类型判断是否拥有
	/// </summary>
	/// <returns><c>true</c>, if prewar props was owned, <c>false</c> otherwise.</returns>
	/// <param name="prewarPropsType">Prewar props item type.</param>
	private bool IsOwnPrewarProps(PrewarPropEffectType prewarPropsType) {

		bool bOwn = false;

		// Returns false both when no entry has this effect and when the first matching entry has
		// no count.
		PrewarPropsData tempProps = mPrewarPropsListData.Find(data=>data.ePrewarPropEffectType==prewarPropsType);

		//找到并且有效果不为，神秘祝福已设置效果类型
		if (tempProps != null) {

			if (tempProps.nPropsNum > 0) {
				//拥有
				bOwn = true;
			}

		} else {
			Debug.Log("查找不到的道具 Type = " + prewarPropsType);
		}

		return bOwn;
	}

	//统计拥有的道具
	public void StatOwnPrewarProps(Dictionary<PrewarPropEffectType, bool> statData)
	{
		bool isOwnProps = false;
		// Index 0 and Max are skipped. Each effect type in between is looked up through the first
		// entry that carries it.
		for (int index = 1; index < (int)PrewarPropEffectType.PrewarPropEffectType_Max; index++)
		{
			isOwnProps = false;
			PrewarPropEffectType tmpType = (PrewarPropEffectType)index;
			
			PrewarPropsData tempProps = mPrewarPropsListData.Find(data => (data.ePrewarPropEffectType == tmpType));
			//找到并且有效果不为，神秘祝福已设置效果类型
			if (tempProps != null) 
			{
				// Seat 3 entries count in any mode. Other entries count only in Endless mode with
				// seat 1 or in Boss mode with seat 2. In any other mode they are not filtered.
				if (tempProps.configData.mShowSeat != 3)
				{//只要是所有奖励的项 都需要展示
					if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless && tempProps.configData.mShowSeat != 1) continue;
					if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss && tempProps.configData.mShowSeat != 2) continue;
				}
				if (tempProps.nPropsNum > 0) {
				                        //拥有
					isOwnProps = true;
					                    }
			}
			else
			{
				continue;
			}
			// Keys that already exist keep their value, so the caller's dictionary is only added
			// to and never overwritten.
			if (!statData.ContainsKey(tmpType))
				statData.Add(tmpType, isOwnProps);
		}
	}

	//获取道具的属性值
	public int PrewarPropsEffectValue(PrewarPropEffectType prewarPropsType)
	{
		int nEffectNum = 0;
		
		// Loads the effect config before the lookup. An unknown type returns 0.
		LoadConfigMgr.Instance.LoadPropEffectsConfigData (); 
		PropEffectsConfigData tempPropEffectsConfig = null;
		if (LoadConfigMgr.Instance.mDicPropEffectsConfigData.TryGetValue((int)prewarPropsType, out tempPropEffectsConfig) == true) {
			nEffectNum = tempPropEffectsConfig.nPercentage;
		} else {
			Debug.Log("查找不到的道具 Type = " + prewarPropsType);
		}
		return nEffectNum;
	}

	/// <summary>
	/// Resets the data.
	/// </summary>
	public void ResetData () {

		// Clears only the list. The cost tally and the counts stored in DataLock are left as they
		// are.
		mPrewarPropsListData.Clear ();
	}
}
