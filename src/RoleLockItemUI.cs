/*
 * Shows the unlock panel for one locked character and carries out the unlock. The panel shows the
 * maximum level, the price (the server's discounted price when a discount record exists), spell
 * descriptions, an unlock or prize-active button, and a name-brand section with an exchange
 * button. Both unlock buttons go to RolePurchaseUtil. For characters that have a shop product id,
 * RolePurchaseUtil buys that product through SkyNet; for the rest it deducts the cost item, and if
 * that fails it offers to buy the missing amount first. Purchase events are subscribed just before
 * each PurchaseProduct call and removed on a matching success or on any failure. Because
 * RolePurchaseUtil keeps a single character and callback set, each unlockCharacter call replaces
 * the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleLockItemUI : MonoBehaviour
{
    public UILabel mCharMaxLeve;
    public UILabel mCostItemNum;
    public UISprite mCostItemIcon;

    public UILabel mCharDescribe;

    public List<SpellsDesItem> mSpellsDesItems;

    public GameObject mUnlockBtn;

    public GameObject mNameBrand;
    public GameObject mExchangeBtn;
    public UILabel mNamebrandNum;
    public UISprite mNamebrandIcon;

    public UISprite mDiscountIcon;

    public Transform mNormalTransform;
    public Transform mBrandTransform;

    /// <summary>
    /// Character shown by this panel. The cost text, the cost icon and every unlock path read this
    /// field rather than the argument passed to the update method.
    /// </summary>
    CharacterStats mCurrentCharacterStats;
    /// <summary>
    /// Discount record from the server config for the shown character, or null when there is none.
    /// It is fetched again on every update.
    /// </summary>
    ServerCharacterData discountCharInfo;

    //奖品道具显示按钮
    public GameObject mPrizeActiveBtn;
    public UILabel mPrizeActiveLabel;

    private void Awake()
    {
        // Both the normal unlock button and the prize-active button run the same unlock flow; only
        // the exchange button differs.
        UIEventListener.Get(mUnlockBtn).onClick += OnClickUnlockBtn;
        UIEventListener.Get(mExchangeBtn).onClick += OnExchangeBtn;
        UIEventListener.Get(mPrizeActiveBtn).onClick += OnClickUnlockBtn;
    }

    public void OpenRoleLockItemUI(CharacterStats characterState, int themeId)
    {
        NGUITools.SetActive(this.gameObject, true);

        // Must be assigned before UpdataRoleLockItemUI, because that method reads the price and
        // cost item from this field.
        mCurrentCharacterStats = characterState;
        UpdataRoleLockItemUI(characterState);
        discountCharInfo = ISingleton<LoadServerConfig>.Instance.GetDiscountCharInfo(characterState.characterId);
    }

    public void UpdataRoleLockItemUI(CharacterStats charStats)
    {
        // Any discount record switches the price to its unlockcost, but the discount icon appears
        // only when its state is non-zero. For example, a record with state 0 and unlockcost 10
        // shows "10" with no icon.
        discountCharInfo = ISingleton<LoadServerConfig>.Instance.GetDiscountCharInfo(charStats.characterId);
        bool isDiscount = false;
        bool isCharDis = false;
        if (discountCharInfo != null)
        {
            isDiscount = discountCharInfo.state != 0;
            isCharDis = true;
        }

        int maxleve = charStats.maxLeve;
        mCharMaxLeve.text = "最高" + maxleve + "级";
        mCharDescribe.text = charStats.strCharactersIntro;

        string numStr = isCharDis ? string.Empty + discountCharInfo.unlockcost : string.Empty + mCurrentCharacterStats.unlockCost;
        // Only these exact price strings are padded. For example, "18" becomes "18.00", while "20"
        // or "180" are left unchanged.
        if (GlobalConfig.IsMM)
        {
            //配置表的价格对MM上不对, 需要补两个0
            if (numStr == "18" || numStr == "19" || numStr == "29" || numStr == "25")
                numStr += ".00";
        }

        mCostItemNum.text = numStr;
        mDiscountIcon.gameObject.SetActive(isDiscount);

        UIDialogMgr.Instance.SetItemSpriteAtlasForItemID(mCostItemIcon, mCurrentCharacterStats.unLockCostItem);

        int costMoney = mCurrentCharacterStats.unlockCost;
        int costType = mCurrentCharacterStats.unLockCostItem;


        

        // Fills the description items in the dictionary's enumeration order and closes the ones
        // left over. The number of spells must not exceed mSpellsDesItems.Count, or the indexer
        // throws.
        int i = 0;
        if (charStats.spellsData != null)
        {
            foreach (KeyValuePair<CHARACTER_SPELLS_TYPE, int> kp in charStats.spellsData)
            {
                mSpellsDesItems[i].UpdateSpellsDesItems(kp.Key, kp.Value);
                i++;
            }

            for (; i < mSpellsDesItems.Count; i++)
            {
                mSpellsDesItems[i].CloseSpellsDesItems();
            }
        }

        GameObject currentShowBtn = null;
        mPrizeActiveLabel.text = string.Empty + charStats.strPrizeActive;

        // An empty strPrizeActive shows the normal unlock button. Otherwise the prize-active
        // button is shown with that text. The chosen button is the one repositioned below.
        if (charStats.strPrizeActive == string.Empty)
        {
            mUnlockBtn.SetActive(true);
            mPrizeActiveBtn.SetActive(false);

            currentShowBtn = mUnlockBtn;
        }
        else
        {
            mUnlockBtn.SetActive(false);
            mPrizeActiveBtn.SetActive(true);

            currentShowBtn = mPrizeActiveBtn;
        }

        // When the character needs name brands, the visible button moves to mBrandTransform and
        // the brand section is shown. Otherwise it moves to mNormalTransform and the section is
        // hidden.
        if (charStats.nameBrandNum > 0)
        {
            NGUITools.SetActive(mNameBrand, true);

            currentShowBtn.transform.position = mBrandTransform.position;

            // Scans every name-tag config entry. If several entries match the character, the icon
            // from the last match enumerated stays.
            foreach (KeyValuePair<int, CharacterNameTagConfigData> kp in LoadConfigMgr.Instance.mCharacterNameTagConfigData)
            {
                if (kp.Value.nCharacterId == charStats.characterId)
                {
                    UIDialogMgr.Instance.SetGoodsItemSprite(PrizeGoodsType.PrizeGoods_NameTag, mNamebrandIcon, kp.Key);
                }
            }

            // Shows owned/needed with NGUI color markup around the needed count. For example, 3
            // owned of 10 gives "3/[fff000]10[-]".
            mNamebrandNum.text = string.Empty + charStats.ownNameBrandNum + "/[fff000]" + charStats.nameBrandNum + "[-]";
            UIButton btn = mExchangeBtn.GetComponent<UIButton>();
            // Resets the exchange button to its normal state and gives all three state sprites the
            // same name, so hovering or pressing does not change its look.
            btn.SetState(UIButtonColor.State.Normal, false);
            btn.normalSprite = btn.hoverSprite = btn.pressedSprite = "Btn_Orange";
        }
        else
        {
            NGUITools.SetActive(mNameBrand, false);
            currentShowBtn.transform.position = mNormalTransform.position;
        }
    }

    public void CloseRoleLockItemUI()
    {
        NGUITools.SetActive(this.gameObject, false);
    }


    //扣除此小朋友的金币, 并解锁
    /// <summary>
    /// 扣除此小朋友的金币, 并解锁
    /// </summary>
    /// <param name="isForceSuccess">是否检查玩家的金币(强制不需要检查(与PS充值操作相关))</param>
    private bool DeductCostItem(bool isForceSuccess = false)
    {
        // With isForceSuccess true, no item is subtracted and the character is unlocked directly.
        // With it false and no player profile, nothing happens and the method returns false.
        bool isCharDis = discountCharInfo != null;

        bool isDeductSuccess = isForceSuccess;
        int costMoney = isCharDis ? discountCharInfo.unlockcost : mCurrentCharacterStats.unlockCost;
        int costType = mCurrentCharacterStats.unLockCostItem;
        PlayerStats plr = GameProfile.SharedInstance.Player;
        if (!isDeductSuccess && plr != null)
        {
            //这个流程暂时不会经过了....如果启用则需要判断参数
            string sflowNew = DsTrack.GetMoneySDKText(eStatisticsSDK.Character);
            isDeductSuccess = plr.SubItem(costType, costMoney, sflowNew);
        }

        if (isDeductSuccess)
        {
            // Success sequence: mark unlocked, refresh the info panel and money display, update
            // the owned-character achievement, play a sound, save the profile, then send a
            // CharacterStatistics event with CharacterUseProperties 1.
            mCurrentCharacterStats.unlocked = true;

            PELRIMEXCharacterInfoMgr.Instance.UpdataCharLockStateUI(mCurrentCharacterStats, 0);

            WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

            int ownCharacterNum = GameProfile.SharedInstance.GetOwnCharacterNum();
            plr.AddAchieveCount(eAchievementType.eAchievementType_CharacterCount, ownCharacterNum);
            
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);
            GameProfile.SharedInstance.Serialize();

            HashtableHelp h = new HashtableHelp();
            h.Add("method", "CharacterStatistics");
            h.Add("appkey", GameProfile.appkey);
            h.Add("CharacterUseProperties", 1);
            h.Add("CharacterID", mCurrentCharacterStats.characterId);
            h.Add("CharacterLevel", mCurrentCharacterStats.leve);
			DsTrack.mutableFlowNew(h);
        }

        return isDeductSuccess;
    }

    private void OnClickUnlockBtn(GameObject go)
    {
        // Passes a page refresh as the success callback. RolePurchaseUtil runs it only after an
        // unlock succeeds.
        RolePurchaseUtil.Instance.unlockCharacter(mCurrentCharacterStats, () =>
        {
            PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
        });
    }

    /// <summary>
    /// Runs only when the lottery exchange reports success. It sets the shop's back callback to the
    /// character-select screen and the lottery's close callback to reopen the info manager's
    /// upgrade panel. It then stores the current character on the info manager and closes that
    /// panel.
    /// </summary>
    private void WaitChangeToLottery(bool isSuccess)
    {
        if (isSuccess)
        {
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
            LotteryMgr.Instance.mCloseToBackCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;

            PELRIMEXCharacterInfoMgr.Instance.CurrentCharacterStats = mCurrentCharacterStats;
            PELRIMEXCharacterInfoMgr.Instance.ClosePELRIMEXUpgradePanelMainUI();
        }
    }

    /// <summary>
    /// 购买成功以及兑换成功和兑换碎片用相同的代码
    /// </summary>
    private void OnExchangeBtn(GameObject go)
    {
        // Fewer brands than needed: nothing is unlocked here, and the method returns after
        // choosing between a shop purchase and the lottery exchange.
        if (mCurrentCharacterStats.ownNameBrandNum < mCurrentCharacterStats.nameBrandNum)
        {
            if (ShopConfig.GetProductIdByCharacterId(mCurrentCharacterStats.characterId) != string.Empty)
            {
                RolePurchaseUtil.Instance.unlockCharacter(mCurrentCharacterStats, () =>
                {
                    PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
                });
            }
            else
            {
                // When the level stats for id 300004 report bIsFirstPass, a notice dialog is shown
                // instead of opening the lottery exchange. The lookup result is used without a
                // null check, so those stats must exist.
                LevelStats levelState = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300004);
                if (levelState.bIsFirstPass == true)
                {
                    CommonDialogMgr.Instance.OkUI("通关第4关后开启！", 0);
                }
                else
                {
                    LotteryMgr.Instance.OpenChangeLottery(WaitChangeToLottery);
                }
            }

            return;
        }

        //碎片的购买在这里做..
        mCurrentCharacterStats.unlocked = true;
        GameProfile.SharedInstance.AddSuperGiftBoughtTimeByCharacterId(mCurrentCharacterStats.characterId);

        GameProfile.SharedInstance.Player.activePlayerCharacter = mCurrentCharacterStats.characterId;
        CharacterThemeData.Instance.currentThemeId = 0;



        PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();

        int ownCharacterNum = GameProfile.SharedInstance.GetOwnCharacterNum();

        PlayerStats plr = GameProfile.SharedInstance.Player;
        if (plr != null)
            plr.AddAchieveCount(eAchievementType.eAchievementType_CharacterCount, ownCharacterNum);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);
        PELRIMEXTutorialHandClick.Instance.Close();
        // Restores the brand section's normal render order after the tutorial hand is closed.
        UpdateLevelModeGuideBtn(false);

        // Saves the profile before the analytics event is sent, the same order as the
        // item-deduction path.
        GameProfile.SharedInstance.Serialize();

        int charSkins = 1;
        // The analytics value is 2 for limited characters and 1 otherwise.
        if (mCurrentCharacterStats.limited)
        {
            charSkins = 2;
        }

        HashtableHelp h = new HashtableHelp();
        h.Add("method", "CharacterStatistics");
        h.Add("appkey", GameProfile.appkey);
        h.Add("CharacterUseProperties", charSkins);
        h.Add("CharacterID", mCurrentCharacterStats.characterId);
        h.Add("CharacterLevel", mCurrentCharacterStats.leve);
        DsTrack.mutableFlowNew(h);

    }

    /// <summary>
    /// isGuide true puts the brand panel on a fixed render queue starting at 6000 with depth 28.
    /// False returns it to automatic render order with depth 5. A missing UIPanel leaves it
    /// unchanged.
    /// </summary>
    public void UpdateLevelModeGuideBtn(bool isGuide)
    {
        GameObject btn = mNameBrand;
        UIPanel go_panel = btn.GetComponent<UIPanel>();
        if (go_panel != null)
        {
            if (isGuide == true)
            {
                go_panel.renderQueue = UIPanel.RenderQueue.StartAt;
                go_panel.startingRenderQueue = 6000;
                go_panel.depth = 28;
            }
            else
            {
                go_panel.renderQueue = UIPanel.RenderQueue.Automatic;
                go_panel.depth = 5;
            }
        }
    }
}

/// <summary>
/// Plain-class singleton, created on first access, that holds the state of one unlock at a time:
/// the character, the success and failure callbacks, and the product ids that SkyNet purchase
/// results are matched against.
/// </summary>
public class RolePurchaseUtil
{
    private static RolePurchaseUtil _instance;
    private CharacterStats mCurrentCharacterStats;

    private System.Action delegateonSuccess;
    private System.Action delegateonFailed;

    private string currentProductId;
    /// <summary>
    /// Product id set by unlockCharacter. Character purchase results are accepted only for this id.
    /// </summary>
    private string characterProductId;  //角色钻石/人民币解锁的productId

    public static RolePurchaseUtil Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RolePurchaseUtil();
            }
            return _instance;
        }

    }

    /// <summary>
    /// 解锁角色, 角色是免费的提示领取
    /// </summary>
    /// <param name="charstats"></param>
    /// <param name="onSuccess"></param>
    /// <param name="onFailed"></param>
    public void unlockCharacter(CharacterStats charstats, System.Action onSuccess = null, System.Action onFailed = null, System.Action onClosed = null)
    {
        // Overwrites the previous character and callbacks, so a second call before a purchase
        // finishes changes what the pending handlers act on.
        mCurrentCharacterStats = charstats;
        delegateonSuccess = onSuccess;
        delegateonFailed = onFailed;

        characterProductId = ShopConfig.GetProductIdByCharacterId(charstats.characterId);
        // A non-empty product id means the character is sold as a product instead of for in-game
        // items.
        if (characterProductId != string.Empty)
        {
            // When this check returns true the purchase starts at once. Otherwise a confirmation
            // dialog is shown first.
            if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Package, Accounting_Prop_Type.Diamond))
            {
                SureToBuyCharacter(characterProductId);
            }
            else
            {
                // The handler is added with += but sets the delegate to null when it runs, so one
                // click removes it along with any other handlers. Only OK starts the purchase.
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) =>
                {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                    if (isOk)
                    {
                        SureToBuyCharacter(characterProductId);
                    }
                };
                // Default message text. For the nvShenBan build type, two character ids get their
                // own message.
                string msg = "10";
                if (GlobalConfig.xiaoBaoType == GlobalConfig.XiaoBaoType.nvShenBan)
                {
                    if (charstats.characterId == 1004)
                    {
                        msg = "是否花费20元购买超哥礼包?";
                    }
                    else if (charstats.characterId == 1008)
                    {
                        msg = "是否花费19元购买奔跑活动包?";
                    }
                }
                CommonDialogMgr.Instance.OpenCommonDialogUI(msg);
            }
        }
        else
        {
            bool isUnLockSuccess = false;
            //被道具或者金币扣除
            isUnLockSuccess = DeductCostItem();
            if (!isUnLockSuccess)
            {
                ServerCharacterData discountCharInfo = ISingleton<LoadServerConfig>.Instance.GetDiscountCharInfo(charstats.characterId);
                bool isCharDis = discountCharInfo != null;

                int costMoney = isCharDis ? discountCharInfo.unlockcost : mCurrentCharacterStats.unlockCost;
                int costType = mCurrentCharacterStats.unLockCostItem;
                PlayerStats plr = GameProfile.SharedInstance.Player;
                // Shortfall between the price and the amount owned. For example, a price of 500
                // with 320 owned gives 180.
                int differNum = costMoney - plr.GetItemNum(costType);

                ItemData tItemData = null;
                // An unknown cost item id is logged and the unlock stops, with no dialog and no
                // callback.
                if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(costType, out tItemData))
                {
                    Debug.LogError("not find item id = " + costType);
                    return;
                }

                if (this.shouldShowConfirmDialog(tItemData))
                {
                    string GoldOrDiamond = tItemData.nItemType == (int)eItemType.ItemType_Coin ? "金币" : "钻石";

                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) =>
                    {
                        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                        if (isOk)
                        {
                            // The shop item is picked by the shortfall captured when the dialog
                            // was opened, not by the balance at click time.
                            currentProductId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                            SureToBuy(currentProductId);
                        }
                    };
                    string msg = "还需" + differNum + GoldOrDiamond + "才能解锁此角色," + PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType)tItemData.nItemType, differNum) + "？";
                    CommonDialogMgr.Instance.OpenCommonDialogUI(msg);
                }
                else
                {
                    // Without a confirmation, -1 is passed instead of the shortfall when the shop
                    // item id is looked up.
                    differNum = -1;
                    currentProductId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                    SureToBuy(currentProductId);
                }
            }
        }


    }

    /// <summary>
    /// The parameter hides the field of the same name. Callers assign the field first, and the
    /// success handler compares against that field.
    /// </summary>
    private void SureToBuy(string currentProductId)
    {
        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
        SkyNet.PurchaseProduct(currentProductId);
    }

    /// <summary>
    /// Coin and diamond costs invert their accounting checks. Every other item type always gets a
    /// confirmation.
    /// </summary>
    private bool shouldShowConfirmDialog(ItemData tItemData)
    {
        if (tItemData.nItemType == (int)eItemType.ItemType_Coin)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Character, Accounting_Prop_Type.Gold);
        }
        else if (tItemData.nItemType == (int)eItemType.ItemType_Diamond)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Character, Accounting_Prop_Type.Diamond);
        }
        return true;
    }

    //成功解锁
    private void OnSkyNetUpPropLeveSuccess(string productsId)
    {
        // Results for other product ids are ignored and the handlers stay subscribed, so purchases
        // started elsewhere are not treated as this unlock.
        if (productsId != this.currentProductId)
        {
            return;
        }
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;

        GameProfile.SharedInstance.Player.AddSDKSuccessItem(this.currentProductId);
        // Retries the deduction once the purchase is recorded. When that deduction succeeds, its
        // success path calls onSuccess.
        DeductCostItem();

    }

    /// <summary>
    /// Any failure event removes both handlers and calls onFailed, with no product id check.
    /// </summary>
    private void OnSkyNetUpPropLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
        if (delegateonFailed != null)
            delegateonFailed();
    }

    /// <summary>
    /// 扣除道具
    /// </summary>
    private bool DeductCostItem()
    {
        bool isDeductSuccess = false;

        ServerCharacterData discountCharInfo = ISingleton<LoadServerConfig>.Instance.GetDiscountCharInfo(mCurrentCharacterStats.characterId);
        bool isCharDis = discountCharInfo != null;

        int costMoney = isCharDis ? discountCharInfo.unlockcost : mCurrentCharacterStats.unlockCost;
        int costType = mCurrentCharacterStats.unLockCostItem;
        PlayerStats plr = GameProfile.SharedInstance.Player;
        if (plr != null)
        {
            // The flow tag stays "0" for characters that have a product id and for cost items that
            // are neither coins nor diamonds.
            string sflowNew = "0";
            string prouctsId = ShopConfig.GetProductIdByCharacterId(mCurrentCharacterStats.characterId);
            if (prouctsId != string.Empty)
            {
            }
            else
            {
                ItemData tItemData = null;
                // A missing item definition returns false without subtracting anything.
                if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(costType, out tItemData))
                {
                    Debug.LogError("not find item id = " + costType);
                    return false;
                }
                eItemType tItemType = (eItemType)tItemData.nItemType;
                if (tItemType == eItemType.ItemType_Coin)
                {
                    sflowNew = 17 + string.Empty;
                }
                else if (tItemType == eItemType.ItemType_Diamond)
                {
                    sflowNew = 30 + string.Empty;
                }
            }

            isDeductSuccess = plr.SubItem(costType, costMoney, sflowNew);
        }

        if (isDeductSuccess)
        {
            mCurrentCharacterStats.unlocked = true;

            // The info panel is refreshed only when it is active in the hierarchy. The money
            // display, achievement and save always run.
            if (PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.gameObject.activeInHierarchy)
            {
                PELRIMEXCharacterInfoMgr.Instance.UpdataCharLockStateUI(mCurrentCharacterStats, 0);
            }

            WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

            int ownCharacterNum = GameProfile.SharedInstance.GetOwnCharacterNum();
            plr.AddAchieveCount(eAchievementType.eAchievementType_CharacterCount, ownCharacterNum);
            
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);
            GameProfile.SharedInstance.Serialize();

            HashtableHelp h = new HashtableHelp();
            h.Add("method", "CharacterStatistics");
            h.Add("appkey", GameProfile.appkey);
            h.Add("CharacterUseProperties", 1);
            h.Add("CharacterID", mCurrentCharacterStats.characterId);
            h.Add("CharacterLevel", mCurrentCharacterStats.leve);
			DsTrack.mutableFlowNew(h);

            // Runs last, after the profile is saved and the analytics event is sent.
            if (delegateonSuccess != null)
                delegateonSuccess();
        }

        return isDeductSuccess;
    }


    //点击那个钻石,RMB买小朋友的 (与购买荧光棒等等RMB钻石的购买不同)
    private void SureToBuyCharacter(string productsId)
    {
        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropCharacterSuccess;
        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropCharacterFailed;

        SkyNet.PurchaseProduct(productsId);

    }

    //成功购买小朋友
    private void OnSkyNetUpPropCharacterSuccess(string p)
    {
        // Ignores results for other products and leaves its handlers subscribed.
        if (p != this.characterProductId)
        {
            return;
        }

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropCharacterSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropCharacterFailed;
        GameProfile.SharedInstance.Player.AddSDKSuccessItem(characterProductId);

        ItemData tmpItem = null;
        // Without item data for the product id, only the purchase record above is kept. No reward,
        // active character change or save happens.
        if (LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(this.characterProductId, out tmpItem))
        {
            // The item's nPropFuctionValue is used as the prize id that the reward list is built
            // from.
            int iItemPrize = tmpItem.nPropFuctionValue;
            List<PrizeShowData> itemPrizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(iItemPrize);

            // onSuccess is handed to the reward dialog as its callback, not called directly here.
            PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(itemPrizeShowData, "购买成功", () =>
            {
                if (delegateonSuccess != null)
                    delegateonSuccess();
            }
            , false);
            
			//购买奖励弹窗
			PELRIMEXRewardDialogMgr.Instance.OpenRewardModeUI( mCurrentCharacterStats.characterId );

            //购买完成
			GameProfile.SharedInstance.Player.activePlayerCharacter = mCurrentCharacterStats.characterId;
			CharacterThemeData.Instance.currentThemeId = 0;

            PELRIMEXCharacterInfoMgr.Instance.UpdateToActiveCharacter();
            WndCharacterSelectUIMgr.Instance.UpdateCharGrid(mCurrentCharacterStats.characterId, CharacterThemeData.Instance.currentThemeId);

            GameProfile.SharedInstance.Serialize();

            ItemData tItemData = null;
            if (LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(this.characterProductId, out tItemData))
            {
                GiveGiftsManager.UpLoadGiftData(tItemData.nItemID);
            }

        }
    }

    //没有成功购买小朋友
    private void OnSkyNetUpPropCharacterFailed(string p)
    {
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropCharacterSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropCharacterFailed;
    }
}
