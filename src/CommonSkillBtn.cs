/*
 * Runs one in-game skill button. It shows the skill's icon, name and current item cost, and fills
 * a cooldown bar on the progress sprite. On click it spends items, starts a purchase, or uses a
 * free charge, and then fires the effect through NewSkillEffectMgr. OpenCommonSkillBtn has to run
 * before FillSkillCost, because it resets mCostStep and mIsFreeTriggerSkill, which
 * UpdateSkillCostUI reads. Each use restarts the cooldown while mCostStep + 1 < mUseMaxCost;
 * otherwise the button slides out to x = -200 and closes itself. Once the skill is ready, Update
 * pulses the icon while the player's blood is at or below mTriggerTipHp.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CommonSkillBtn : MonoBehaviour {

	public GameObject mSkillBtn;
	public UISprite mSkillItemIcon;
	public UILabel mCostItemLabel;
	public UISprite mUseSkillProgress;
	public UISprite mCostItemSprite;
	public UILabel mNameLabel;
	public GameObject mSkillReadyObj;

	/// <summary>
	/// Key into CommonSkillDataMgr for free-use checks; set by OpenCommonSkillBtn.
	/// </summary>
	private int mSkillID;
	/// <summary>
	/// Cooldown length in seconds, used as the time of the progress fill tween.
	/// </summary>
	private int mSkillCD;
	private eSkillEffect mSkillEffectState;
	private SkillEffectData mData;

	private int mCostItemID;
	/// <summary>
	/// Cost per use, read at mCostStep, so it is read at indices 0 up to mUseMaxCost - 1.
	/// </summary>
	private int[] mCostNumArr;
	/// <summary>
	/// Counts paid uses only; a free use leaves it unchanged, so the same cost applies next time.
	/// </summary>
	private int mCostStep;
	/// <summary>
	/// Total paid uses before the button leaves; with 3, steps 0 and 1 restart the cooldown and the
	/// use at step 2 slides it out.
	/// </summary>
	private int mUseMaxCost;

	private int mTriggerTipHp;
	/// <summary>
	/// Latch so the low-blood pulse starts once per drop below the threshold and re-arms only after
	/// blood rises above it.
	/// </summary>
	private bool mIsTriggerTip;
	public GameObject mFingerTip;

	/// <summary>
	/// When true, the next click fires the skill without spending items; that click clears it.
	/// </summary>
	private bool mIsFreeTriggerSkill;
	public GameObject mFreeLabelObj;

	void Start ()
	{
		UIEventListener.Get(mSkillBtn).onClick += OnClickSkillBtn;
	}

	/// <summary>
	/// Undoes the low-blood pulse: restores the icon scale, stops every tween on the icon (not only
	/// the one named tipTriggerHp), and cancels the pending auto-cancel timer.
	/// </summary>
	void CancelHpTip()
	{
		mSkillItemIcon.transform.localScale = Vector3.one;
		iTween.Stop(mSkillItemIcon.gameObject);
		StopCoroutine("IEWaitCancelTip");
	}

	/// <summary>
	/// Started by name so that StopCoroutine("IETriggerFingerTip") can cut the 5 second hint short.
	/// </summary>
	IEnumerator IETriggerFingerTip()
	{
		mFingerTip.SetActive(true);
		yield return new WaitForSeconds(5);
		mFingerTip.SetActive(false);
	}

	/// <summary>
	/// Ends the pulse after 5 seconds even if blood stays low; mIsTriggerTip stays true, so the
	/// pulse returns only after blood rises above the threshold and drops again.
	/// </summary>
	IEnumerator IEWaitCancelTip()
	{
		yield return new WaitForSeconds(5);
		CancelHpTip();
	}

	void Update ()
	{
		// Checks run only while the ready marker is shown, which is after the cooldown ends. With
		// threshold 30, blood 25 starts the pulse and blood 40 later cancels it.
		if(mSkillReadyObj.activeSelf && GamePlayer.SharedInstance != null)
		{
			if(mIsTriggerTip == false && GamePlayer.SharedInstance.PlayerCurrentBlood <= mTriggerTipHp)
			{
				mIsTriggerTip = true;
				mSkillItemIcon.transform.localScale = Vector3.one;
				// Scales the icon between 1 and 1.4 every 0.3 seconds, back and forth.
				iTween.ScaleTo(mSkillItemIcon.gameObject,iTween.Hash("name", "tipTriggerHp","scale", Vector3.one * 1.4f,"time", 0.3f,"easeType",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong));
				// Stopping first restarts the 5 second timer on each new drop.
				StopCoroutine("IEWaitCancelTip");
				StartCoroutine("IEWaitCancelTip");
				if(CommonSkillDataMgr.Instance.IsCanTriggerSkillTip(mSkillID))
				{
					StartCoroutine("IETriggerFingerTip");
				}
			}
			else if(mIsTriggerTip == true && GamePlayer.SharedInstance.PlayerCurrentBlood > mTriggerTipHp)
			{
				CancelHpTip();
				mIsTriggerTip = false;
			}
		}

	}

	/// <summary>
	/// Called by name as the oncomplete callback of the slide-out in TriggerSkillSucess.
	/// </summary>
	void MoveOutEnd()
	{
		CloseCommonSkillBtn();
	}

	private void TriggerSkillSucess(bool isFreeTrigger = false)
	{
		CancelHpTip();

		// With mCostStep 1 and mUseMaxCost 3, 2 < 3 gives true and the cooldown restarts; at
		// mCostStep 2 it gives false and the button leaves.
		bool isCanNext = (mCostStep + 1) < mUseMaxCost;
		// Disables the button and clears the bar even when no use remains, so it cannot be clicked
		// while it slides out.
		StartSkillProgress(isCanNext);

		NewSkillEffectMgr.Instance.TriggerSkillEffect((int)mSkillEffectState, mData);
		if (isCanNext == false)
		{
			//动画消失
			float deltaY = transform.localPosition.y;
			iTween.MoveTo(gameObject, iTween.Hash("position",new Vector3(-200, deltaY, 0),
			                                      "time",0.5f,"easeType",iTween.EaseType.linear,
			                                      "islocal", true,"oncomplete","MoveOutEnd","oncompletetarget",gameObject));
		}
		else
		{
			if (isFreeTrigger == false)
			{
				mCostStep++;
			}
			else
			{
				//免费使用，总可使用次数--1
				CommonSkillDataMgr.Instance.SubCommonSkillTipOneTime(mSkillID);
			}
			UpdateSkillCostUI();
		}

		StopCoroutine("IETriggerFingerTip");
		mFingerTip.SetActive(false);
		GameProfile.SharedInstance.Serialize();
	}

	private void OnClickSkillBtn(GameObject go)
	{
		if(mIsFreeTriggerSkill == false)
		{
			PlayerStats player = GameProfile.SharedInstance.Player;
			if(player == null){
				return;
			}
			
			// The shortfall is measured after the SubItem attempt: a cost of 5 with 3 left gives
			// 2.
			int costNum = mCostNumArr[mCostStep];
			bool isSubSucess = player.SubItem(mCostItemID, costNum);
			int differNum = costNum - player.GetItemNum(mCostItemID);

			if (isSubSucess)//判断道具数量是否足够
			{
				TriggerSkillSucess();
			}
			else
			{
				ItemData itemData = null;
				if(LoadConfigMgr.Instance.mDicItemData.TryGetValue(mCostItemID, out itemData) == false)
				{
					Debug.LogError("not find item id = " + mCostItemID);
					return;
				}

				// The confirm path pauses the game; OK buys the shortfall, and cancel unpauses.
				if(shouldShowConfirmDialog(itemData))
				{
					GameController.SharedInstance.OnPauseClickedUI();

					string money = itemData.nItemType == 2? "钻石":"金币";
					CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate(bool isOk){
						// Clearing the whole delegate first makes this handler run once and drops
						// any other handlers on the shared dialog.
						CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
						if (isOk)
						{
							ConfirmToBuy(differNum);
						}
						else
						{
							GameController.SharedInstance.OnUnPauseClickedUI();
						}
					};
					CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + money + "才能购买此道具," + PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType) itemData.nItemType, differNum) + "？");
				}
				else
				{
					// Without the dialog, the purchase is requested with a count of -1 instead of
					// the shortfall.
					differNum = -1;
					ConfirmToBuy(differNum);
				}
			}
		}
		else
		{
			// Cleared before firing so that the UpdateSkillCostUI call inside shows the paid cost
			// again.
			mIsFreeTriggerSkill = false;
			TriggerSkillSucess(true);
		}
	}

	/// <summary>
	/// For gold and diamond items, the dialog shows only when PushGiftManager's
	/// showMaxAccountingByAction returns false; any other item type always shows it.
	/// </summary>
	bool shouldShowConfirmDialog(ItemData tItemData)
	{
		if(tItemData.nItemType == (int)eItemType.eItemType_Gold)
		{
			return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.GameingBuyProp, Accounting_Prop_Type.Gold);
		}
		else if(tItemData.nItemType == (int)eItemType.eItemType_Diamond)
		{
			return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.GameingBuyProp, Accounting_Prop_Type.Diamond);
		}
		return true;
	}

	/// <summary>
	/// Subscribes to both purchase results. Each handler removes both subscriptions, so a single
	/// result ends the session. The game stays paused until a handler unpauses it.
	/// </summary>
	void ConfirmToBuy(int needNum)
	{
		SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetTrggerSkillSuccess;
		SkyNetSDKController.PurchaseFailedEvent += OnSkyNetTrggerSkillFailed;
		
		ItemData itemData = null;
		if(LoadConfigMgr.Instance.mDicItemData.TryGetValue(mCostItemID, out itemData) == false)
		{
			Debug.LogError("not find item id = " + mCostItemID);
			return;
		}
		
		eItemType eType = (eItemType)itemData.nItemType;
		string itemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eType, needNum);
		
		SkyNet.PurchaseProduct(itemId);
		
		GameController.SharedInstance.OnPauseClickedUI();
	}
	
	void OnSkyNetTrggerSkillSuccess(string productsId)
	{
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetTrggerSkillSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetTrggerSkillFailed;
		
		// Credits the bought product, spends the cost for the current step, then fires the skill
		// as a paid use.
		int costNum = mCostNumArr[mCostStep];
		PlayerStats player = GameProfile.SharedInstance.Player;
		player.AddSDKSuccessItem(productsId);
		bool isSubSucess = player.SubItem(mCostItemID, costNum);

		TriggerSkillSucess();
	
		GameController.SharedInstance.OnUnPauseClickedUI();
	}
	
	/// <summary>
	/// A failed purchase only unsubscribes and unpauses; the skill is not used.
	/// </summary>
	void OnSkyNetTrggerSkillFailed(string productsId)
	{
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetTrggerSkillSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetTrggerSkillFailed;
		
		GameController.SharedInstance.OnUnPauseClickedUI();
	}

	/// <summary>
	/// If the cost label is unassigned, returns before storing anything.
	/// </summary>
	public void FillSkillCost(int[] costArr, int costItemID, int useMaxCost, int triggerTipHp)
	{
		if(mCostItemLabel == null)
		{
			return;
		}
	
		mCostNumArr = costArr;
		mCostItemID = costItemID;
		mUseMaxCost = useMaxCost;
		mTriggerTipHp = triggerTipHp;

		UpdateSkillCostUI();
	}

	/// <summary>
	/// In free mode, shows the free label and hides the cost sprite and count.
	/// </summary>
	private void UpdateSkillCostUI()
	{
		if(mIsFreeTriggerSkill == false)
		{
			mFreeLabelObj.SetActive(false);
			mCostItemSprite.gameObject.SetActive(true);
			mCostItemLabel.gameObject.SetActive(true);
			if(mCostItemLabel != null)
			{
				mCostItemLabel.text = "x" + mCostNumArr[mCostStep];
				UIDialogMgr.Instance.SetItemSpriteAtlasForItemID(mCostItemSprite, mCostItemID);
			}
		}
		else
		{
			mFreeLabelObj.SetActive(true);
			mCostItemSprite.gameObject.SetActive(false);
			mCostItemLabel.gameObject.SetActive(false);
		}

	}

	#region show Hide
	
	
	
	/// <summary>
	/// Snaps to x = -200, then slides to x = 0 over the given time, keeping y.
	/// </summary>
	public void FadeOut(float time)
	{
		float deltaY = transform.localPosition.y;
		transform.localPosition = new Vector3(-200, deltaY, 0f);
		iTween.MoveTo(gameObject, iTween.Hash("position", 
		                                      new Vector3(0, deltaY, 0f), 
		                                      "time", time,
		                                      "easeType",iTween.EaseType.easeOutSine,
		                                      "islocal", true)
		              );
	}

	/// <summary>
	/// Resets the step to 0 and starts the first cooldown, so the skill cannot be used the moment
	/// it opens. The free flag is read last.
	/// </summary>
	public void OpenCommonSkillBtn(eSkillEffect eState,int skillID, SkillEffectData data,string strIcon, int nSkillCD, string strName)
	{
		gameObject.SetActive(true);
		mSkillID = skillID;
		mCostStep = 0;
		mSkillEffectState = eState;
		mData = data;
		mSkillCD = nSkillCD;

		// Concatenating with "" turns a null name into an empty string.
		mSkillItemIcon.spriteName = "" + strIcon;

		mNameLabel.text = "" + strName;
		
		mFingerTip.SetActive(false);
		StartSkillProgress();

		mIsFreeTriggerSkill = CommonSkillDataMgr.Instance.IsCanTriggerSkillTip(mSkillID);
		
	}

	/// <summary>
	/// Only moves the button to x = -200, keeping y; no fields change.
	/// </summary>
	public void ResetPosAndData()
	{
		float deltaY = transform.localPosition.y;
		transform.localPosition = new Vector3(-200, deltaY, 0f);
	}

	public void ResetData()
	{
		mIsTriggerTip = false;
		CancelHpTip();
		
		StopCoroutine("IETriggerFingerTip");
		mFingerTip.SetActive(false);
		
	}

	public void CloseCommonSkillBtn()
	{
		// Stops tweens on the button object; icon tweens are stopped by ResetData through
		// CancelHpTip.
		gameObject.SetActive(false);
		iTween.Stop(gameObject);
		ResetData();
	}
	
	
	void StartSkillProgress(bool isTrigger = true)
	{
		mSkillBtn.GetComponent<UIButton>().isEnabled = false;
		
		mUseSkillProgress.fillAmount = 0f;
		
		mSkillReadyObj.SetActive(false);
		
		// Stops every tween on the button, including a running slide, before the new fill starts.
		iTween.Stop(gameObject);
		
		if (isTrigger)
		{
			float fillAmount = mUseSkillProgress.fillAmount;
			// Fills 0 to 1 linearly over mSkillCD seconds, calling UpdateProgress each step and
			// OncompleteProgress at the end.
			iTween.ValueTo(gameObject, iTween.Hash("from", fillAmount, "to", 1.0f, "time", mSkillCD, "easeType", iTween.EaseType.linear, "onupdate", "UpdateProgress", "onupdatetarget", gameObject, "oncomplete", "OncompleteProgress", "oncompletetarget", gameObject));
		}
	}
	
	void UpdateProgress(float to){
		mUseSkillProgress.fillAmount = to;
	}
	
	/// <summary>
	/// Showing the ready marker also enables the low-blood checks in Update.
	/// </summary>
	void OncompleteProgress()
	{
		mUseSkillProgress.fillAmount = 1f;
		mSkillReadyObj.SetActive(true);
		mSkillBtn.GetComponent<UIButton>().isEnabled = true;
	}
	
	/// <summary>
	/// Pauses tweens on the button (cooldown, slides) and on the icon (pulse); the coroutine timers
	/// are not paused here.
	/// </summary>
	public void Pause()
	{
		iTween.Pause(gameObject);
		iTween.Pause(mSkillItemIcon.gameObject);
	}
	
	public void UnPause()
	{
		iTween.Resume(gameObject);
		iTween.Resume(mSkillItemIcon.gameObject);
	}
	#endregion
}
