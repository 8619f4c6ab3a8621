/*
 * Shows a gift-pack panel for one character, fills it from config tables and drives the purchase
 * of its product. show stores the character id and three callbacks, activates the panel and starts
 * StartToInitData, which resolves the product id, price, reward list, title and button text. OnBuy
 * then buys that productsId, either directly or after a confirmation dialog. Results arrive
 * through static SkyNetSDKController events whose handlers ignore other product ids and
 * unsubscribe themselves. On success they record the purchase, open the reward dialog, activate
 * the character and save the profile. charID, productsId and prizeId are shared between these
 * steps, so show must run before OnBuy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterPackageInfoPanelController : MonoBehaviour
{
    /// <summary>
    /// Six reward slots: one main prize shown in mMainPrizeIcon and five grid icons created in
    /// Awake.
    /// </summary>
    private const int Prize_Count = 6;

    [SerializeField]
    UILabel characterName;
    [SerializeField]
    UIGrid mGrid;
    [SerializeField]
    UILabel mPriceLabel;
    [SerializeField]
    UILabel mBuyBtnLabel;
    [SerializeField]
    GameObject mCloseBtn;
    [SerializeField]
    GameObject mCancelBtn;
    [SerializeField]
    GameObject mBuyBtn;
    [SerializeField]
    UISprite mPriceIcon;
    [SerializeField]
    UISprite mMainPrizeIcon;
    [SerializeField]
    UILabel mMainPrizeNum;

    static CharacterPackageInfoPanelController _instance;

    public static CharacterPackageInfoPanelController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_CharacterGiftPanel).GetComponent<CharacterPackageInfoPanelController>();
            }

            return _instance;
        }
    }

    private CharacterInitData config;
    [SerializeField]
    UILabel titleSpt;

    //显示的列表
    [SerializeField]
    GameObject characterRoot;

    List<CommonIcon> prizeItems;
    string productsId;
    public void Awake()
    {
        // The panel starts hidden; show activates it.
        NGUITools.SetActive(this.gameObject, false);
        prizeItems = new List<CommonIcon>();
        // Creates Prize_Count - 1 = 5 grid icons, indices 0 to 4, which are filled by entries 1 to
        // 5 of the prize list.
        for (int i = 0; i < Prize_Count - 1; i++)
        {
            CommonIcon item = NGUITools.AddChild(mGrid.gameObject, Resources.Load("UI/PackageAwardItem", typeof(GameObject)) as GameObject).GetComponent<CommonIcon>();
            prizeItems.Add(item);
        }
        mGrid.Reposition();
    }
    public void OnBuy()
    {
        // An already-owned character only closes the panel, and no purchase starts.
        if (GameProfile.SharedInstance.IsCharacterBuyed(charID))
        {
            Close();
            return;
        }

        // When this check is true the purchase starts at once; otherwise the panel hides and a
        // confirmation dialog showing the shop tip decides.
        if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Package, Accounting_Prop_Type.Diamond))
        {
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;

            SkyNet.PurchaseProduct(productsId);
        }
        else
        {
            NGUITools.SetActive(this.gameObject, false);
            CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate(bool isOk) 
            {
                // Clearing the shared dialog delegate keeps this handler from running again on a
                // later, unrelated dialog.
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                if(isOk)
                {
                    SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                    SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;

                    SkyNet.PurchaseProduct(productsId);
                }
                else
                {
                    // Cancelling re-shows the panel without buying.
                    NGUITools.SetActive(this.gameObject, true);
                }
            };
            CommonDialogMgr.Instance.OpenCommonDialogUI(PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(productsId) + "？");
        } 
        
    }

    //成功回调
    void OnSkyNetUpPropLeveSuccess(string p)
    {
        // The SDK events are static and shared, so results for other products are ignored and
        // leave these handlers subscribed.
        if (productsId != p)
        {
            return;
        }

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;

        //记录购买状态
        GameProfile.SharedInstance.Player.AddSDKSuccessItem(productsId);

        NGUITools.SetActive(this.gameObject, false);
        List<PrizeShowData> prizeData = PrizeDataMgrMgr.Instance.GetPrizeInfo(prizeId);
        // successAction is passed as the reward dialog's callback rather than called here.
        PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(prizeData, "购买成功", delegate()
        {
            //刷新成功回掉
            if(successAction != null)
            {
                successAction();
            }

        });
        PELRIMEXRewardDialogMgr.Instance.OpenRewardModeUI(charID);

        //激活角色
        GameProfile.SharedInstance.Player.activePlayerCharacter = charID;
        //解锁主题
        CharacterThemeData.Instance.currentThemeId = 0;
        PELRIMEXCharacterInfoMgr.Instance.UpdateToActiveCharacter();
        WndCharacterSelectUIMgr.Instance.UpdateCharGrid(charID, CharacterThemeData.Instance.currentThemeId);
        // Saves the profile after the purchase record and the character changes above.
        GameProfile.SharedInstance.Serialize();

        ItemData itemData = null;
        // Gift data is uploaded only when the product id has an entry in the SDK item table.
        if (LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(productsId,out itemData))
        {
            GiveGiftsManager.UpLoadGiftData(itemData.nItemID);
        }
        

    }

    //失败回调
    void OnSkyNetUpPropLeveFailed(string p)
    {
        if (productsId != p)
        {
            return;
        }
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;

        // failedAction is optional, and the panel stays open after a failure.
        if(failedAction != null)
        {
            failedAction();
        }
    }

    public void Close()
    {
        NGUITools.SetActive(this.gameObject, false);
        // closeAction runs after the panel hides, and only on this path, not after a purchase.
        if (this.closeAction != null)
        {
            closeAction();
        }
    }
    private int prizeId;
    private int charID;
    private System.Action successAction;
    private System.Action failedAction;
    private System.Action closeAction;
    private int giftPush;

    public void showByAwardId(int awardId, System.Action successAction, System.Action failedAction = null, System.Action closeAction = null)
    {

        // Calls show for every SDK item whose function value equals awardId and whose type is
        // character; with no match nothing opens.
        foreach (var item in LoadConfigMgr.Instance.mDicItemDataSDKKey)
        {
            if (item.Value.nPropFuctionValue == awardId && item.Value.nItemType == (int)ItemDataType.PELRIMEX_CHARACTOR)
            {
                show(ShopConfig.GetCharacterIdByProductid(item.Value.sSDKShopItemID), successAction, failedAction, closeAction);
            }
        }
    }

    public void show(int characterId, System.Action successAction, System.Action failedAction, System.Action closeAction)
    {
        this.charID = characterId;
        this.successAction = successAction;
        this.failedAction = failedAction;
        this.closeAction = closeAction;
        NGUITools.SetActive(this.gameObject, true);
        StartCoroutine(StartToInitData(characterId));
    }

    /// <summary>
    /// Runs within one frame; the yield only ends the coroutine. If the product id has no SDK item
    /// entry, the price and reward slots keep whatever they showed before.
    /// </summary>
    IEnumerator StartToInitData(int iCharacterId)
    {
        productsId = ShopConfig.GetProductIdByCharacterId(iCharacterId);
        ItemData data = null;
        if (LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(productsId, out data))
        {
            prizeId = data.nPropFuctionValue;
            giftPush = data.nItemID;
            PrizeConfigData prizeData = null;
            mPriceLabel.text = data.nPrice.ToString() + " 购买";
            if (LoadConfigMgr.Instance.mDicPrizeConfigData.TryGetValue(prizeId, out prizeData))
            {

                PrizeItem item = null;
                CommonIcon icon = null;
                int itemId = 0;

                //第一个
                item = prizeData.nPrizeItem[0];
                PrizeGoodsType itemType = (PrizeGoodsType)item.nGoodsType;
                itemId = item.nGoodsID;
                UIDialogMgr.Instance.SetGoodsItemSprite(itemType, mMainPrizeIcon, itemId, false, true);
                string itemName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(itemType, itemId);
                string showLabel;
                if (itemType == PrizeGoodsType.PrizeGoods_LimitCharacter_Prop ||
                    itemType == PrizeGoodsType.PrizeGoods_Character_Theme)
                {
                    showLabel = ("[FFFF00]" + itemName);
                }
                else
                {
                    showLabel = itemName + "x" + item.nGoodsNum;
                }
                mMainPrizeNum.text = showLabel;

                // Example: with 3 prize entries, icons 0 and 1 show entries 1 and 2, and icons 2
                // to 4 are closed.
                for (int i = 1; i < Prize_Count; ++i)                                //其他物品
                {
                    icon = prizeItems[i - 1];
                    if (i < prizeData.nPrizeItem.Length)
                    {
                        item = prizeData.nPrizeItem[i];
                        itemType = (PrizeGoodsType)item.nGoodsType;
                        itemId = item.nGoodsID;
                        showLabel = "x" + item.nGoodsNum;
                        icon.OpenCommonIcon(itemType, itemId, showLabel, false, string.Empty);
                    }
                    else
                    {
                        icon.CloseCommonIcon();
                    }
                }
            }
        }
        // config is a field, so it keeps the last successfully found character data when this
        // lookup fails.
        if (LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(iCharacterId, out config))
        {
            titleSpt.text = config.mGiftName;
        }
        else
        {
            Debug.LogError("当前的id在角色表中找不到数据.......id = " + iCharacterId);
        }
        SetMobileMMLayout();
        if (mBuyBtnLabel != null)
        {
            // Owned characters show the bought text; others take the title from PushGiftManager
            // using the item id stored in giftPush.
            if (GameProfile.SharedInstance.IsCharacterBuyed(iCharacterId))
            {
                mBuyBtnLabel.text = "已购买";
            }
            else
            {
                mBuyBtnLabel.text = ISingleton<PushGiftManager>.Instance.GetBuyButtonTitle(giftPush);
            }
        }
        yield return null;
    }


    private void SetMobileMMLayout()
    {
        // The price icon is hidden before the null check, so it stays hidden if any button
        // reference is missing.
        mPriceIcon.gameObject.SetActive(false);
        if (mCloseBtn == null || mCancelBtn == null || mBuyBtn == null) return;
        // When GlobalConfig.IsMM is true, a cancel button replaces the close button, buy and
        // cancel sit side by side, the price icon shows and the buy label moves to x 30.
        if (GlobalConfig.IsMM)
        {
            mCloseBtn.SetActive(false);
            mCancelBtn.SetActive(true);

            mBuyBtn.transform.localPosition = new Vector3(190, 91.5f, 0);
            mCancelBtn.transform.localPosition = new Vector3(-40, 91.5f, 0);

            mPriceIcon.gameObject.SetActive(true);
            mBuyBtnLabel.transform.localPosition = new Vector3(30, mBuyBtnLabel.transform.localPosition.y,
                mBuyBtnLabel.transform.localPosition.z);
        }
        else
        {
            mCloseBtn.SetActive(true);
            mCancelBtn.SetActive(false);

            mBuyBtn.transform.localPosition = new Vector3(110, 91.5f, 0);
        }
    }
}
