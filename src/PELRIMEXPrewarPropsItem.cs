/*
 * Drives one entry in the prop lists, in one of two modes: OpenPrewarPropsItem binds it as a
 * buyable pre-battle prop drawn by UpdataPrewarPropUI, and OpenPropsItem binds it as a levelable
 * prop drawn by UpdataPropUI, each mode choosing which of the two buttons is visible. A click
 * first tries to deduct the configured cost from the player's items. If that fails, it works out
 * the shortfall, may ask for confirmation, and starts a store purchase through SkyNet. The
 * purchase handlers are attached to the static SkyNetSDKController events for one purchase and
 * detach themselves; the success handlers repeat the payment step and redraw the entry.
 */
using UnityEngine;

public class PELRIMEXPrewarPropsItem : MonoBehaviour
{
    public UISprite mItemSprite;
    public UILabel mItemNum;
    public UILabel mLevel;
    public UILabel mNameLabel;
    public UILabel mExplaneLabel;
    public UISprite mCircleSprite;
    public GameObject mBuyBtn;
    public GameObject mLeveBtn;
    public ComonCostItem mCostPropItem;
    /// <summary>
    /// Set by OpenPrewarPropsItem; the buy path and UpdataPrewarPropUI do nothing while it is null.
    /// </summary>
    private PrewarPropsData mPrewarPropData;
    /// <summary>
    /// Set by OpenPropsItem; the level-up path reads it, and UpdataPropUI returns early while it is
    /// null.
    /// </summary>
    private PropBaseData mPropBaseData;

    /// <summary>
    /// Written by UpdataUpPropLeveUI whenever the cost item is found in the item table: a coin cost
    /// gives the coin state, any other type the diamond state.
    /// </summary>
    ePELRIMEXShopDataState _mState;
    /// <summary>
    /// Listeners are added once per component, so the entry can be rebound by either Open method
    /// without stacking click handlers.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(mBuyBtn).onClick += OnClickBuyBtn;
        UIEventListener.Get(mLeveBtn).onClick += OnClickLeveBtn;
    }

    /// <summary>
    /// Returns false when the bound data or config is null, there is no player, or SubItem refuses
    /// the deduction. On success it grants the prop (prop 1010 opens the mystery box through the
    /// manager instead), plays the purchase sound, refreshes the money display and logs the item
    /// flow.
    /// </summary>
    private bool DeductCostItem(PrewarPropConfigData tmpConfigData)
    {//一个道具的
        bool tbDecuctSuccess = false;
        if (mPrewarPropData != null && tmpConfigData != null)
        {
            PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
            if (tPlayerStatsData != null)
            {
                // The tracking tag passed to SubItem stays empty unless the currency is found in
                // the item table and is a coin, in which case it is "14".
                string tTrackString = string.Empty;
                ItemData tItemData = null;
                if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(tmpConfigData.nCurrencyID, out tItemData))
                {
                    eItemType tItemType = (eItemType)tItemData.nItemType;
                    if (tItemType == eItemType.ItemType_Coin)
                    {
                        tTrackString = 14 + string.Empty;
                    }
                }
                tbDecuctSuccess = tPlayerStatsData.SubItem(tmpConfigData.nCurrencyID, tmpConfigData.nCurrencyNum, tTrackString);
            }
            if (tbDecuctSuccess)
            {
                if (mPrewarPropData.nPropsID == 1010)
                {//3级战前道具
                    PELRIMEXPrewarPropsMgr.Instance.OpenMysteryBox();
                }
                else
                {
                    // Adds exactly one to the owned count. UpdataPropUI only redraws when this
                    // entry also holds mPropBaseData; the buy path redraws the prewar view
                    // separately through UpdataPrewarPropUI.
                    tPlayerStatsData = GameProfile.SharedInstance.Player;
                    if (tPlayerStatsData != null)
                    {
                        tPlayerStatsData.ChangePropsCount(mPrewarPropData.nPropsID, 1);
                    }
                    UpdataPropUI();
                    GameProfile.SharedInstance.Serialize();
                }
                // The sound, money refresh and item-flow log run for both the mystery box branch
                // and the regular prop branch, but only the regular branch saves the profile here.
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false, 1f, 1f);
                WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

                DsTrack.ItemFlow("2", mPrewarPropData.nPropsID.ToString(), mPrewarPropData.nPropsNum.ToString(), "1", "20002", string.Empty, "0");//记录消耗游戏币的道具流向
            }
        }

        return tbDecuctSuccess;
    }
    /// <summary>
    /// Pays immediately when possible. Otherwise it computes the shortfall as price minus holdings,
    /// so a price of 300 with 120 held gives 180, and routes the player to the store.
    /// </summary>
    private void OnClickBuyBtn(GameObject go)
    {
        if (mPrewarPropData == null)
        {
            return;
        }

        bool isDeductSuccess = false;
        PrewarPropConfigData tmpConfigData = mPrewarPropData.configData;
        isDeductSuccess = DeductCostItem(tmpConfigData);

        // Prop 1001 turns the start-button effect on whether or not payment succeeded;
        // SetStartGameButtonEffectShow still hides it when the blessing label is empty.
        if (tmpConfigData.nPropID == 1001)
        {
            PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.SetStartGameButtonEffectShow(true);
        }

        if (!isDeductSuccess)//扣除失败
        {
            PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
            int differNum = tmpConfigData.nCurrencyNum - tPlayerStatsData.GetItemNum(tmpConfigData.nCurrencyID);

            ItemData tItemData = null;
            // An unknown currency ID stops here after logging, so no purchase is started.
            if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(tmpConfigData.nCurrencyID, out tItemData))
            {
                Debug.LogError("not find item id = " + tmpConfigData.nCurrencyID);
                return;
            }

            // With the dialog, the real shortfall picks the shop item and fills the prompt;
            // without it, the shortfall is replaced by -1 before the shop lookup.
            if (shouldShowConfirmDialog(tItemData))
            {
                // Any currency type other than coin is labelled as diamonds in the prompt.
                string tItemName = tItemData.nItemType == (int)eItemType.ItemType_Coin ? "金币" : "钻石";
                // The callback clears the shared mOnClickDelegate before acting, so it runs once.
                // The purchase events are only subscribed after OK, so cancelling leaves no
                // handlers attached.
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate (bool isOk)
                {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                    if (isOk)
                    {
                        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetBuyPrewarPropSuccess;
                        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetBuyPrewarPropFailed;

                        string tShopItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                        SkyNet.PurchaseProduct(tShopItemId);
                    }
                };

                CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + tItemName + "才能购买此道具,"+ PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType)tItemData.nItemType, differNum) + "？");
            }
            else
            {
                differNum = -1;
                SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetBuyPrewarPropSuccess;
                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetBuyPrewarPropFailed;
                string tShopItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                SkyNet.PurchaseProduct(tShopItemId);
            }
        }
        else
        {
            // After a direct payment the prewar view is redrawn to show the new count.
            UpdataPrewarPropUI();
        }
    }

    /// <summary>
    /// Returns false, skipping the prompt, when PushGiftManager reports true for the Prewar action
    /// with the matching currency (gold or diamond); any other currency type always prompts.
    /// </summary>
    private bool shouldShowConfirmDialog(ItemData tItemData)
    {
        if (tItemData.nItemType == (int)eItemType.ItemType_Coin)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Prewar, Accounting_Prop_Type.Gold);
        }
        else if (tItemData.nItemType == (int)eItemType.ItemType_Diamond)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Prewar, Accounting_Prop_Type.Diamond);
        }
        return true;
    }

    /// <summary>
    /// Same rule as shouldShowConfirmDialog, but for the Skill action used by level-ups.
    /// </summary>
    private bool shouldShowLevelUpConfirmDialog(ItemData tItemData)
    {
        if (tItemData.nItemType == (int)eItemType.ItemType_Coin)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Skill, Accounting_Prop_Type.Gold);
        }
        else if (tItemData.nItemType == (int)eItemType.ItemType_Diamond)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Skill, Accounting_Prop_Type.Diamond);
        }
        return true;
    }

    /// <summary>
    /// 判断是否可以升级
    /// </summary>
    /// <param name="propBasedata"></param>
    /// <returns></returns>
    private bool UpdataUpPropLeveUI(PropBaseData propBasedata)
    {
        // Besides checking, this performs the payment. When the level is below the maximum, it
        // deducts nCostItemNum of nCostItemID and returns whether SubItem accepted it. At the
        // maximum, for example level 5 of 5, it returns false without touching the player.
        if (propBasedata == null)
        {
            return false;
        }

        if (propBasedata.nPropLeve >= propBasedata.nPropMaxLeve)
        {
            return false;
        }

        bool isUpPropLeveSuccess = false;
        PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
        if (tPlayerStatsData != null)
        {
            // The tracking tag is "12" for a coin cost, "25" for diamonds, and empty when the item
            // is unknown or of another type.
            string tTrackString = string.Empty;
            ItemData tItemData = null;
            if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(propBasedata.nCostItemID, out tItemData))
            {
                eItemType tItemType = (eItemType)tItemData.nItemType;
                if (tItemType == eItemType.ItemType_Coin)
                {
                    tTrackString = 12 + string.Empty;
                }
                else if (tItemType == eItemType.ItemType_Diamond)
                {
                    tTrackString = 25 + string.Empty;
                }
                _mState = (tItemType == eItemType.ItemType_Coin) ?
                    ePELRIMEXShopDataState.SHOP_LEVLE_UP_PLAYER_BUY_COIN :
                    ePELRIMEXShopDataState.SHOP_LEVLE_UP_PLAYER_BUY_DIAMOND;
            }
            isUpPropLeveSuccess = tPlayerStatsData.SubItem(propBasedata.nCostItemID, propBasedata.nCostItemNum, tTrackString);
        }
        return isUpPropLeveSuccess;
    }

    /// <summary>
    /// On a successful deduction this raises the level by one, pushes it to PropDataMgr, redraws,
    /// refreshes money, plays the sound and saves. On failure it goes to the store. Unlike the buy
    /// path, the branch without a dialog passes the real shortfall rather than -1.
    /// </summary>
    private void OnClickLeveBtn(GameObject go)
    {       
        bool bUpPropLeveSuccess = UpdataUpPropLeveUI(mPropBaseData);
        if (bUpPropLeveSuccess)
        {
            mPropBaseData.nPropLeve += 1;
            PropDataMgr.Instance.UpdatePropData(mPropBaseData.nPropID);
            UpdataPropUI();
            WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false, 1f, 1f);
            GameProfile.SharedInstance.Serialize();

        }
        else
        {
            PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
            // Shortfall is cost minus holdings, so a cost of 50 with 20 held gives 30; that value
            // picks the shop item and appears in the prompt.
            int differNum = mPropBaseData.nCostItemNum - tPlayerStatsData.GetItemNum(mPropBaseData.nCostItemID);

            ItemData tItemData = null;
            if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(mPropBaseData.nCostItemID, out tItemData))
            {
                Debug.LogError("not find item id = " + mPropBaseData.nCostItemID);
                return;
            }

            if (shouldShowLevelUpConfirmDialog(tItemData))
            {
                string tItemName = tItemData.nItemType == (int)eItemType.ItemType_Coin ? "金币" : "钻石";
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate (bool isOk)
                {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                    if (isOk)
                    {
                        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;

                        string tShopItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                        SkyNet.PurchaseProduct(tShopItemId);
                    }
                };

                CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + tItemName + "才能进行技能升级,"+ PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType)tItemData.nItemType, differNum) + "？");
            }
            else
            {
                SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;

                string tShopItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                SkyNet.PurchaseProduct(tShopItemId);
            }
        }
    }
    /// <summary>
    /// Both handlers are removed first, so a later purchase does not trigger this again. The
    /// product is then recorded with AddSDKSuccessItem and the level-up deduction runs once more.
    /// Finally the level is raised, pushed, redrawn and saved as in the direct path.
    /// </summary>
    private void OnSkyNetUpPropLeveSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;

        PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
        tPlayerStatsData.AddSDKSuccessItem(productsId);

        UpdataUpPropLeveUI(mPropBaseData);
        mPropBaseData.nPropLeve += 1;
        PropDataMgr.Instance.UpdatePropData(mPropBaseData.nPropID);
        UpdataPropUI();
        WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false, 1f, 1f);
        GameProfile.SharedInstance.Serialize();

    }
    /// <summary>
    /// Only detaches the handlers and logs the failure; the level is left unchanged.
    /// </summary>
    private void OnSkyNetUpPropLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
    }

    /// <summary>
    /// The handlers are removed before the null check, so the early return still leaves none
    /// attached. If an entry is still bound, this repeats DeductCostItem and redraws the prewar
    /// view.
    /// </summary>
    private void OnSkyNetBuyPrewarPropSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuyPrewarPropSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyPrewarPropFailed;

        PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
        tPlayerStatsData.AddSDKSuccessItem(productsId);

        if (mPrewarPropData == null)
        {
            return;
        }

        PrewarPropConfigData tmpConfigData = mPrewarPropData.configData;
        DeductCostItem(tmpConfigData);
        UpdataPrewarPropUI();
    }

    /// <summary>
    /// Failure leaves the prop and the currency untouched.
    /// </summary>
    private void OnSkyNetBuyPrewarPropFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuyPrewarPropSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyPrewarPropFailed;
    }

    /// <summary>
    /// Activates the entry in buy mode; any mPropBaseData from an earlier OpenPropsItem call stays
    /// assigned.
    /// </summary>
    public void OpenPrewarPropsItem(PrewarPropsData data)
    {
        this.gameObject.SetActive(true);

        mPrewarPropData = data;
        UpdataPrewarPropUI();
    }

    /// <summary>
    /// Activates the entry in level-up mode; any mPrewarPropData from an earlier call stays
    /// assigned.
    /// </summary>
    public void OpenPropsItem(PropBaseData data)
    {
        this.gameObject.SetActive(true);

        mPropBaseData = data;
        UpdataPropUI();
    }

    public void ClosePrewarPropsItem()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the buy button and price. With more than one function, the description is strPropDesc.
    /// Otherwise it is the effect text for the prop's effect type with '#' replaced by the
    /// percentage, so 20 turns a template such as "speed +#%" into "speed +20%".
    /// </summary>
    private void UpdataPrewarPropUI()
    {
        if (mPrewarPropData == null)
        {
            return;
        }

        mBuyBtn.SetActive(true);
        mLeveBtn.SetActive(false);

        PrewarPropConfigData tmpConfigData = mPrewarPropData.configData;
      
        mCostPropItem.OpenCostItem(tmpConfigData.nCurrencyID, tmpConfigData.nCurrencyNum);
        // The name is wrapped in NGUI colour markup, with [-] closing the colour.
        mNameLabel.text = "[fff000]" + tmpConfigData.strPropName + "[-]";
        if (tmpConfigData.nFunctionNum > 1)
        {
            mExplaneLabel.text = tmpConfigData.strPropDesc;
        }
        else
        {
            PropEffectsConfigData tPropEffectsConfigData = null;
            if (LoadConfigMgr.Instance.mDicPropEffectsConfigData.TryGetValue((int)mPrewarPropData.ePrewarPropEffectType, out tPropEffectsConfigData))
            {
                mExplaneLabel.text = tPropEffectsConfigData.strEffectsName.Replace("#", tPropEffectsConfigData.nPercentage + "");
            }
        }

        mItemSprite.spriteName = tmpConfigData.strIcon;
        // The count and its circle are hidden when nothing is owned, and are always hidden for
        // props 1001 and 1007.
        if (mPrewarPropData.nPropsNum == 0 ||
            mPrewarPropData.nPropsID == 1001 ||
            mPrewarPropData.nPropsID == 1007)
        {
            mItemNum.text = string.Empty;
            mCircleSprite.gameObject.SetActive(false);
        }
        else
        {
            mItemNum.text = string.Empty + mPrewarPropData.nPropsNum;
            mCircleSprite.gameObject.SetActive(true);
        }
        mLevel.text = string.Empty;
    }

    /// <summary>
    /// Level text reads "Lv.current/max". The cost and level button only show while below the
    /// maximum; at the maximum the cost item is closed and the button hidden.
    /// </summary>
    void UpdataPropUI()
    {
        if (mPropBaseData == null)
        {
            return;
        }

        mBuyBtn.SetActive(false);
        mLeveBtn.SetActive(true);
        mCircleSprite.gameObject.SetActive(false);
        mItemNum.text = string.Empty;
        mLevel.text = "Lv." + mPropBaseData.nPropLeve + "/" + mPropBaseData.nPropMaxLeve + string.Empty;

        if (mPropBaseData.nPropLeve < mPropBaseData.nPropMaxLeve)
        {
            mCostPropItem.OpenCostItem(mPropBaseData.nCostItemID, mPropBaseData.nCostItemNum);
            mLeveBtn.SetActive(true);
        }
        else
        {
            mCostPropItem.CloseCostItem();
            mLeveBtn.SetActive(false);
        }


        //技能描述
        float tFunctionValue = mPropBaseData.nPropFunctionValue;
        // For props 2001 and 2005 the stored value is divided by 10000, so 1500 is shown as 0.15;
        // other props show the value as stored.
        if (mPropBaseData.nPropID == 2001 || mPropBaseData.nPropID == 2005)
        {
            tFunctionValue /= 10000f;
        }
        // The coloured value replaces each '#' in the description template.
        string tValueStr = "[fff000]" + tFunctionValue.ToString() + "[-]";
        string tPropDesc = mPropBaseData.strPropDes.Replace("#", tValueStr);
        mExplaneLabel.text = string.Empty + tPropDesc;
        
        mNameLabel.text = "[fff000]" + mPropBaseData.strPropName + "[-]";
        // The icon is set through UIDialogMgr from nItemIcon, not from a sprite name on the data.
        UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mItemSprite, mPropBaseData.nItemIcon);
    }
}
