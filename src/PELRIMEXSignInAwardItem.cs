/*
 * One row for a cumulative sign-in target. OpenItem stores the target count and prize id.
 * UpdateDescription then marks the row finished or unfinished against the player's accumulated
 * sign-ins, and UpdataAwardItem fills a fixed set of icons from the prize.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXSignInAwardItem : MonoBehaviour {


	public UILabel mAccumulateNumLable;
	public GameObject mFinishLable;
	public GameObject mUnFinishLable;

	public List<CommonIcon> mAwardItems;

	private int mTargetNum;
	private int mTargetAward;



	void Start () 
	{
		
	}


	public void OpenItem(int targetNum,int targetAward)
	{
		this.gameObject.SetActive(true);
		mTargetNum = targetNum;
		mTargetAward = targetAward;
		UpdateDescription();
		UpdataAwardItem();
	}


	public void UpdateDescription()
	{
		int tAccumulateNum = 0;
		PlayerStats tPlayerStat = GameProfile.SharedInstance.Player;
		if(tPlayerStat != null)
		{
			tAccumulateNum = tPlayerStat.mPELRIMEXSignInDataMgr.nAccumulateNums;
		}

		// The row counts as finished once the accumulated count reaches the target: target 7 with
		// 7 sign-ins is finished. With no player the count stays 0.
		if (mTargetNum > tAccumulateNum) 
		{
			mFinishLable.SetActive(false);
			mUnFinishLable.SetActive(true);
		}else{
			mFinishLable.SetActive(true);
			mUnFinishLable.SetActive(false);
		}
		mAccumulateNumLable.text = "签到[fff000]"+ mTargetNum +"[-]次";
	}



	public void CloseItem()
	{
		this.gameObject.SetActive(false);
	}


	private void UpdataAwardItem()
	{
		
		List<PrizeShowData> tPrizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(mTargetAward);
		PrizeShowData tData = null;
		int tLength = tPrizeShowData.Count;
		int tItemLength = mAwardItems.Count;
		// Loops over the fixed icon slots, not over the prizes. Slots past the prize count are
		// hidden, and prizes past the slot count are not shown.
		for (int index = 0; index < tItemLength; index++) 
		{
			if (index >= tLength) 
			{
				mAwardItems[index].CloseCommonIcon();

			}else{

				tData = tPrizeShowData[index];
				string tAwardText = "x" + tData.nGoodsNum;
				string tPrizeName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(tData.eGoodsType, tData.nGoodsId);
				mAwardItems[index].OpenCommonIcon( tData.eGoodsType, tData.nGoodsId, tAwardText,false,tPrizeName);
			}
		}
	}



}
