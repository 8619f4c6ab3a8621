/*
 * Drives a character upgrade panel. It shows a character's level, skills and per-level stat bars,
 * and raises the level one step at a time or straight to the maximum. OpenRoleUnLockItemUI stores
 * the CharacterStats that Update, the clicks and the purchase callbacks later read. It then
 * redraws through UpdataCharLeve and UpdataUpLeveProperty, which ends in UpdataUpLeveCost laying
 * out the price and the level-up prop slots. A level-up click checks props and tries to spend
 * currency; on a shortfall it starts a purchase whose success handler re-enters the same click
 * path. The max-level purchase events are subscribed only while the component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleUnLockItemUI : MonoBehaviour
{
	[SerializeField]
	private UILabel mLimitLabel;
	[SerializeField]
	private UILabel mLimitRestTime;
	public UILabel mCharMaxLeve;
	public UILabel mCharCurLeve;
	public UILabel mCostItemNum;
	public UISprite mCostItemIcon;
	/// <summary>
	/// Filled in dictionary order by UpdataCharLeve, so it must hold at least as many entries as
	/// the character's spellsData.
	/// </summary>
	public List<SpellsDesItem> mSpellsDesItems;
	/// <summary>
	/// Item at index i shows the stat whose ePropertyState value is i + 11, and the list's count
	/// sets how many stats are filled.
	/// </summary>
	public List<UpPropertyItem> mUpPropertyItems;
	public GameObject mUpLeveBtn;
	public GameObject mKeyMaxUpLeveBtn;
	public GameObject mOpenSpellsBtn;
	public GameObject mSpellsDetailExplain;

    [SerializeField]
    private CharacterLevelUpPropItemController[] levelUpPropItems;
	
	[SerializeField]
	private Transform mUpgradeButtonWithProp;
	[SerializeField]
	private Transform mUpgradeButtonNotProp;

	[SerializeField]
	private Transform mLevelUpPropItemLeft;

	[SerializeField]
	private Transform mLevelUpPropItemCenter;

    [SerializeField]
    private GameObject mSplitIcon;
    
	[SerializeField]
	private GameObject LevelUpPropObject;
	
	public UISprite mLevelMaxIcon;
	public UILabel mKeyMaxUpBthLabel;
	public UILabel mOneKeyMaxLevelPriceLabel;
	public UISprite mMoneyIcon;

	/// <summary>
	/// Set by OpenRoleUnLockItemUI. Level changes are written into this object directly, and
	/// UpdataUpLeveCost reads it instead of its own argument.
	/// </summary>
	private CharacterStats mCurrentCharacterStats = null;

    /// <summary>
    /// Click handlers are added once per component lifetime, unlike the purchase events, which
    /// follow enable and disable.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(mUpLeveBtn).onClick += OnClickUpLeveBtn;
        UIEventListener.Get(mOpenSpellsBtn).onClick += OnClickOpenSpellsBtn;
		UIEventListener.Get(mKeyMaxUpLeveBtn).onClick += OnClickKeyMaxUpLeveBtn;
    }
	/// <summary>
	/// Paired with OnDisable so a hidden panel does not react to the max-level purchase.
	/// </summary>
	private void OnEnable()
	{
		SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPurchaseMaxLevelSuccess;
		SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPurchaseMaxLevelFailed;
	}

	private void OnDisable()
	{
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPurchaseMaxLevelSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPurchaseMaxLevelFailed;
	}

	/// <summary>
	/// Only the product id requested by ExcuteToBuy triggers the jump to max level. Other product
	/// ids are ignored here.
	/// </summary>
	private void OnSkyNetPurchaseMaxLevelSuccess(string productId)
	{
		if (productId == "9")
		{
			ExecToMaxUpLevel();
		}
	}

	private void OnSkyNetPurchaseMaxLevelFailed(string productId)
	{
	}

	/// <summary>
	/// Limited characters show the limit label and countdown in place of the single-level upgrade
	/// button. The stats are stored before the redraw because the cost section reads the field.
	/// </summary>
	public void OpenRoleUnLockItemUI(CharacterStats characterState)
	{
		NGUITools.SetActive(mLimitLabel.gameObject, characterState.limited);
		NGUITools.SetActive(mUpLeveBtn.gameObject, !characterState.limited);
		NGUITools.SetActive(mLimitRestTime.gameObject, characterState.limited);

        NGUITools.SetActive(this.gameObject, true);
        mCurrentCharacterStats = characterState;
        UpdataRoleUnLockItemUI(characterState);
		// 保证展开的经验描述在下次进入时自动归位
		if (NGUITools.GetActive(mSpellsDetailExplain))
		{
			NGUITools.SetActive(mSpellsDetailExplain, false);
		}
    }

	/// <summary>
	/// For limited characters, redraws the remaining time every frame as hh:mm:ss. Example: 3725
	/// seconds gives hour 1, min (3725 - 3600) / 60 = 2 and sec 3725 % 60 = 5, shown as 01:02:05.
	/// </summary>
	void Update()
	{
		if (mCurrentCharacterStats.limited)
		{
			var timeStamp = (int)(mCurrentCharacterStats._limitEndTime - ServerTime.Instance.currentTimeStamp);
			if (timeStamp < 0)
			{
				NGUITools.SetActive(mLimitRestTime.gameObject, false);
			}
			uint hour = (uint)Mathf.FloorToInt(timeStamp / 3600);
			uint min = (uint)Mathf.FloorToInt((timeStamp - hour * 3600) / 60);
			uint sec = (uint)timeStamp % 60;

			// Pads each part to two digits; hours of 100 or more print in full.
			var hourStr = hour < 10 ? "0" + hour : hour.ToString();
			var minStr = min < 10 ? "0" + min : min.ToString();
			var secStr = sec < 10 ? "0" + sec : sec.ToString();

			mLimitRestTime.text = "有效时间:[FFFF00]" + hourStr + ":" + minStr + ":" + secStr;
		}
	}

    public void CloseRoleUnLockItemUI()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Callers pass mCurrentCharacterStats, since the cost section inside reads that field rather
    /// than this argument.
    /// </summary>
    public void UpdataRoleUnLockItemUI(CharacterStats characterState)
    {
        UpdataCharLeve(characterState);
        UpdataUpLeveProperty(characterState);
    }

    // 这个算法好low
    void UpdataUpLeveProperty(CharacterStats charStats)
    {
        int curLeve = charStats.leve;
        UpLeveCharacterPropertyData charPropertyData = null;
        if (!LoadConfigMgr.Instance.mDicUpCharaterAddPropertyData.TryGetValue(curLeve, out charPropertyData))
        { 
            Debug.LogError("not find upleve char leve = " + curLeve);
            return;
        }

        int nItemCount = mUpPropertyItems.Count;
        int initCoinPercent = charStats.initCoinPercent;
        int initScorePercent = charStats.initScorePercent;
        int initHp = charStats.initHp;

        float maxhp = charStats.maxhp;
        float maxCoinPercent = charStats.maxCoinPercent;
        float maxScorePercent = charStats.maxScorePercent;
        float initSprintAddRate = (float)charStats.initSprintAddRate;

        ePropertyState propertyState = ePropertyState.ePropertyState_nor;

        bool isAdd = false;
        int addValue = 0;
        float curValue = 0;
        float curValueshow = 0;
        float nextValue = 0;
        float nextValueshow = 0;

        string curshow = string.Empty;
        string nextshow = string.Empty;

        for (int i = 0; i < nItemCount; ++ i)
        {
            // Every working value is reset per item, so a stat with no branch below passes empty
            // texts, zero bars and no arrow.
            isAdd = false;
            addValue = 0;
            curValue = 0;
            curValueshow = 0;
            nextValue = 0;
            nextValueshow = 0;
            curshow = string.Empty;
            nextshow = string.Empty;

            // The same i + 11 number keys the upgrade table nUpPorpertyData.
            propertyState = (ePropertyState)(i + 11);

            if (propertyState == ePropertyState.ePropertyState_hp)
            {
                // HP is shown as a raw number. Example: initHp 100 and nHpAdd 20 show "120"; with
                // an upgrade entry of 10 and maxhp 200, the next text is "130" and the next bar is
                // 130 / 200 = 0.65.
                int value = initHp + charPropertyData.nHpAdd;
                curshow = string.Empty + value;
                if (charStats.leve < charStats.maxLeve)
                {
                    nextValue = (float)value / maxhp;

                    // With no upgrade entry for this stat, the next text stays empty and isAdd
                    // stays false, so the item hides its arrow and next bar.
                    if (charPropertyData.nUpPorpertyData != null && charPropertyData.nUpPorpertyData.TryGetValue(i + 11, out addValue))
                    {
                        isAdd = true;
                        value += addValue;
                        nextshow = string.Empty + value;
                        nextValueshow = (float)value / maxhp;
                    }
                    else
                    {
                        nextshow = string.Empty;
                        nextValueshow = nextValue;
                    }
                }
                else
                {
                    // At max level the next text stays empty and the next bar value is full.
                    nextValue = 1.0f;
                    nextValueshow = 1.0f;
                }
            }
            else if (propertyState == ePropertyState.ePropertyState_coin)
            {
                // Coin and score values are stored in hundredths of a percent. Example: 250 is
                // shown as "2.5%".
                curValue = initCoinPercent + charPropertyData.nCoinAdd;
                curValueshow = (float)curValue / 100.0f;
                curshow = string.Empty + string.Format ("{0:G}", curValueshow) + "%";
                if (charStats.leve < charStats.maxLeve)
                {
                    nextValue = curValue / maxCoinPercent;
                    if (charPropertyData.nUpPorpertyData != null && charPropertyData.nUpPorpertyData.TryGetValue(i + 11, out addValue))
                    {
                        isAdd = true;
                        // In this branch curValueshow is overwritten with the next value, and that
                        // is what reaches the item's current bar.
                        curValue += addValue;
                        curValueshow = (float)curValue / 100.0f;
                        nextshow = string.Empty + string.Format ("{0:G}", curValueshow) + "%";
                        nextValueshow = curValue / maxCoinPercent;
                    }
                    else
                    {
                        nextshow = string.Empty;
                        nextValueshow = nextValue;
                    }
                }
                else
                {
                    nextValue = 1.0f;
                    nextValueshow = 1.0f;
                }
            }
            else if (propertyState == ePropertyState.ePropertyState_score)
            {
                curValue = initScorePercent + charPropertyData.nScoreAdd;
                curValueshow = (float)curValue / 100.0f;
                curshow = string.Empty + string.Format ("{0:G}", curValueshow) + "%";
                if (charStats.leve < charStats.maxLeve)
                {
                    nextValue = curValue / maxScorePercent;
                    if (charPropertyData.nUpPorpertyData != null && charPropertyData.nUpPorpertyData.TryGetValue(i + 11, out addValue))
                    {
                        isAdd = true;
                        curValue += addValue;
                        curValueshow = (float)curValue / 100.0f;
                        nextshow = string.Empty + string.Format ("{0:G}", curValueshow) + "%";
                        nextValueshow = curValue / maxScorePercent;
                    }
                    else
                    {
                        nextshow = string.Empty;
                        nextValueshow = nextValue;
                    }
                }
                else
                {
                    nextValue = 1.0f;
                    nextValueshow = 1.0f;
                }
            }
            else if (propertyState == ePropertyState.ePropertyState_sprintAddRate)
            {
            }
    
            // Stats with no branch, such as sprint rate, arrive here with the reset defaults.
            mUpPropertyItems[i].UpdatePropertyItem(curshow, nextshow, curValueshow, nextValueshow, isAdd);
        }

        UpdataUpLeveCost(charPropertyData);
    }

    /// <summary>
    /// Raises the level by one. It looks up the config row for the current level, requires every
    /// level-up prop, then tries to spend the currency. On success it takes the props, bumps the
    /// level, and refreshes the view, the money display, the save file and the statistics. If the
    /// currency is short, it asks for confirmation or buys directly; the purchase success handler
    /// calls this method again with a null sender.
    /// </summary>
    void OnClickUpLeveBtn(GameObject go)
    {
		bool isSuccess = false;

		if (mCurrentCharacterStats == null)
		{
			Debug.LogError("Current Character Status is null , check This.");
			return;
		}

        int curLeve = mCurrentCharacterStats.leve;
        // At max level the click does nothing.
        if (curLeve < mCurrentCharacterStats.maxLeve)
		{
            PlayerStats player = GameProfile.SharedInstance.Player;

			if (player == null)
			{
				Debug.LogError("Player is empty.");
				return;
			}

            UpLeveCharacterPropertyData charPropertyData = null;
            if (!LoadConfigMgr.Instance.mDicUpCharaterAddPropertyData.TryGetValue(curLeve, out charPropertyData))
            { 
                Debug.LogError("not find upleve char leve = " + curLeve);
                return;
            }
            
            // Props are checked before any currency is spent, so a missing prop leaves the
            // player's items untouched.
            if (!HasEnoughLevelUpProp(curLeve, charPropertyData))
            {
                return;
            }

            // Props are deducted only after the currency spend returns true.
            if (SubUpLeveCost(charPropertyData, player))
            { 
                doSubLevelUpProp(curLeve, charPropertyData, player);
                // The level rises before the redraws so they show the new level and that level's
                // config row.
                mCurrentCharacterStats.leve += 1;

                // 更新数据
                UpdataCharLeve(mCurrentCharacterStats);
                UpdataUpLeveProperty(mCurrentCharacterStats);
                mCurrentCharacterStats.UpdateCharacterData();
                WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
				AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false, 1f, 1f);

				// 保存本地数据
				GameProfile.SharedInstance.Serialize();

				// 数据统计
				var isLimited = 1;  // 1 永久 2限时
				if (mCurrentCharacterStats.limited)
				{
					isLimited = 2;
				}
				var hash = new HashtableHelp();
				hash.Add("method", "CharacterStatistics");
				hash.Add("appkey", GameProfile.appkey);
				hash.Add("CharacterUseProperties", isLimited);
				hash.Add("CharacterID", mCurrentCharacterStats.characterId);
				hash.Add("CharacterLevel", mCurrentCharacterStats.leve);
				DsTrack.mutableFlowNew (hash);
            }
            else
            {
                // differNum is the missing amount. Example: a cost of 500 with 320 owned gives
                // 180.
                int costItemID = 0;
                int costNum = 0;
                getCostMoneyInfo(charPropertyData, out costItemID, out costNum);
                
                PlayerStats state = GameProfile.SharedInstance.Player;
                int differNum = costNum - player.GetItemNum(costItemID);

                ItemData tItemData = null;
                if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(costItemID, out tItemData))
                { 
                    Debug.LogError("not find item id = " + costItemID);
                    return;
                }
				// 不显示确认标志的系统礼包更改为直接点击跳转支付
				if (shouldShowConfirmDialog(tItemData))
				{
	                string itemType = (tItemData.nItemType == (int)eItemType.ItemType_Coin) ? "金币" : "钻石";
	                // The handler clears the dialog delegate when it runs, so it fires once. On
	                // confirm, both purchase events are subscribed before the purchase starts.
	                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) => 
	                {
	                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
	                    if (isOk)
	                    {
	                        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
	                        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
	                        
	                        // The shop item is chosen by the cost's currency type and the missing
	                        // amount.
	                        string shopId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
	                        SkyNet.PurchaseProduct(shopId);
	                    }
	                    return;
	                };
	                 
	                CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + itemType + "才能升级角色," + 
	                    PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType)tItemData.nItemType, differNum) + "？");
				} else {
					// This path skips the dialog and passes -1 to the shop lookup instead of the
					// shortfall.
					SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
	                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
	                
	                differNum = -1;
	                string shopId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
	                SkyNet.PurchaseProduct(shopId);
				}
            }
        }
    }

	// 是否需要弹出价格确认窗口
	private bool shouldShowConfirmDialog(ItemData tItemData)
	{
		// Coin and diamond costs each ask PushGiftManager about level-up cost accounting for their
		// type, and a dialog appears only when it reports false. Any other item type always gets
		// the dialog.
		if (tItemData.nItemType == (int)eItemType.ItemType_Coin)
		{
			
			return !PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.LevelUpCost, Accounting_Prop_Type.Gold);
		}
		else if (tItemData.nItemType == (int)eItemType.ItemType_Diamond)
		{
			return !PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.LevelUpCost, Accounting_Prop_Type.Diamond);
		}
		return true;
	}

    /// <summary>
    /// Unsubscribes both handlers, credits the bought product, then retries the level-up so the new
    /// currency is spent at once. Because both handlers unsubscribe on either outcome, each
    /// purchase listens for a single result.
    /// </summary>
    private void OnSkyNetUpPropLeveSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
        PlayerStats playStates = GameProfile.SharedInstance.Player;
        playStates.AddSDKSuccessItem(productsId);

		OnClickUpLeveBtn(null);
    }

    /// <summary>
    /// Logs the failure and unsubscribes both handlers; the level is unchanged.
    /// </summary>
    private void OnSkyNetUpPropLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
    }

	/// <summary>
	/// For a limited character, this button unlocks it through RolePurchaseUtil and reopens the
	/// panel on success to redraw. Otherwise, below max level, it buys the max-level product:
	/// directly when PushGiftManager reports one-key accounting, else after a confirmation dialog.
	/// </summary>
	void OnClickKeyMaxUpLeveBtn(GameObject go)
	{
		if (mCurrentCharacterStats.limited)
		{
			RolePurchaseUtil.Instance.unlockCharacter(mCurrentCharacterStats,
				() =>
				{
					this.OpenRoleUnLockItemUI(mCurrentCharacterStats);
				},
				null);
		}
		else if (mCurrentCharacterStats != null && mCurrentCharacterStats.leve < mCurrentCharacterStats.maxLeve) 
		{
			if (PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.OneKeyMaxLevel, Accounting_Prop_Type.All))
			{
				ExcuteToBuy();
			} else {
				// 是否确认花费15元一键满级？
				CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) =>
		        {
		            CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
		            if (isOk)
					{
						ExcuteToBuy();
					}
					return;
		        };

		        CommonDialogMgr.Instance.OpenCommonDialogUI("是否确认花费15元升级" + mCurrentCharacterStats.displayName + "到满级？");	
			}
		}
	}

	/// <summary>
	/// The result arrives through OnSkyNetPurchaseMaxLevelSuccess, which matches this same product
	/// id.
	/// </summary>
	void ExcuteToBuy()
	{
		SkyNet.PurchaseProduct("9");	
	}

	/// <summary>
	/// Sets the level straight to maxLeve, redraws, plays a sound and records statistics. The save
	/// below runs even when no level changed.
	/// </summary>
	private void ExecToMaxUpLevel()
	{
		if (mCurrentCharacterStats != null && mCurrentCharacterStats.leve < mCurrentCharacterStats.maxLeve)
		{
			mCurrentCharacterStats.leve = mCurrentCharacterStats.maxLeve;
			UpdataCharLeve(mCurrentCharacterStats);
			UpdataUpLeveProperty(mCurrentCharacterStats);
			mCurrentCharacterStats.UpdateCharacterData();
			AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.OnKey2TopLevel, false, 1f, 1f);

			// 数据统计
			var isLimited = 1;  // 1 永久 2限时
			if (mCurrentCharacterStats.limited)
			{
				isLimited = 2;
			}

			var hash = new HashtableHelp();
			hash.Add("method", "CharacterStatistics");
			hash.Add("appkey", GameProfile.appkey);
			hash.Add("CharacterUseProperties", isLimited);
			hash.Add("CharacterID", mCurrentCharacterStats.characterId);
			hash.Add("CharacterLevel", mCurrentCharacterStats.leve);
			DsTrack.mutableFlowNew (hash);
		}

		// 保存本地数据
		GameProfile.SharedInstance.Serialize();
	}

    void OnClickOpenSpellsBtn(GameObject go)
    {
        if (NGUITools.GetActive(mSpellsDetailExplain))
        {
            NGUITools.SetActive(mSpellsDetailExplain, false);
        }
        else
        { 
            NGUITools.SetActive(mSpellsDetailExplain, true);
        }
    }

    /// <summary>
    /// Writes the level labels and fills skill rows in dictionary order, hiding unused rows.
    /// Example: three skills with five rows fill rows 0 to 2 and hide rows 3 and 4. With null
    /// spellsData the rows keep their previous state.
    /// </summary>
    void UpdataCharLeve(CharacterStats charStats)
    {
        int curLeve = charStats.leve;
        int maxLeve = charStats.maxLeve;
        mCharCurLeve.text = "Lv." + curLeve;
        mCharMaxLeve.text = "/最高" + maxLeve +  "级";

        int index = 0;
        if (charStats.spellsData != null)
        {
            // 填充角色已拥有的技能
            foreach (KeyValuePair<CHARACTER_SPELLS_TYPE, int> kv in charStats.spellsData)
            {
                mSpellsDesItems[index].UpdateSpellsDesItems(kv.Key, kv.Value);
                ++index;
            }

            // 剩余的技能描述全都关闭
            for (; index < mSpellsDesItems.Count; ++index)
            {
                mSpellsDesItems[index].CloseSpellsDesItems();
            }
        }
    }

    /// <summary>
    /// Price label and money icon appear only under GlobalConfig.IsMM, and showing them hides the
    /// button's own label. Hiding them under IsMM leaves that label as it was.
    /// </summary>
    void IsOneKeyMaxLevelShowPrice(bool bIsShow)
    {
        if (GlobalConfig.IsMM)
        {
            if (bIsShow)
                mKeyMaxUpBthLabel.gameObject.SetActive(false);
            mOneKeyMaxLevelPriceLabel.gameObject.SetActive(bIsShow);
            mMoneyIcon.gameObject.SetActive(bIsShow);
        }
        else
        {
            mOneKeyMaxLevelPriceLabel.gameObject.SetActive(false);
            mMoneyIcon.gameObject.SetActive(false);
        }
    }

	void setUpgradeBtnPosition (bool bHasProp)
	{
		this.mUpLeveBtn.transform.localPosition = bHasProp ? this.mUpgradeButtonWithProp.transform.localPosition : this.mUpgradeButtonNotProp.transform.localPosition;
	}

	void setPropItemPosition (CharacterLevelUpPropItemController item, bool bCenter)
	{
		item.transform.localPosition = bCenter ? this.mLevelUpPropItemCenter.localPosition : this.mLevelUpPropItemLeft.localPosition;
	}

    /// <summary>
    /// Chooses between the max-level layout and the cost layout by comparing the level fields of
    /// mCurrentCharacterStats.
    /// </summary>
    void UpdataUpLeveCost(UpLeveCharacterPropertyData propertyData)
	{
        //如果玩家等级已经最大等级，则不显示升级，显示已满级
		if (mCurrentCharacterStats.leve == mCurrentCharacterStats.maxLeve)
		{
			// The max-level badge appears only for permanent characters.
			NGUITools.SetActive(mLevelMaxIcon.gameObject, !mCurrentCharacterStats.limited);
			NGUITools.SetActive(mUpLeveBtn.gameObject, false);
			mCostItemNum.text = string.Empty;
			mKeyMaxUpBthLabel.gameObject.SetActive(true);
			mKeyMaxUpBthLabel.text = mCurrentCharacterStats.limited ? "永久拥有" : "已满级";
			IsOneKeyMaxLevelShowPrice(false);
			NGUITools.SetActive(mCostItemIcon.gameObject, false);
			mUpLeveBtn.GetComponent<UIButton>().isEnabled = false;
			mKeyMaxUpLeveBtn.GetComponent<UIButton>().isEnabled = mCurrentCharacterStats.limited;//限时角色可以点击查看
			NGUITools.SetActive(LevelUpPropObject, false);
			setUpgradeBtnPosition(false);
			foreach (var temObject in levelUpPropItems)
			{
				NGUITools.SetActive(temObject.gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive(mLevelMaxIcon.gameObject, false);
			mKeyMaxUpBthLabel.gameObject.SetActive(true);
			// Limited characters get the permanent-ownership label instead of the one-key price.
			if (mCurrentCharacterStats.limited)
			{

                mKeyMaxUpBthLabel.text = "永久拥有";
			}
			else
			{
				IsOneKeyMaxLevelShowPrice(true);
				mKeyMaxUpBthLabel.text = "一键满级";
			}

			NGUITools.SetActive(mCostItemIcon.gameObject, true);
	        mUpLeveBtn.GetComponent<UIButton>().isEnabled = true;
			mKeyMaxUpLeveBtn.GetComponent<UIButton>().isEnabled = true;
	        ItemData tItemData = null;
	        
	        int costItemID = 0;
	        int costNum = 0;
	        // The cost icon and count come from the row's coin-type entry. An unknown item id
	        // stops here, before the prop slots are refreshed.
	        getCostMoneyInfo(propertyData, out costItemID, out costNum);
	        if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(costItemID, out tItemData))
	        { 
	            Debug.LogError("not find item id = " + costItemID);
	            return;
	        }
	        
	        UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mCostItemIcon, tItemData.nItemIcon, false, false);
	        mCostItemNum.text = "x" + (costNum);

	        StartInitLevelUpPropItems(propertyData);
		}
	}

    /// <summary>
    /// Shows one slot per level-up-prop entry, up to the number of slots, then lays out by how many
    /// entries were found. Example: two entries show slot 1, put slot 0 left, show the separator
    /// and move the upgrade button. One entry centers slot 0 and hides slot 1; none hides the whole
    /// group. Entries beyond the slots are counted but not shown.
    /// </summary>
    void StartInitLevelUpPropItems(UpLeveCharacterPropertyData propertyData)
    {
        int length = 0;
        for (int i = 0; i < propertyData.nItemTypes.Length; i ++)
        {
			if (propertyData.nItemTypes[i] == (int)eItemType.ItemType_LevelUpProp)
            {
                
                if (length < levelUpPropItems.Length)
                {
                    NGUITools.SetActive(levelUpPropItems[length].gameObject,true);
                    levelUpPropItems[length].setData(propertyData.nItemPelriMex[i], propertyData.nCostItemNums[i]);
                }

                ++length;
            } 
        }

        if (length >= 2)
        {
            NGUITools.SetActive(LevelUpPropObject,true);
            NGUITools.SetActive(levelUpPropItems[1].gameObject,true);
            
			setPropItemPosition(levelUpPropItems[0],false);
            NGUITools.SetActive(mSplitIcon, true);
        
			setUpgradeBtnPosition(true);
        } else if (length == 1) {
            NGUITools.SetActive(LevelUpPropObject,true);
            NGUITools.SetActive(levelUpPropItems[1].gameObject,false);
            setPropItemPosition(levelUpPropItems[0],true);

            NGUITools.SetActive(mSplitIcon, false);
            
			setUpgradeBtnPosition(true);
        } else {
            NGUITools.SetActive(mSplitIcon, false);
            NGUITools.SetActive(LevelUpPropObject, false);
            NGUITools.SetActive(levelUpPropItems[1].gameObject,false);
            setUpgradeBtnPosition(false);
        }
    }

    /// <summary>
    /// Picks a shop id from the cost item's currency type and passes it with the cost to SubItem,
    /// whose result decides whether the level-up goes ahead. An unknown item leaves the shop id
    /// empty.
    /// </summary>
    bool SubUpLeveCost(UpLeveCharacterPropertyData tCharPropertyData, PlayerStats playState)
    {
        bool ret = false;
        
        int costItemID = 0;
        int costNum = 0;
        getCostMoneyInfo(tCharPropertyData, out costItemID, out costNum);

		string shopId = string.Empty;
		ItemData itemData = null;
		if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(costItemID, out itemData))
		{
			var itemType = (eItemType)itemData.nItemType;
			if (itemType == eItemType.ItemType_Coin)
			{
				shopId = 13 + string.Empty;
			} else if (itemType == eItemType.ItemType_Diamond)
			{
				shopId = 26 + string.Empty;
			}
		}
        ret = playState.SubItem(costItemID, costNum, shopId);
        return ret;
    }

    /// <summary>
    /// Reads the row's three arrays at the same index, so nItemPelriMex and nCostItemNums must be
    /// at least as long as nItemTypes. If several coin entries exist the last one wins; with none,
    /// both outputs stay 0.
    /// </summary>
    void getCostMoneyInfo (UpLeveCharacterPropertyData tCharPropertyData, out int id, out int num)
    {
        id = 0;
        num = 0;
        
        int[] tItemTypes = tCharPropertyData.nItemTypes;
        int[] tItemPelriMex = tCharPropertyData.nItemPelriMex;
        int[] tCostItemNums = tCharPropertyData.nCostItemNums;
        for (int i = 0; i < tItemTypes.Length; i ++)
        {
            if (tItemTypes[i] == (int)eItemType.ItemType_Coin)
            {
                id = tItemPelriMex[i];
                num = tCostItemNums[i];
            }
        }
    }

    /// <summary>
    /// Removes each level-up-prop entry by adding its negative cost. OnClickUpLeveBtn calls it only
    /// after the prop check and the currency spend succeed.
    /// </summary>
    void doSubLevelUpProp (int level, UpLeveCharacterPropertyData tCharPropertyData, PlayerStats player)
    {
        bool ret = false;
        
        int[] tItemTypes = tCharPropertyData.nItemTypes;
        int[] tItemPelriMex = tCharPropertyData.nItemPelriMex;
        int[] tCostItemNums = tCharPropertyData.nCostItemNums;
        for (int i = 0; i < tItemTypes.Length; i ++)
        {
            if (tItemTypes[i] == (int)eItemType.ItemType_LevelUpProp)
            {
                player.AddLevelUpPropCount(tItemPelriMex[i], -tCostItemNums[i]);
            }
        }
    }

    /// <summary>
    /// Stops at the first prop the player lacks. A row without prop entries passes.
    /// </summary>
    bool HasEnoughLevelUpProp (int level, UpLeveCharacterPropertyData tCharPropertyData)
    {
        bool ret = false;
        
        int[] tItemTypes = tCharPropertyData.nItemTypes;
        int[] tItemPelriMex = tCharPropertyData.nItemPelriMex;
        int[] tCostItemNums = tCharPropertyData.nCostItemNums;
        for (int i = 0; i < tItemTypes.Length; i ++)
        {
            if (tItemTypes[i] == (int)eItemType.ItemType_LevelUpProp)
            {
                if (!(HasEnoughLevelUpPropItem(tItemPelriMex[i], tCostItemNums[i])))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// A prop missing from the dictionary counts as 0. Example: needing 3 with 1 owned opens the
    /// info panel with a shortfall of 2 and returns false.
    /// </summary>
    bool HasEnoughLevelUpPropItem (int id, int num)
    {
		PlayerStats player = GameProfile.SharedInstance.Player;
		
		if (player == null)
		{
			Debug.LogError("Player is empty.");
			return false;
		}

        Dictionary<int, int> levelupPropNum = player.mLevelUpPropNum;
        int tNum = 0;
        levelupPropNum.TryGetValue(id, out tNum);
        if (tNum < num)
        {
            CharacterLevelUpPropItemInfoPanelController.Instance.ShowItemInfoPanel(id, num - tNum);
            return false;
        }
        
        return true;
    }
}
