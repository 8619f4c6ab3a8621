/*
 * Drives a character upgrade panel: it shows the character's level, spells, per-level stat bars
 * and next-level cost, and handles a single-level upgrade button and a one-key max-level button.
 * OpenRoleUnLockItemUI stores the CharacterStats that Update, both click handlers and the purchase
 * callbacks then read and change. A single upgrade checks level-up props, takes the coin cost,
 * removes the props, raises leve, redraws and saves the profile. If the coin cost cannot be taken,
 * it starts an SDK purchase whose success handler calls the click handler again. The one-key path
 * buys product "9", and the success event subscribed in OnEnable raises the level to maxLeve when
 * that id returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewRoleUnLockItemUI : MonoBehaviour
{
    public UILabel mCharCurLeve;
    public UILabel mCostItemNum;
    public UISprite mCostItemIcon;
    /// <summary>
    /// One description row per spell; UpdataCharLeve fills them in the order of spellsData and
    /// closes the unused ones, so it needs at least as many rows as the character has spells.
    /// </summary>
    public List<SpellsDesItem> mSpellsDesItems;
    /// <summary>
    /// Item i displays the stat whose ePropertyState value is ePropertyState_hp + i, so the list
    /// order must follow the enum order from that value.
    /// </summary>
    public List<UpPropertyItem> mUpPropertyItems;
    [SerializeField] UILabel mLimitLabel;
    [SerializeField] UILabel mLimitRestTime;
    public GameObject mUpLeveBtn;
    public GameObject mKeyMaxUpLeveBtn;
    public GameObject mSpellsDetailExplain;

    #region character level up prop

    /// <summary>
    /// Prop slots filled in order by StartInitLevelUpPropItems, which reads index 0 and index 1
    /// directly, so the array needs at least two entries.
    /// </summary>
    [SerializeField] CharacterLevelUpPropItemController[] levelUpPropItems;
    /// <summary>
    /// Marker transforms: only their local positions are used, copied onto the upgrade button and
    /// the first prop slot depending on how many props the level needs.
    /// </summary>
    [SerializeField] Transform mUpgradeButtonWithProp;
    [SerializeField] Transform mUpgradeButtonNotProp;
    [SerializeField] Transform mLevelUpPropItemLeft;
    [SerializeField] Transform mLevelUpPropItemCenter;
    [SerializeField] GameObject mSplitIcon;
    [SerializeField] GameObject LevelUpPropObject;

    #endregion

    [SerializeField] GameObject mPropertyPanel;
    [SerializeField] GameObject mSkillIcons;
    [SerializeField] GameObject mSkillItem1;
    [SerializeField] GameObject mSkillItem2;
    [SerializeField] UISprite mSkillIcon1;
    [SerializeField] UISprite mSkillIcon2;
    public UISprite mLevelMaxIcon;
    public UILabel mKeyMaxUpBthLabel;
    public UILabel mOneKeyMaxLevelPriceLabel;
    public UISprite mMoneyIcon;

    /// <summary>
    /// Set by OpenRoleUnLockItemUI. Update reads it every frame without a null check, so the panel
    /// has to be opened through that method before this object is active.
    /// </summary>
    private CharacterStats mCurrentCharacterStats = null;
    /// <summary>
    /// Listeners are attached once for the component's lifetime; the skill icons and the spell
    /// explanation toggle between the spell detail view and the property panel.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(mUpLeveBtn).onClick += OnClickUpLeveBtn;
        UIEventListener.Get(mKeyMaxUpLeveBtn).onClick += OnClickKeyMaxUpLeveBtn;
		UIEventListener.Get(mSkillIcons).onClick += OnClickSkillIcon;
		UIEventListener.Get(mSpellsDetailExplain).onClick += OnShowProperty;
    }
	
	void OnClickSkillIcon(GameObject go)
	{
        NGUITools.SetActive(mSpellsDetailExplain, true);
        NGUITools.SetActive(mPropertyPanel, false);
	}
	
	void OnShowProperty(GameObject go)
	{
        NGUITools.SetActive(mSpellsDetailExplain, false);
        NGUITools.SetActive(mPropertyPanel, true);
	}
	
    /// <summary>
    /// These handlers are attached only while the panel is enabled, so a max-level purchase that
    /// completes while the panel is hidden does not reach ExecToMaxUpLevel.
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

    private void OnSkyNetPurchaseMaxLevelSuccess(string productId)
    {
        // Only the id bought by ExcuteToBuy grants max level here; any other id is ignored because
        // coin purchases are handled by OnSkyNetUpPropLeveSuccess.
        if (productId == "9")
        {
            ExecToMaxUpLevel();
        }
        else
        {
            return;
        }
    }
    private void OnSkyNetPurchaseMaxLevelFailed(string productId)
    {
    }

    /// <summary>
    /// The stats are stored before UpdataRoleUnLockItemUI runs because UpdataUpLeveCost reads
    /// mCurrentCharacterStats rather than its argument. For limited characters, the countdown and
    /// limit labels are shown and the single upgrade button is hidden.
    /// </summary>
    public void OpenRoleUnLockItemUI(CharacterStats characterState)
    {
        NGUITools.SetActive(mLimitLabel.gameObject, characterState.limited);
        NGUITools.SetActive(mUpLeveBtn.gameObject, !characterState.limited);
        NGUITools.SetActive(mLimitRestTime.gameObject, characterState.limited);
        OnShowProperty(null);

        NGUITools.SetActive(gameObject, true);

        mCurrentCharacterStats = characterState;
        UpdataRoleUnLockItemUI(characterState);
    }

    void Update()
    {
        // Counts the remaining limited-ownership time in seconds as _limitEndTime minus the server
        // timestamp, and recomputes it every frame.
        if (mCurrentCharacterStats.limited)
        {
            int leftTime = (int)(mCurrentCharacterStats._limitEndTime - ServerTime.Instance.currentTimeStamp);
            // Once the end time has passed, the countdown label is hidden, but the text below is
            // still rewritten each frame.
            if (leftTime < 0)
                NGUITools.SetActive(mLimitRestTime.gameObject, false);

            // Integer division runs before FloorToInt. Example: leftTime 3725 gives hour 1, minute
            // (3725-3600)/60 = 2, second 5, displayed as 01:02:05.
            uint hour = (uint)Mathf.FloorToInt(leftTime / 3600);
            uint minute = (uint)Mathf.FloorToInt((leftTime - (hour * 3600)) / 60);
            uint second = (uint)leftTime % 60;

            // Values under 10 get a leading zero so each field always shows two digits.
            string strhour = hour < 10 ? "0" + hour : hour.ToString();
            string strminute = minute < 10 ? "0" + minute : minute.ToString();
            string strsecond = second < 10 ? "0" + second : second.ToString();

            mLimitRestTime.text = "有效时间:[FFFF00]" + strhour + ":" + strminute + ":" + strsecond;
        }
    }

    public void CloseRoleUnLockItemUI()
    {
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Public refresh entry: redraws the level label and spells first, then the stat bars and cost
    /// for the current leve.
    /// </summary>
    public void UpdataRoleUnLockItemUI(CharacterStats characterState)
    {
        UpdataCharLeve(characterState);
        UpdataUpLeveProperty(characterState);
    }

    /// <summary>
    /// Looks up the config row keyed by the current leve. The row supplies the adds for this level
    /// (nHpAdd, nCoinAdd, nScoreAdd) and an optional nUpPorpertyData map of increments that the
    /// next level would bring. If no row exists, it logs and returns before the cost refresh, so
    /// the cost UI keeps its previous state.
    /// </summary>
    void UpdataUpLeveProperty(CharacterStats charStats)
    {
        int characterState_leve = (int)charStats.leve;
        UpLeveCharacterPropertyData tUpLeveCharacterPropertyData = null;
        if (!LoadConfigMgr.Instance.mDicUpCharaterAddPropertyData.TryGetValue(characterState_leve, out tUpLeveCharacterPropertyData))
        {
            Debug.LogError("not find upleve char leve = " + characterState_leve);
            return;
        }

        int nUpPropertyItemCount = mUpPropertyItems.Count;
        int nOriCoinPercent = charStats.initCoinPercent;
        int nOriScorePercent = charStats.initScorePercent;
        int initHp = charStats.initHp;
        float maxHp = charStats.maxhp;
        float maxCoinPer = charStats.maxCoinPercent;
        float maxScorePer = charStats.maxScorePercent;
        int initSprintAddRate = charStats.initSprintAddRate;

        ePropertyState tePropertyState = ePropertyState.ePropertyState_nor;
        bool bIsUpgrade = false;
        int nUpgradeValue = 0;
        float fValue = 0.0f;
        float fPerValue = 0.0f;
        float percent = 0.0f;
        float nextPercent = 0.0f;
        string strValue = string.Empty;
        string nextStrValue = string.Empty;
        // up char item property
        for (int i = 0; i < nUpPropertyItemCount; ++i)
        {
            // Every per-item value is reset so that an item with no matching branch is drawn with
            // empty text and zero bars.
            bIsUpgrade = false;
            nUpgradeValue = 0;
            fValue = 0.0f;
            fPerValue = 0.0f;
            percent = 0.0f;
            nextPercent = 0.0f;
            strValue = string.Empty;
            nextStrValue = string.Empty;
            tePropertyState = (ePropertyState)(i + ePropertyState.ePropertyState_hp);
            if (tePropertyState == ePropertyState.ePropertyState_hp)
            {
                // Example: initHp 100 and nHpAdd 20 give "120" and, with maxHp 200, a bar of 0.6.
                // If the map holds 10 for this key, the next value shows "130" and 0.65.
                int nHpValue = initHp + tUpLeveCharacterPropertyData.nHpAdd;
                strValue = string.Empty + nHpValue;
                // At max level, both bars are pinned full and the next-level text stays empty.
                if (charStats.leve < charStats.maxLeve)
                {
                    percent = nHpValue / maxHp;
                    // If the map has no key for this stat, the stat does not grow at the next
                    // level: the next bar equals the current bar and the upgrade arrow flag stays
                    // false.
                    if (tUpLeveCharacterPropertyData.nUpPorpertyData != null && tUpLeveCharacterPropertyData.nUpPorpertyData.TryGetValue(i + (int)ePropertyState.ePropertyState_hp, out nUpgradeValue))
                    {
                        bIsUpgrade = true;
                        nHpValue += nUpgradeValue;
                        nextStrValue = string.Empty + nHpValue;
                        nextPercent = nHpValue / maxHp;
                    }
                    else
                    {
                        nextStrValue = string.Empty;
                        nextPercent = percent;
                    }
                }
                else
                {
                    percent = 1.0f;
                    nextPercent = 1.0f;
                }
            }
            else if (tePropertyState == ePropertyState.ePropertyState_coin)
            {
                // Coin values are in hundredths of a percent. Example: 500 + 250 = 750, shown as
                // "7.5%" because {0:G} drops trailing zeros; with maxCoinPercent 1500, the bar is
                // 0.5.
                fValue = nOriCoinPercent + tUpLeveCharacterPropertyData.nCoinAdd;
                fPerValue = fValue / 100.0f;
                strValue = string.Empty + string.Format("{0:G}", fPerValue) + "%";
                if (charStats.leve < charStats.maxLeve)
                {
                    percent = fValue / maxCoinPer;
                    if (tUpLeveCharacterPropertyData.nUpPorpertyData != null && tUpLeveCharacterPropertyData.nUpPorpertyData.TryGetValue(i + (int)ePropertyState.ePropertyState_hp, out nUpgradeValue))
                    {
                        bIsUpgrade = true;
                        fValue += (float)nUpgradeValue;
                        fPerValue = fValue / 100.0f;
                        nextStrValue = string.Empty + string.Format("{0:G}", fPerValue) + "%";
                        nextPercent = fValue / maxCoinPer;
                    }
                    else
                    {
                        nextStrValue = string.Empty;
                        nextPercent = percent;
                    }
                }
                else
                {
                    percent = 1.0f;
                    nextPercent = 1.0f;
                }
            }
            else if (tePropertyState == ePropertyState.ePropertyState_score)
            {
                // Score uses the same hundredths scheme and bar ratio as coin, with nScoreAdd and
                // maxScorePercent.
                fValue = nOriScorePercent + tUpLeveCharacterPropertyData.nScoreAdd;
                fPerValue = fValue / 100.0f;
                strValue = string.Empty + string.Format("{0:G}", fPerValue) + "%";
                if (charStats.leve < charStats.maxLeve)
                {
                    percent = fValue / maxScorePer;
                    if (tUpLeveCharacterPropertyData.nUpPorpertyData != null && tUpLeveCharacterPropertyData.nUpPorpertyData.TryGetValue(i + (int)ePropertyState.ePropertyState_hp, out nUpgradeValue))
                    {
                        bIsUpgrade = true;
                        fValue += (float)nUpgradeValue;
                        fPerValue = fValue / 100.0f;
                        nextStrValue = string.Empty + string.Format("{0:G}", fPerValue) + "%";
                        nextPercent = fValue / maxScorePer;
                    }
                    else
                    {
                        nextStrValue = string.Empty;
                        nextPercent = percent;
                    }
                }
                else
                {
                    percent = 1.0f;
                    nextPercent = 1.0f;
                }
            }
            else if (tePropertyState == ePropertyState.ePropertyState_sprintAddRate)
            {
            }
            // Each item in mUpPropertyItems is refreshed, including the sprint item, which gets
            // the reset values because its branch computes nothing.
            mUpPropertyItems[i].UpdatePropertyItem(strValue, nextStrValue, percent, nextPercent, bIsUpgrade);
        }

        // update char leve up cost
        UpdataUpLeveCost(tUpLeveCharacterPropertyData);
    }

    /// <summary>
    /// Also called with null from OnSkyNetUpPropLeveSuccess to retry after coins are bought.
    /// Nothing happens when the character is already at maxLeve.
    /// </summary>
    void OnClickUpLeveBtn(GameObject go)
    {
        bool bIsEnough = false;
        if (mCurrentCharacterStats == null)
        {
            Debug.LogError("Current Character Status is null , check This.");
            return;
        }

        int iCurCharLeve = (int)mCurrentCharacterStats.leve;
        if (iCurCharLeve < mCurrentCharacterStats.maxLeve)
        {
            PlayerStats player = GameProfile.SharedInstance.Player;
            if (null == player)
            {
                Debug.LogError("Player is empty.");
                return;
            }

            UpLeveCharacterPropertyData tCharPropertyData = null;
            if (!LoadConfigMgr.Instance.mDicUpCharaterAddPropertyData.TryGetValue(iCurCharLeve, out tCharPropertyData))
            {
                Debug.LogError("not find upleve char leve = " + iCurCharLeve);
                return;
            }

            // Props are checked before coins are taken, so a missing prop only opens its info
            // panel and nothing is spent.
            if (!HasEnoughLevelUpProp(iCurCharLeve, tCharPropertyData))
                return;

            // Coins are taken before props are removed; if SubItem reports failure, the props are
            // left untouched and the purchase path below runs instead.
            bIsEnough = SubUpLeveCost(tCharPropertyData, player);
            if (bIsEnough)
            {
                doSubLevelUpProp(iCurCharLeve, tCharPropertyData, player);

                // leve is raised only after both costs are paid; UpdataUpLeveProperty then reads
                // the config row for the new level.
                mCurrentCharacterStats.leve++;
                UpdataCharLeve(mCurrentCharacterStats);
                UpdataUpLeveProperty(mCurrentCharacterStats);

                mCurrentCharacterStats.UpdateCharacterData();
                WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);
                GameProfile.SharedInstance.Serialize();
                // The tracking event records 1 for an owned character and 2 for a limited one,
                // together with the id and the new level.
                int type = 1;
                if (mCurrentCharacterStats.limited)
                {
                    type = 2;
                }
                HashtableHelp ht = new HashtableHelp();
                ht.Add("method", "CharacterStatistics");
                ht.Add("appkey", GameProfile.appkey);
                ht.Add("CharacterUseProperties", type);
                ht.Add("CharacterID", mCurrentCharacterStats.characterId);
                ht.Add("CharacterLevel", mCurrentCharacterStats.leve);
                DsTrack.mutableFlowNew(ht);
            }
            else
            {
                //对接炫彩包 1.1 查看提示，是否需要，需要则弹提示，不需要直接弹充值
                int costMoneyId = 0;
                int costCount = 0;
                getCostMoneyInfo(tCharPropertyData, ref costMoneyId, ref costCount);
                PlayerStats ps = GameProfile.SharedInstance.Player;
                // Shortfall in the coin currency. Example: cost 500 with 320 held gives differNum
                // 180, which is used in the prompt and to pick a shop item.
                int differNum = costCount - player.GetItemNum(costMoneyId);

                ItemData tItemData = null;
                //根据物品ID，从物品表里拿出相关数据
                if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(costMoneyId, out tItemData))
                {
                    Debug.LogError("not find item id = " + costMoneyId);
                    return;
                }

                if (shouldShowConfirmDialog(tItemData))
                {
                    string tips = tItemData.nItemType == 1 ? "金币" : "钻石";
                    // The handler clears the shared delegate when it fires, so it runs once and is
                    // not called again on the next use of the common dialog.
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) =>
                    {
                        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                        if (isOk)
                        {
                            // Both purchase handlers are attached only once the user confirms;
                            // each one removes both handlers when it runs.
                            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
                            string shopItemID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                            SkyNet.PurchaseProduct(shopItemID);
                        }
                    };
                    CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + tips + "才能升级角色," + PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType)tItemData.nItemType, differNum) + "？");
                }
                else
                {
                    SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                    SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
                    // Without the confirmation dialog, -1 is passed to GetShopItemIDByCount in
                    // place of the shortfall.
                    differNum = -1;
                    string shopItemID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                    SkyNet.PurchaseProduct(shopItemID);
                }
            }
        }
    }

    /// <summary>
    /// Returns false (no dialog) only when showMaxAccountingByAction returns true for the matching
    /// currency. Item types other than coin and diamond always ask.
    /// </summary>
    bool shouldShowConfirmDialog(ItemData tItemData)
    {
        if (tItemData.nItemType == (int)eItemType.ItemType_Coin)
        {
            return PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.LevelUpCost, Accounting_Prop_Type.Gold) ? false : true;
        }
        else if (tItemData.nItemType == (int)eItemType.ItemType_Diamond)
        {
            return PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.LevelUpCost, Accounting_Prop_Type.Diamond) ? false : true;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Records the bought product on the player, then repeats the upgrade click. If the balance is
    /// still short, that call starts another purchase.
    /// </summary>
    void OnSkyNetUpPropLeveSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
        PlayerStats player = GameProfile.SharedInstance.Player;
        player.AddSDKSuccessItem(productsId);
        OnClickUpLeveBtn(null);
    }

    /// <summary>
    /// Logs the failure to analytics and removes both handlers, so a later unrelated purchase
    /// success does not trigger an upgrade retry.
    /// </summary>
    void OnSkyNetUpPropLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
    }

    /// <summary>
    /// For limited characters, this button unlocks the character permanently through
    /// RolePurchaseUtil, and the success callback reopens the panel to redraw it. Otherwise it
    /// offers a purchase to max level while below maxLeve.
    /// </summary>
    void OnClickKeyMaxUpLeveBtn(GameObject go)
    {
        if (mCurrentCharacterStats.limited)
        {
            RolePurchaseUtil.Instance.unlockCharacter(mCurrentCharacterStats,
                () =>
                {
                    OpenRoleUnLockItemUI(mCurrentCharacterStats);
                }, null, null);
            return;
        }

        if (mCurrentCharacterStats != null && mCurrentCharacterStats.leve < mCurrentCharacterStats.maxLeve)
        {
            // When showMaxAccountingByAction returns true, the purchase starts with no
            // confirmation.
            if (PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.OneKeyMaxLevel, Accounting_Prop_Type.All))
            {
                ExcuteToBuy();
            }
            else
            {
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) =>
                {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                    if (isOk)
                    {
                        ExcuteToBuy();
                    }
                };
                // The prompt text switches to an alternate wording when xiaoBaoType is
                // jiaQiangBan.
                string dialogLab = "是否确认花费15元升级";
                if (GlobalConfig.xiaoBaoType == GlobalConfig.XiaoBaoType.jiaQiangBan)
                {
                    dialogLab = "是否确认花费10元升级";
                }

                CommonDialogMgr.Instance.OpenCommonDialogUI(dialogLab + mCurrentCharacterStats.displayName + "到满级？");
            }
        }
    }

    /// <summary>
    /// Only starts the purchase; the level change happens later in OnSkyNetPurchaseMaxLevelSuccess,
    /// which matches this same id.
    /// </summary>
    private void ExcuteToBuy()
    {
        SkyNet.PurchaseProduct("9");
    }

    /// <summary>
    /// Jumps leve straight to maxLeve and redraws. The profile is serialized even when the
    /// character was already at max level.
    /// </summary>
    private void ExecToMaxUpLevel()
    {
        if (mCurrentCharacterStats != null && mCurrentCharacterStats.leve < mCurrentCharacterStats.maxLeve)
        {
            mCurrentCharacterStats.leve = mCurrentCharacterStats.maxLeve;
            UpdataCharLeve(mCurrentCharacterStats);
            UpdataUpLeveProperty(mCurrentCharacterStats);

            mCurrentCharacterStats.UpdateCharacterData();
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.OnKey2TopLevel);
            int type = 1;
            if (mCurrentCharacterStats.limited)
            {
                type = 2;
            }
            HashtableHelp ht = new HashtableHelp();
            ht.Add("method", "CharacterStatistics");
            ht.Add("appkey", GameProfile.appkey);
            ht.Add("CharacterUseProperties", type);
            ht.Add("CharacterID", mCurrentCharacterStats.characterId);
            ht.Add("CharacterLevel", mCurrentCharacterStats.leve);
            DsTrack.mutableFlowNew(ht);
        }

        GameProfile.SharedInstance.Serialize();
    }

    void UpdataCharLeve(CharacterStats charStats)
    {
        int curLeve = (int)charStats.leve;
        int maxLeve = (int)charStats.maxLeve;
        // Example: leve 3 and maxLeve 10 are shown as "Lv.3/10".
        mCharCurLeve.text = "Lv." + curLeve + "/" + maxLeve;

        // des item 
        int iCount = 0;
        if (charStats.spellsData != null)
        {
            foreach (KeyValuePair<CHARACTER_SPELLS_TYPE, int> data in charStats.spellsData)
            {
                mSpellsDesItems[iCount].UpdateSpellsDesItems(data.Key, data.Value);
                ++iCount;

                CharacterSpellsData tCharacterSpellsData = null;
                if (LoadConfigMgr.Instance.mDicCharacterSpellsData.TryGetValue(data.Key, out tCharacterSpellsData))
                {
                    // iCount has already been incremented, so 1 means the first spell and 2 the
                    // second; only two skill icons exist, and later spells get no icon.
                    if (iCount == 1)
                    {
                        mSkillIcon1.spriteName = tCharacterSpellsData.icon;
                    }
                    else if (iCount == 2)
                    {
                        mSkillIcon2.spriteName = tCharacterSpellsData.icon;
                    }
                }
            }
            // Rows beyond the character's spell count are closed so that stale spells from a
            // previously shown character disappear.
            for (; iCount < mSpellsDesItems.Count; ++iCount)
            {
                mSpellsDesItems[iCount].CloseSpellsDesItems();
            }
        }
        // With one spell, the first icon is centred and the second is hidden; otherwise the first
        // icon moves to x = -50 to sit beside the second.
        if (charStats.spellsData.Count == 1)
        {
            mSkillItem1.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(mSkillItem2.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(mSkillItem2.gameObject, true);
            mSkillItem1.transform.localPosition = new Vector3(-50, 0, 0);
        }
    }

    /// <summary>
    /// The price label and money icon appear only when GlobalConfig.IsMM is set; showing the price
    /// hides the button's text label.
    /// </summary>
    void IsOneKeyMaxLevelShowPrice(bool bIsShow)
    {
        if (GlobalConfig.IsMM)
        {
            if (bIsShow)
            {
                mKeyMaxUpBthLabel.gameObject.SetActive(false);
            }
            mOneKeyMaxLevelPriceLabel.gameObject.SetActive(bIsShow);
            mMoneyIcon.gameObject.SetActive(bIsShow);
        }
        else
        {
            mOneKeyMaxLevelPriceLabel.gameObject.SetActive(false);
            mMoneyIcon.gameObject.SetActive(false);
        }
    }

    private void setUpgradeBtnPosition(bool bHasProp)
    {
        mUpLeveBtn.transform.localPosition = bHasProp ? mUpgradeButtonWithProp.transform.localPosition 
                                                      : mUpgradeButtonNotProp.transform.localPosition;
    }

    private void setPropItemPosition(CharacterLevelUpPropItemController item, bool bCenter)
    {
        item.transform.localPosition = bCenter ? mLevelUpPropItemCenter.localPosition 
                                               : mLevelUpPropItemLeft.localPosition;
    }

    /// <summary>
    /// Checks the level against mCurrentCharacterStats, not against the argument. At max level, it
    /// hides the cost, props and upgrade button. Below max level, it shows the coin cost and fills
    /// the prop slots.
    /// </summary>
    void UpdataUpLeveCost(UpLeveCharacterPropertyData propertyData)
    {
        if (mCurrentCharacterStats.leve == mCurrentCharacterStats.maxLeve)
        {
            NGUITools.SetActive(mLevelMaxIcon.gameObject, !mCurrentCharacterStats.limited);
            NGUITools.SetActive(mUpLeveBtn.gameObject, false);
            mCostItemNum.text = string.Empty;
            mKeyMaxUpBthLabel.gameObject.SetActive(true);
            mKeyMaxUpBthLabel.text = mCurrentCharacterStats.limited ? "永久拥有" : "已满级";
            IsOneKeyMaxLevelShowPrice(false);
            NGUITools.SetActive(mCostItemIcon.gameObject, false);
            mUpLeveBtn.GetComponent<UIButton>().isEnabled = false;
            // At max level, the one-key button stays enabled only for limited characters, whose
            // click goes to the permanent unlock.
            mKeyMaxUpLeveBtn.GetComponent<UIButton>().isEnabled = mCurrentCharacterStats.limited;
            NGUITools.SetActive(LevelUpPropObject, false);
            setUpgradeBtnPosition(false);

            foreach (CharacterLevelUpPropItemController itemController in levelUpPropItems)
            {
                NGUITools.SetActive(itemController.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(mLevelMaxIcon.gameObject, false);
            mKeyMaxUpBthLabel.gameObject.SetActive(true);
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
            int curCostMoneyId = 0; // current level up cost coin or money id
            int curCostCount = 0; // current level up cost money count
            // The displayed cost is the coin entry found by getCostMoneyInfo; its item config
            // supplies the icon.
            getCostMoneyInfo(propertyData, ref curCostMoneyId, ref curCostCount);
            if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(curCostMoneyId, out tItemData))
            {
                Debug.LogError("not find item id = " + curCostMoneyId);
                return;
            }
            UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mCostItemIcon, tItemData.nItemIcon);
            mCostItemNum.text = "x" + curCostCount;

            StartInitLevelUpPropItems(propertyData);
        }
    }

    /// <summary>
    /// Walks the cost entries and fills slots in order for each level-up prop entry. Entries beyond
    /// the slot count are still counted but not displayed. Two or more props use the left slot
    /// position with a split icon, one prop is centred, and zero hides the prop group.
    /// </summary>
    private void StartInitLevelUpPropItems(UpLeveCharacterPropertyData propertyData)
    {
        int propCount = 0;
        for (int i = 0; i < propertyData.nItemTypes.Length; i++)
        {
            if (propertyData.nItemTypes[i] == (int)eItemType.ItemType_LevelUpProp)
            {
                if (propCount < levelUpPropItems.Length)
                {
                    NGUITools.SetActive(levelUpPropItems[propCount].gameObject, true);
                    levelUpPropItems[propCount].setData(propertyData.nItemPelriMex[i], propertyData.nCostItemNums[i]);
                }
                propCount++;
            }
        }

        if (propCount >= 2)
        {
            NGUITools.SetActive(LevelUpPropObject, true);
            NGUITools.SetActive(levelUpPropItems[1].gameObject, true);
            setPropItemPosition(levelUpPropItems[0], false);
            NGUITools.SetActive(mSplitIcon, true);
            setUpgradeBtnPosition(true);
        }
        else if (propCount == 1)
        {
            NGUITools.SetActive(LevelUpPropObject, true);
            NGUITools.SetActive(levelUpPropItems[1].gameObject, false);
            setPropItemPosition(levelUpPropItems[0], true);
            NGUITools.SetActive(mSplitIcon, false);
            setUpgradeBtnPosition(true);
        }
        else // ==0
        {
            NGUITools.SetActive(mSplitIcon, false);
            NGUITools.SetActive(LevelUpPropObject, false);
            NGUITools.SetActive(levelUpPropItems[1].gameObject, false);
            setUpgradeBtnPosition(false);
        }
    }

    /// <summary>
    /// Tags the subtraction with a shoot type for gold or diamond, and an empty tag for other
    /// currencies. It returns SubItem's result, which OnClickUpLeveBtn treats as "cost paid".
    /// </summary>
    bool SubUpLeveCost(UpLeveCharacterPropertyData tCharPropertyData, PlayerStats playState)
    {
        bool bIsEnough = false;
        int curCostMoneyId = 0; // current level up cost coin or money id
        int curCostCount = 0; // current level up cost money count

        getCostMoneyInfo(tCharPropertyData, ref curCostMoneyId, ref curCostCount); 

        string shootType = string.Empty;
        ItemData tItemData = null;

        if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(curCostMoneyId, out tItemData))
        {
            eItemType type = (eItemType)tItemData.nItemType;
            if (type == eItemType.ItemType_Coin)
            {
                shootType = (int)GA_Command_ShootType.EItemType_Gold + string.Empty;
            }
            else if (type == eItemType.ItemType_Diamond)
            {
                shootType = (int)GA_Command_ShootType.EItemType_Diamond + string.Empty;
            }
        }

        bIsEnough = playState.SubItem(curCostMoneyId, curCostCount,
                                      shootType,
                                      string.Empty);
        return bIsEnough;
    }
    
    /// <summary>
    /// nItemTypes, nItemPelriMex and nCostItemNums are parallel arrays sharing indices. The coin
    /// entry supplies id and num; if several exist the last one wins, and if none exists the
    /// caller's values are left unchanged.
    /// </summary>
    void getCostMoneyInfo(UpLeveCharacterPropertyData tCharPropertyData, 
                          ref int id, ref int num)
    {
        int[] type = tCharPropertyData.nItemTypes;
        int[] itemPelrimex = tCharPropertyData.nItemPelriMex;
        int[] itemCounts = tCharPropertyData.nCostItemNums;

        for (int i = 0; i < type.Length; i++)
        {
            if (type[i] == (int)eItemType.ItemType_Coin)
            {
                id = itemPelrimex[i];
                num = itemCounts[i];
            }
        }
    }

    /// <summary>
    /// Removes each prop by passing its negated count to AddLevelUpPropCount. It runs only after
    /// HasEnoughLevelUpProp passed and the coin cost was taken.
    /// </summary>
    void doSubLevelUpProp(int level, UpLeveCharacterPropertyData tCharPropertyData, PlayerStats player)
    {
        bool bIsEnough = false;
        int[] type = tCharPropertyData.nItemTypes;
        int[] itemPelrimex = tCharPropertyData.nItemPelriMex;
        int[] itemCounts = tCharPropertyData.nCostItemNums;

        for (int i = 0; i < type.Length; i++)
        {
            if (type[i] == (int)eItemType.ItemType_LevelUpProp)
            {
                player.AddLevelUpPropCount(itemPelrimex[i], -itemCounts[i]);
            }
        }
    }

    /// <summary>
    /// Returns false at the first prop the player lacks, so only that prop's info panel is shown.
    /// It returns true when the level needs no props.
    /// </summary>
    bool HasEnoughLevelUpProp(int level, UpLeveCharacterPropertyData tCharPropertyData)
    {
        bool bIsEnough = false;
        int[] type = tCharPropertyData.nItemTypes;
        int[] itemPelrimex = tCharPropertyData.nItemPelriMex;
        int[] itemCounts = tCharPropertyData.nCostItemNums;

        for (int i = 0; i < type.Length; i++)
        {
            if (type[i] == (int)eItemType.ItemType_LevelUpProp)
            {
                if (!HasEnoughLevelUpPropItem(itemPelrimex[i], itemCounts[i]))
                    return false;
            }
        }

        return true;
    }

    bool HasEnoughLevelUpPropItem(int id, int num)
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (null == player)
        {
            Debug.LogError("Player is empty.");
            return false;
        }
        Dictionary<int, int> tLevelUpPropNum = player.mLevelUpPropNum;

        int hasCount = 0;
        // A prop missing from the dictionary leaves hasCount at 0. Example: needing 3 with 1 held
        // opens the info panel for that id with a shortfall of 2.
        tLevelUpPropNum.TryGetValue(id, out hasCount);

        if (hasCount < num)
        {
            CharacterLevelUpPropItemInfoPanelController.Instance.ShowItemInfoPanel(id, num - hasCount);
            return false;
        }
        return true;
    }
}
