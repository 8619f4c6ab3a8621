/*
 * Main sign-in window. UpdataMainUI reads the player's sign-in manager to show the accumulated
 * count, the days until the rewards refresh, the button state, today's reward icon and one row per
 * accumulated-reward target. Clicking sign-in marks today's entry done and grants its prize. It
 * then opens a reward dialog whose callback, ShowAccumulateAward, grants a milestone prize when
 * the count hits a target. Finally it increments and saves the count and redraws the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXSignInMainUI : MonoBehaviour {


	private const string g_AwardItemPath = "UI/PELRIMEXSignInAwardItem";
	private const float g_AwardItemOffsetY = -140;
	public GameObject mCloseButton;
	public GameObject mSignInButton;
	public UILabel mSignInDescription;
	public UILabel mSignInBtnText;
	public UILabel mSignInRefreshLable;
	public CommonIcon mDayAwardRoot;

	[SerializeField]
	private UIScrollView mDragPanel;
	[SerializeField]
	private Transform mSignInAwardRoot;

	/// <summary>
	/// Pool of target rows that InstanceAwardItem grows; its count sets each new row's vertical
	/// position.
	/// </summary>
	private List<PELRIMEXSignInAwardItem> mPELRIMEXSignInAwardItem = new List<PELRIMEXSignInAwardItem>();




	void Start()
	{
		addUIEventListener();
	}




	void addUIEventListener()
	{
		UIEventListener.Get(mCloseButton).onClick += OnClickCloseButton;
		UIEventListener.Get(mSignInButton).onClick += OnClickSignInButton;
	}


	public void OpenMainUI()
	{
		NGUITools.SetActive(this.gameObject, true);
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Window_Open_Close, false);
		UpdataMainUI();
	}



	public void CloseMainUI()
	{
		NGUITools.SetActive(this.gameObject, false);
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Window_Open_Close, false);
	}


	private void OnClickCloseButton(GameObject go)
	{
		CloseMainUI();
	}

	/// <summary>
	/// 签到
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickSignInButton(GameObject go)
	{
		PlayerStats tPlayerStat = GameProfile.SharedInstance.Player;
		if(tPlayerStat != null)
		{
			PELRIMEXSignInDataMgr tmpPELRIMEXSignInDataMgr = tPlayerStat.mPELRIMEXSignInDataMgr;

			List<SignInData> tSignInDataList = tmpPELRIMEXSignInDataMgr.SignInDataListData;
			// Today's entry is found by matching nSignInID to nCurrentDay. An entry that is
			// already signed skips the grant, but the window is still redrawn.
			SignInData tSignInData = tSignInDataList.Find (data => data.nSignInID == tmpPELRIMEXSignInDataMgr.nCurrentDay);
			if (tSignInData != null) {

				if (tSignInData.bIsDoneSignIn == false ) {
					// The flag is set before the grant, so a later click finds the day already
					// signed.
					tSignInData.bIsDoneSignIn = true;
					int awardId = tSignInData.configData.nAwardID;
					AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.SignInSuccessfully, false);
					//增加物品 
					List<PrizeShowData> tPrizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo (awardId);
					int tLength = tPrizeShowData.Count;
					PrizeShowData tData = null;
					string tAddAwardMark = string.Empty;
					for (int i = 0; i < tLength; i++) {
						tData = tPrizeShowData[i];


						//如果是金币,定位一下金币的位置
						tAddAwardMark = string.Empty;
						ItemData tItemData = null;
						// Prize items whose item config marks them as coins pass mark 1 to
						// CommonAddAwardItem; all other items pass an empty mark.
						if (LoadConfigMgr.Instance.mDicItemData.TryGetValue (tData.nGoodsId, out tItemData)) 
						{
							eItemType tItemType = (eItemType)tItemData.nItemType;
							if (tItemType == eItemType.ItemType_Coin) 
							{
								tAddAwardMark = 1+string.Empty;
							}
						}


						tPlayerStat.CommonAddAwardItem (tData.eGoodsType, tData.nGoodsId, tData.nGoodsNum,tAddAwardMark);
					}
					// Refreshes the character screen's money display after every prize item has
					// been added.
					WndCharacterSelectUIMgr.Instance.UpdataCharMoney ();

					AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.LevelUp_Get_Buy, false);

					// ShowAccumulateAward is passed as the dialog's callback and reads
					// nAccumulateNums when it runs; the count is incremented right after this
					// call.
					PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI (tPrizeShowData, "今日签到成功", ShowAccumulateAward, false);

					tmpPELRIMEXSignInDataMgr.nAccumulateNums++;
					// Saves the profile after both the done flag and the count have changed.
					GameProfile.SharedInstance.Serialize ();//存储累计次数
				}

			} else {
				Debug.LogError ("not find SignIn currentday = " + tmpPELRIMEXSignInDataMgr.nCurrentDay );
			}
					

			UpdataMainUI ();

			//关闭签到按钮光效
			WndCharacterSelectUIMgr.Instance.mWndCharacterSelectUI.SetSignInButtonEffectState(false);
		}
	}



	private PELRIMEXSignInAwardItem InstanceAwardItem()
	{
		GameObject tGameObject = GameObject.Instantiate(Resources.Load(g_AwardItemPath)) as GameObject;
		tGameObject.transform.parent = mSignInAwardRoot;
		// Rows stack downward 140 units apart: the third row (count 2) sits at y = -280.
		tGameObject.transform.localPosition = new Vector3(0, mPELRIMEXSignInAwardItem.Count * g_AwardItemOffsetY, 0);
		tGameObject.transform.localRotation = Quaternion.identity;
		tGameObject.transform.localScale = Vector3.one;

		PELRIMEXSignInAwardItem tPELRIMEXSignInAwardItem = tGameObject.GetComponent<PELRIMEXSignInAwardItem>();
		if (tPELRIMEXSignInAwardItem == null) 
		{
			Debug.LogError("not find item path = " + g_AwardItemPath);
		}else{
			mPELRIMEXSignInAwardItem.Add(tPELRIMEXSignInAwardItem);
		}

		return tPELRIMEXSignInAwardItem;
	}


	/// <summary>
	/// 更新主界面
	/// </summary>
	private void UpdataMainUI()
	{
		PlayerStats tPlayerStat = GameProfile.SharedInstance.Player;
		if(tPlayerStat != null)
		{
			PELRIMEXSignInDataMgr tmpPELRIMEXSignInDataMgr = tPlayerStat.mPELRIMEXSignInDataMgr;
			mSignInDescription.text = "" + tmpPELRIMEXSignInDataMgr.nAccumulateNums;

			//刷新时间
			int tDayCount = 30;
			// Days left in a 30-day span, counting today. Day 1 gives 30, day 30 gives 1, and day
			// 31 and later are clamped to 0.
			int tRest = tDayCount - tmpPELRIMEXSignInDataMgr.nCurrentDay + 1;
			if(tRest < 0)
			{
				tRest = 0;
			}
			mSignInRefreshLable.text = ""+ tRest +"天后刷新奖励";


			//签到
			List<SignInData> tSignInDataList = tmpPELRIMEXSignInDataMgr.SignInDataListData;
			SignInData tSignInData = tSignInDataList.Find (data => data.nSignInID == tmpPELRIMEXSignInDataMgr.nCurrentDay);
			if (tSignInData != null) 
			{
				if( tSignInData.bIsDoneSignIn)
				{
					mSignInBtnText.text = "已签到";
					// A signed day disables the button, so it cannot grant the reward twice.
					mSignInButton.GetComponent<UIButton>().isEnabled = false;
				}else{
					mSignInBtnText.text = "签到领奖";
					mSignInButton.GetComponent<UIButton>().isEnabled = true;
				}


				//每日奖励
				List<PrizeShowData> tPrizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(tSignInData.configData.nAwardID);
				// Only the first prize entry is shown as today's reward.
				string tAwardText = "x" + tPrizeShowData[0].nGoodsNum;
				mDayAwardRoot.OpenCommonIcon( tPrizeShowData[0].eGoodsType, tPrizeShowData[0].nGoodsId, tAwardText);

			} else {
				Debug.LogError ("not find SignIn currentday = " + tmpPELRIMEXSignInDataMgr.nCurrentDay );
			}




			//累计签到奖品
			int index = 0;
			SignInAccumulateRewardData tcSignInAccumulateRewardData = null;
			if (LoadConfigMgr.Instance.mDicSignInAccumulateRewardData.TryGetValue(tmpPELRIMEXSignInDataMgr.nSignInIndex, out tcSignInAccumulateRewardData)) 
			{
				PELRIMEXSignInAwardItem tItemLua = null;

				foreach (KeyValuePair<int,int> kv in tcSignInAccumulateRewardData.dicPeriodicAwardData)
				{
					// Targets above the current count, which are not yet reached, are placed
					// first. Reached targets follow in the second loop. With targets enumerated as
					// 7, 15 and 30 and 10 sign-ins, the rows show 15, 30, 7.
					if (kv.Key > tmpPELRIMEXSignInDataMgr.nAccumulateNums)
					{
						if(index >= mPELRIMEXSignInAwardItem.Count)
						{
							tItemLua = InstanceAwardItem();
						}else{
							tItemLua = mPELRIMEXSignInAwardItem[index];
						}
						tItemLua.OpenItem(kv.Key, kv.Value);
						index++;
					}
				}

				foreach (KeyValuePair<int,int> kv in tcSignInAccumulateRewardData.dicPeriodicAwardData)
				{
					if (kv.Key <= tmpPELRIMEXSignInDataMgr.nAccumulateNums)
					{
						if (index >= mPELRIMEXSignInAwardItem.Count) 
						{
							tItemLua = InstanceAwardItem ();
						} else {
							tItemLua = mPELRIMEXSignInAwardItem [index];
						}
						tItemLua.OpenItem (kv.Key, kv.Value);
						index++;
					}
				}
			}
		}
	}


	/// <summary>
	/// 签到成功后弹出领取的物品
	/// </summary>
	private void ShowAccumulateAward()
	{
		PlayerStats tPlayerStat = GameProfile.SharedInstance.Player;
		if(tPlayerStat != null)
		{
			PELRIMEXSignInDataMgr tmpPELRIMEXSignInDataMgr = tPlayerStat.mPELRIMEXSignInDataMgr;
			SignInAccumulateRewardData tSignInAccumulateRewardData = null;
			if (LoadConfigMgr.Instance.mDicSignInAccumulateRewardData.TryGetValue (tmpPELRIMEXSignInDataMgr.nSignInIndex, out tSignInAccumulateRewardData)) 
			{
				int awardId = 0;
				// A milestone prize is granted only when the count equals a target key exactly.
				// Targets 7 and 15 pay out at counts 7 and 15 and at no other count.
				if (tSignInAccumulateRewardData.dicPeriodicAwardData.TryGetValue (tmpPELRIMEXSignInDataMgr.nAccumulateNums, out awardId)) 
				{
					//增加物品 
					List<PrizeShowData> tPrizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo (awardId);
					int tLength = tPrizeShowData.Count;
					PrizeShowData tData = null;
					string tAddAwardMark = string.Empty;
					for (int i = 0; i < tLength; i++) {
						tData = tPrizeShowData[i];


						//如果是金币,定位一下金币的位置
						tAddAwardMark = string.Empty;
						ItemData tItemData = null;
						if (LoadConfigMgr.Instance.mDicItemData.TryGetValue (tData.nGoodsId, out tItemData)) 
						{
							eItemType tItemType = (eItemType)tItemData.nItemType;
							if (tItemType == eItemType.ItemType_Coin) 
							{
								// Milestone coins and diamonds pass marks 2 and 19 instead of the
								// mark used for the daily reward.
								tAddAwardMark = 2+string.Empty;
							}else if (tItemType == eItemType.ItemType_Diamond) 
							{
								tAddAwardMark = 19+string.Empty;
							}
						}

						tPlayerStat.CommonAddAwardItem(tData.eGoodsType, tData.nGoodsId, tData.nGoodsNum,tAddAwardMark);
					}
					// This dialog gets no callback, so the chain stops here.
					PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI (tPrizeShowData,string.Empty,null,false);

					AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.LevelUp_Get_Buy, false);
					WndCharacterSelectUIMgr.Instance.UpdataCharMoney ();
				}
			}			
		}
	}




}
