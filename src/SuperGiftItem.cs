/*
 * Shows one row of the super gift list. SuperGiftMainUI passes it a config entry through initData,
 * and UpdateData fills in the name, purchase limit, price and up to six reward icons from the item
 * and prize tables. A buy click takes one of three paths: a free grant when the item has no SDK
 * product, a diamond deduction for gifts priced in diamonds, or an SDK purchase. When diamonds
 * fall short, a diamond pack is bought through the SDK and the click is replayed to retry the
 * deduction. Each successful path ends in AddPrize, which grants the rewards and counts the
 * purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperGiftItem : MonoBehaviour
{
    /// <summary>
    /// All six icons hold rewards; this row has no separate main prize slot.
    /// </summary>
    private const int PRIZE_COUNT = 6;

    [SerializeField]
    UILabel price;
    [SerializeField]
    UILabel limitTips;
    [SerializeField]
    UISprite title_bg;
    [SerializeField]
    public GameObject mBuyBtn;
    [SerializeField]
    public GameObject mBuyPrice;
    [SerializeField]
    public UISprite mPriceIcon;
    [SerializeField]
    public UILabel getBtnLabel;

    [SerializeField]
    UIGrid mGrid;
    [SerializeField]
    public UILabel giftName;

    List<CommonIcon> prizeItems;
    /// <summary>
    /// Optional scale tween on the buy button, played by initData to highlight the gift the list
    /// was opened for.
    /// </summary>
    TweenScale mTweenScale;
    SuperGiftConfigData mSuperGiftData;
    /// <summary>
    /// SDK product id of the award item, set in UpdateData; null or empty means the gift is granted
    /// on click without a purchase.
    /// </summary>
    string productId;
    int prizeId;


    /// <summary>
    /// Product id of the diamond pack bought when diamonds run short; kept in a field because
    /// SureToBuyDiamond reads it after the confirm dialog.
    /// </summary>
    private string goldProductId = string.Empty;

    void Awake()
    {
        prizeItems = new List<CommonIcon>();
        mTweenScale = mBuyBtn.GetComponent<TweenScale>();
        for (int i = 0; i < PRIZE_COUNT; i++)
        {
            CommonIcon mPoint = NGUITools.AddChild(mGrid.gameObject, Resources.Load("UI/PELRIMEXAwardItem", typeof(GameObject)) as GameObject).GetComponent<CommonIcon>();
            prizeItems.Add(mPoint);
        }
        mGrid.Reposition();
    }


    void Start()
    {
        // The click handler is attached once, in Start.
        UIEventListener.Get(mBuyBtn).onClick += OnClickBuyBtn;
    }

    /// <summary>
    /// Requires initData to have stored non-null data first, or the getter throws.
    /// </summary>
    public int Id { get { return mSuperGiftData.SuperGiftId; } }
    public void initData(SuperGiftConfigData data, bool bShowBtnEffect = false)
    {
        mSuperGiftData = data;
        // A null entry leaves the row unfilled and skips the highlight.
        if (mSuperGiftData == null)
        {
            return;
        }
        UpdateData();

        if (bShowBtnEffect && mTweenScale != null)
        {
            mTweenScale.enabled = true;
            mTweenScale.Play();
        }
    }

    public void UpdateData()//超级礼包状态变更后刷新
    {
        ItemData itemData = null;
        giftName.text = mSuperGiftData.shopGiftName;
        // A positive limit_time shows the limit and the purchases left: a limit of 3 with 1
        // recorded purchase gives 3 - 1 = 2 left, and a gift never bought shows the full limit.
        if (mSuperGiftData.limit_time > 0)
        {
            var times = 0;
            var leftTime = 0;
            if (GameProfile.SharedInstance.superGiftBoughtTime.TryGetValue(mSuperGiftData.SuperGiftId, out times))
            {
                leftTime = mSuperGiftData.limit_time - times;
            }
            else
            {
                leftTime = mSuperGiftData.limit_time;
            }

            limitTips.text = "限购" + mSuperGiftData.limit_time + "次(还剩" + leftTime + "次)";
        }
        else
        {
            limitTips.text = string.Empty;
        }

        prizeId = mSuperGiftData.nAwardID;
        // The price, the prize icons and productId are refreshed only when the award id is found
        // in the item table.
        if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(prizeId, out itemData))
        {
            // A diamond price takes precedence over the item's own price; an item price of 0 shows
            // the free label instead of a price.
            if (mSuperGiftData.mDiamondPrice != 0)
            {
                NGUITools.SetActive(getBtnLabel.gameObject, false);
                NGUITools.SetActive(mBuyPrice, true);
                mPriceIcon.spriteName = "1002";
                SetMM(mSuperGiftData.mDiamondPrice);
            }
            else
            {
                if (itemData.nPrice == 0)
                {
                    NGUITools.SetActive(getBtnLabel.gameObject, true);
                    NGUITools.SetActive(mBuyPrice, false);
                }
                else
                {
                    NGUITools.SetActive(getBtnLabel.gameObject, false);
                    NGUITools.SetActive(mBuyPrice, true);
                    mPriceIcon.spriteName = "1003";
                    SetMM(itemData.nPrice);
                }
            }

            // The rewards come from the item's nPropFuctionValue, not from the award id itself.
            List<PrizeShowData> mPrizeList = PrizeDataMgrMgr.Instance.GetPrizeInfo(itemData.nPropFuctionValue);
            PrizeShowData mPrize = null;
            productId = itemData.sSDKShopItemID;
            // Icons beyond the reward list are closed; a null entry is logged and its icon keeps
            // its previous content.
            for (int i = 0; i < prizeItems.Count; i++)
            {
                if (i < mPrizeList.Count)
                {
                    mPrize = mPrizeList[i];
                    if (mPrize != null)
                    {
                        var goodType = mPrize.eGoodsType;
                        var goodID = mPrize.nGoodsId;
                        var goodName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(goodType, goodID);
                        var uiLabel = string.Empty;
                        if(goodType == PrizeGoodsType.PrizeGoods_LimitCharacter_Prop || goodType == PrizeGoodsType.PrizeGoods_Character_Theme)
                        {
                            uiLabel = "[FFFF00]" + goodName;
                        }
                        else
                        {
                            uiLabel = goodName + "x" + mPrize.nGoodsNum;
                        }
                        
                        prizeItems[i].OpenCommonIcon(mPrize.eGoodsType, mPrize.nGoodsId, uiLabel);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("item at index " + i + " is not found in the item data.");
                    }

                }
                else
                {
                    prizeItems[i].CloseCommonIcon();
                }
            }
        }
    }

    /// <summary>
    /// Builds the price text. With GlobalConfig.IsMM set, a price of 1 or more gets ".00" appended
    /// (6 becomes "6.00"), a smaller one gets a trailing "0", and the price block moves left. A
    /// price of 0 shows the free text in either mode.
    /// </summary>
    private void SetMM(float itemPrice)
    {
        string priceStr = string.Empty + itemPrice;
        if (GlobalConfig.IsMM)//移动MM
        {    
            if (itemPrice >= 1)
            {
                priceStr += ".00";
            }
            else
            {
                priceStr += "0";
            }
            mBuyPrice.transform.localPosition = new Vector3(-37f, mBuyPrice.transform.localPosition.y, mBuyPrice.transform.localPosition.z);
        }

        priceStr += "购买";
        price.text = itemPrice == 0 ? "免费领取" : priceStr;
    }


    private void OnSkyNetPurchaseSuperGiftSuccess(string p)
    {
        if (p != productId)
        {
            return;
        }
        // Reached both from the SDK event and directly from DeductCostItem; removing a handler
        // that was never subscribed does nothing, so both callers can share this path.
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPurchaseSuperGiftSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPurchaseSuperGiftlFailed;

        ItemData itemData;
        
        if (LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(p, out itemData)) 
        {
            GiveGiftsManager.UpLoadGiftData(itemData.nItemID);
        }
        AddPrize();
    }

    private void AddPrize()
    {
        // Grants nothing when there is no player; otherwise adds the prize data, shows what was
        // added, and counts one purchase of this gift.
        PlayerStats mPlayerStats = GameProfile.SharedInstance.Player;
        if (mPlayerStats != null)
        {
            List<PrizeShowData> mPrizeList = PrizeDataMgrMgr.Instance.AddPrizeData(mSuperGiftData.nAwardID, eStatisticsSDK.Buy_MiniGift);
            PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(mPrizeList, "购买成功");
            GameProfile.SharedInstance.AddSuperGiftBoughtTime(mSuperGiftData.SuperGiftId);
        }
    }

    private void OnSkyNetPurchaseSuperGiftlFailed(string p)
    {
        // Only results for this row's product are handled, because other rows listen to the same
        // static events.
        if (p != productId)
        {
            return;
        }
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPurchaseSuperGiftSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPurchaseSuperGiftlFailed;

    }

    /// <summary>
    /// Runs after the diamond pack purchase; replaying the click retries DeductCostItem now that
    /// the player holds the new diamonds.
    /// </summary>
    private void OnSkyNetUpPropLeveSuccess(string p)
    {
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
        OnClickBuyBtn(null);
    }

    private void OnSkyNetUpPropLeveFailed(string p)
    {
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
    }

    private void OnClickBuyBtn(GameObject go)
    {
        // With no SDK product, the gift is granted straight away.
        if (string.IsNullOrEmpty(productId))
        {
            AddPrize();
            return;
        }
        if (mSuperGiftData.mDiamondPrice > 0)
        {
            bool flag = false;
            // On success DeductCostItem has already granted the gift, so only the failure case
            // needs handling below.
            flag = DeductCostItem();
            //因为快捷购买无法刷新钻石数量，所以获得成功后直接反给超级礼包
            if (!flag)
            {
                //显示需要补充的钻石数量
                int differNum = mSuperGiftData.mDiamondPrice - GameProfile.SharedInstance.Player.specialCurrencyCount;
                // Shortfall example: a price of 60 with 25 held gives differNum 35, which the
                // confirm dialog shows and which picks the diamond pack; when this check passes, a
                // pack is bought without confirmation using count -1.
                if(ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Package, Accounting_Prop_Type.Diamond))
                {
                    goldProductId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond, -1);
                    SureToBuyDiamond();
                }
                else
                {
                    string str = "钻石";
                    // One-shot handler: clearing the shared delegate keeps it from firing for
                    // later dialogs, and cancelling does nothing.
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate (bool isOk)
                    {
                        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                        if (isOk)
                        {
                            //这里需要再兑钻石
                            goldProductId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond, differNum);
                            SureToBuyDiamond();
                        }
                    };
                    CommonDialogMgr.Instance.OpenCommonDialogUI("还需"+differNum+str+"才能购买此礼包," + PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(eItemType.ItemType_Diamond, differNum) + "？");
                }
            }
        }
        else
        {
            // Gifts without a diamond price are bought as SDK products, either at once or after
            // the user confirms.
            if(ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Package, Accounting_Prop_Type.Diamond))
            {
                SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPurchaseSuperGiftSuccess;
                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPurchaseSuperGiftlFailed;
                SkyNet.PurchaseProduct(productId);
            }
            else
            {
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate (bool isOk)
                {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                    if (isOk)
                    {
                        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPurchaseSuperGiftSuccess;
                        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPurchaseSuperGiftlFailed;
                        SkyNet.PurchaseProduct(productId);
                    }
                };
                CommonDialogMgr.Instance.OpenCommonDialogUI(PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(productId) + "？");
            }
        }
    }

    //使用第二个ID来进行购买
    private void SureToBuyDiamond()
    {
        // Subscribes before the request so a result raised during the call is caught.
        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
        SkyNet.PurchaseProduct(goldProductId);
    }

    /// <summary>
    /// Deducts the diamond price from the player. On success it grants the gift through the
    /// purchase success handler, passing productId so that handler's product check passes. Returns
    /// false when there is no player or the deduction fails.
    /// </summary>
    private bool DeductCostItem()
    {
        bool flag = false;
        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        if (playerStats != null)
        {
            string extraAccounting = 30 + string.Empty;
            flag = playerStats.SubItem(1002, mSuperGiftData.mDiamondPrice, extraAccounting, string.Empty);
        }
        if (flag)
        {
            OnSkyNetPurchaseSuperGiftSuccess(productId);
        }
        return flag;

    }
}
