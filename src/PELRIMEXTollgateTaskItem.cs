/*
 * One row in the level task list, showing the task text, its reward icons and a claim button or a
 * done marker by state. OpenTollgateTaskItem binds a task and draws it, and the claim click grants
 * the rewards, saves the profile and calls back to the list. The button's click handler is
 * attached once in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXTollgateTaskItem : MonoBehaviour
{
	//奖励展示
	public List<CommonIcon> mAwardItems;

	//完成未领取按钮
	public GameObject mClaimedBtn;
	//已完成已领取
	public GameObject mFinshClaimedObj;

	//任务描述
	public UILabel mTollgateTaskDesLabel;
	TollgateTaskBaseData mTollgateTaskBaseData;

	public delegate void ClaimedUpdateUI();
	/// <summary>
	/// Callback from the owning list, run after a claim so the list can re-sort and redraw.
	/// </summary>
	ClaimedUpdateUI mUpdateUIFuction;

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(mClaimedBtn).onClick += OnClickClaimedBtn;
	}

	//领取任务奖励
	void OnClickClaimedBtn(GameObject go)
	{
		PlayerStats player = GameProfile.SharedInstance.Player;
		if(player != null && mTollgateTaskBaseData != null && mTollgateTaskBaseData.eTaskState == eTollgateTaskState.eTollgateTaskState_Claimed)
		{
			mTollgateTaskBaseData.eTaskState = eTollgateTaskState.eTollgateTaskState_FinishClaimed;

			List<PrizeShowData> tmpAwardList = PrizeDataMgrMgr.Instance.GetPrizeInfo(mTollgateTaskBaseData.nAwardID);
			int awardListNum = tmpAwardList.Count;
			PrizeShowData tmpShowData = null;
			string prizeInfo = string.Empty;
			for(int i=0; i<awardListNum; ++i)
			{
				prizeInfo = string.Empty;
				tmpShowData = tmpAwardList[i];
				ItemData itemData = null;
				if(LoadConfigMgr.Instance.mDicItemData.TryGetValue(tmpShowData.nGoodsId,out itemData))
				{
					eItemType itemType = (eItemType)itemData.nItemType;
					// Coin-type rewards pass a non-empty prizeInfo to CommonAddAwardItem; other
					// reward types pass an empty one.
					if(itemType == eItemType.ItemType_Coin)
					{
						prizeInfo = ""+3+(string.Empty);
					}
				}
				player.CommonAddAwardItem(tmpShowData.eGoodsType, tmpShowData.nGoodsId, tmpShowData.nGoodsNum, prizeInfo);
			}

			PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(tmpAwardList, string.Empty, null); 
			AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false);
			WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

			PELRIMEXGoodyBagMgr.Instance.UpdateTollgateTaskTips();

			// Saves the profile right away so the collected state and the rewards are stored
			// together.
			GameProfile.SharedInstance.Serialize();

			if(mUpdateUIFuction!=null)
			{
				mUpdateUIFuction();
			}
		}
	}

	/// <summary>
	/// Claimable shows an enabled button, not yet earned shows a disabled button, and collected
	/// hides the button and shows the done marker.
	/// </summary>
	void UpdataTollgateTaskBtn()
	{
		eTollgateTaskState state = mTollgateTaskBaseData.eTaskState;
		if(state == eTollgateTaskState.eTollgateTaskState_Claimed)
		{
			NGUITools.SetActive(mClaimedBtn,true);
			mClaimedBtn.GetComponent<UIButton>().isEnabled = true;
			NGUITools.SetActive(mFinshClaimedObj,false);
		}
		else if(state == eTollgateTaskState.eTollgateTaskState_NotClaimed)
		{
			NGUITools.SetActive(mClaimedBtn,true);
			mClaimedBtn.GetComponent<UIButton>().isEnabled = false;
			NGUITools.SetActive(mFinshClaimedObj,false);
		}
		else if(state == eTollgateTaskState.eTollgateTaskState_FinishClaimed)
		{
			NGUITools.SetActive(mClaimedBtn,false);
			NGUITools.SetActive(mFinshClaimedObj,true);
		}
	}

	void UpdataAwardItem()
	{
		// Fills the icon slots in order and closes any slot past the end of the reward list.
		// Rewards beyond the number of slots are not shown.
		List<PrizeShowData> tmpAwardList = PrizeDataMgrMgr.Instance.GetPrizeInfo(mTollgateTaskBaseData.nAwardID);
		PrizeShowData tmpShowData = null;

		int tmplistNum = tmpAwardList.Count;
		int itemNum = mAwardItems.Count;
		for(int i=0; i<itemNum; ++i)
		{
			if(i>=tmplistNum)
			{
				mAwardItems[i].CloseCommonIcon();
				continue;
			}
			
			tmpShowData = tmpAwardList[i];
			string str_num = "x"+tmpShowData.nGoodsNum;
			mAwardItems[i].OpenCommonIcon(tmpShowData.eGoodsType,tmpShowData.nGoodsId,str_num,false);
		}
	}

	public void OpenTollgateTaskItem(TollgateTaskBaseData data,ClaimedUpdateUI updateUIFuction=null)
	{
		mTollgateTaskBaseData = data;
		NGUITools.SetActive(gameObject, true);
		UpdataTollgateTaskBtn();
		UpdataAwardItem();
		mTollgateTaskDesLabel.text = (string.Empty)+mTollgateTaskBaseData.strTollgateTaskDes;
		// The callback is stored after drawing, so it is in place before any later claim click.
		mUpdateUIFuction = updateUIFuction;
	}

	public void CloseTollgateTaskItem()
	{
		NGUITools.SetActive(gameObject, false);
	}

}
