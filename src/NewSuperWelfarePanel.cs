/*
 * Shows one discounted gift pack as a popup. Awake builds five reusable reward icons, and Open
 * fills the title, buy button and icons from the super gift, item and prize config tables. OnBuy
 * then either grants the prize directly or starts a purchase through the SDK. Open keeps the prize
 * id and SDK product id in fields, and OnBuy, the purchase event handlers and AddPrize read them,
 * so Open must run before a purchase. The close callback given to Open runs on Close, or after the
 * reward dialog closes following a purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class NewSuperWelfarePanel : MonoBehaviour
{

    /// <summary>
    /// Six prize slots in total: slot 0 is the main prize with its own icon and label, so only the
    /// remaining five become grid icons.
    /// </summary>
    private const int Prize_Count = 6;
    private static NewSuperWelfarePanel _instance;

    [SerializeField]
    private GameObject characterRoot;
    [SerializeField]
    private UILabel titleSpt;
    [SerializeField]
    private UIGrid mGrid;
    [SerializeField]
    private UILabel mPriceLabel;
    [SerializeField]
    private UILabel mBuyBtnLabel;
    [SerializeField]
    GameObject mCloseBtn;
    [SerializeField]
    GameObject mCancelBtn;
    [SerializeField]
    GameObject mBuyBtn;    
    [SerializeField]
    UISprite mPriceIcon;
    [SerializeField]
    private UISprite mMainPrizeIcon;
    [SerializeField]
    private UILabel mMainPrizeNum;
    [SerializeField]
    private UILabel mInfoLabel;


    private CharacterInitData config;
    private List<CommonIcon> prizeItems;//狂买礼包物品
    /// <summary>
    /// SDK product id of the award item; null or empty makes OnBuy grant the prize without a
    /// purchase.
    /// </summary>
    private string productsId;
    /// <summary>
    /// Award id from the super gift config, used as a key into both the item table and the prize
    /// config table.
    /// </summary>
    private int prizeId;
    private int charID;

    /// <summary>
    /// Set on every Open; Close and the reward dialog's callback invoke it, while AddPrize hides
    /// the panel without it so it runs only once.
    /// </summary>
    private Action OnCloseCallBack;

    public static NewSuperWelfarePanel Instance           //单例
    {
        get
        {
            // Loads the dialog prefab through UIDialogMgr on first access and caches its
            // component; Awake then keeps it hidden until Open is called.
            if (_instance == null)
            {
                _instance = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_NewSuperWelfarePanel).GetComponent<NewSuperWelfarePanel>();
            }
            return _instance;
        }
    }

    public void Awake()    /// 狂买礼包 UI 初始化
    {
        // Start hidden; only Open makes the panel visible.
        NGUITools.SetActive(this.gameObject, false);

        prizeItems = new List<CommonIcon>();



        // Builds Prize_Count - 1 = 5 icons from the award item prefab; Open maps config item i to
        // icon i - 1.
        for (int i = 0; i < Prize_Count - 1; i++)
        {
            CommonIcon mPrize = NGUITools.AddChild(mGrid.gameObject, Resources.Load("UI/PackageAwardItem", typeof(GameObject)) as GameObject).GetComponent<CommonIcon>();
            prizeItems.Add(mPrize);
        }
        // Lays out the new children once; the icons are reused on every Open, not rebuilt.
        mGrid.Reposition();
    }

    public void Open(int superGiftId, System.Action OnClose = null)
    {
        // Gift id 1 gets a fixed price, title and info text here; other ids keep whatever these
        // labels already show.
        if (superGiftId == 1)
        {
            mPriceLabel.text = "8 购买";
            titleSpt.text = "*复活能量包*";
            mInfoLabel.text = "不能被体力阻挠前行,体力值不足时来瓶R饮料吧!折扣礼包售卖中!";
        }
        ItemData itemData = null;
        SuperGiftConfigData mSuperGiftConfigData = null;
        // Each lookup may miss; when one does, the matching fields and labels keep their values
        // from the previous Open and the panel is still shown.
        if (LoadConfigMgr.Instance.mDicSuperGiftData.TryGetValue(superGiftId, out mSuperGiftConfigData))
        {
            prizeId = mSuperGiftConfigData.nAwardID;
            if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(prizeId, out itemData))
            {
                productsId = itemData.sSDKShopItemID;
            }
            PrizeConfigData mPrizeConfigData = null;
            if (LoadConfigMgr.Instance.mDicPrizeConfigData.TryGetValue(prizeId, out mPrizeConfigData))
            {
                // Places the buttons for the current store mode before the labels are filled.
                this.SetMobileMMLayout(prizeId);
                if (mBuyBtnLabel != null)
                {
                    mBuyBtnLabel.text = ISingleton<PushGiftManager>.Instance.GetBuyButtonTitle(prizeId);
                }
                
                PrizeItem mPrize = null;
                CommonIcon mCommonIcon = null;
                int spriteName = 0;//物品 Name
                // Item 0 is the main prize, so nPrizeItem must hold at least one entry.
                mPrize = mPrizeConfigData.nPrizeItem[0];
                string mainPrizeText, mainPrizeName;
                PrizeGoodsType goodsType = (PrizeGoodsType)mPrize.nGoodsType;
                spriteName = mPrize.nGoodsID;
                UIDialogMgr.Instance.SetGoodsItemSprite(goodsType, mMainPrizeIcon, spriteName, false, true);
                mainPrizeName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(goodsType, spriteName);
                // Limited character props and character themes show their name in yellow with no
                // count; other goods show the name followed by "x" and the count.
                if (goodsType == PrizeGoodsType.PrizeGoods_LimitCharacter_Prop || goodsType == PrizeGoodsType.PrizeGoods_Character_Theme)
                {
                    mainPrizeText = "[FFFF00]" + mainPrizeName;
                }
                else
                {
                    mainPrizeText = mainPrizeName + "x" + mPrize.nGoodsNum;
                }
                mMainPrizeNum.text = mainPrizeText;
                // Example: with three config items, icons 0 and 1 show items 1 and 2, and icons 2
                // to 4 are closed.
                for (int i = 1; i < Prize_Count; i++)
                {
                    mCommonIcon = prizeItems[i - 1];
                    mPrize = null;
                    if (i < mPrizeConfigData.nPrizeItem.Length)
                    {
                        mPrize = mPrizeConfigData.nPrizeItem[i];
                        goodsType = (PrizeGoodsType)mPrize.nGoodsType;
                        spriteName = mPrize.nGoodsID;
                        mCommonIcon.OpenCommonIcon(goodsType, spriteName, "x" + mPrize.nGoodsNum);
                    }
                    else
                    {
                        mCommonIcon.CloseCommonIcon();
                    }
                }
            }
        }
        // Assigned on every call, so a null argument clears the callback left by a previous Open.
        this.OnCloseCallBack = OnClose;
        NGUITools.SetActive(this.gameObject, true);
    }

    public void Close()
    {
        this.CloseCallBack();
    }

    /// <summary>
    /// Hides the panel; passing false skips the close callback, which AddPrize does because the
    /// reward dialog runs it instead.
    /// </summary>
    private void CloseCallBack(bool CallCloseCallBack = true)
    {
        NGUITools.SetActive(this.gameObject, false);
        if (CallCloseCallBack && this.OnCloseCallBack != null)
        {
            this.OnCloseCallBack();
        }
    }

    public void OnBuy()
    {
        // With no SDK product the pack is granted directly, with bAddPrize true so the prize data
        // is also added.
        if (string.IsNullOrEmpty(productsId))
        {
            this.AddPrize(true);
            return;
        }
        // When this check passes the purchase starts at once; otherwise the user must first
        // confirm in the common dialog.
        if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Package, Accounting_Prop_Type.Diamond))
        {
            // Subscribes before requesting the purchase so a result raised during the call is not
            // missed.
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
            SkyNet.PurchaseProduct(productsId);
        }
        else
        {
            // The panel stays hidden while the confirm dialog is open, and is shown again only if
            // the user cancels.
            NGUITools.SetActive(this.gameObject, false);
            CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate (bool isOk)
            {
                // Clearing the shared dialog delegate makes this handler one-shot, so later
                // dialogs don't start another purchase.
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                if (isOk)
                {
                    SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                    SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
                    SkyNet.PurchaseProduct(productsId);
                }
                else
                {
                    NGUITools.SetActive(this.gameObject, true);
                }
            };
            CommonDialogMgr.Instance.OpenCommonDialogUI(PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(productsId) + "？");
        }
    }

    private void OnSkyNetUpPropLeveSuccess(string p)
    {
        // The SDK events are static and shared by every listener, so only results for this panel's
        // product are handled, and both handlers are removed together.
        if (productsId == p)
        {
            SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;

            // Records the purchase, then grants through AddPrize(false), which shows the rewards
            // without adding the prize data itself, then uploads the item id found by its SDK key.
            GameProfile.SharedInstance.Player.AddSDKSuccessItem(productsId);
            this.AddPrize(false);
            ItemData mItemData;
            if (LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(productsId, out mItemData))
            {

                GiveGiftsManager.UpLoadGiftData(mItemData.nItemID);
            }
        }
    }

    /// <summary>
    /// Shows the reward list for prizeId, hides this panel without firing the close callback, and
    /// counts one more purchase for each super gift whose award id matches; the close callback runs
    /// when the reward dialog closes.
    /// </summary>
    private void AddPrize(bool bAddPrize = false)
    {
        List<PrizeShowData> mPrizeList = PrizeDataMgrMgr.Instance.GetPrizeInfo(prizeId);
        PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(mPrizeList, "购买成功", new PELRIMEXRewardDialogUI.CALLBACK_FUNC(() =>
        {
            if (this.OnCloseCallBack != null)
            {
                this.OnCloseCallBack();
            }
        }));

        this.CloseCallBack(false);

        // Several super gifts may share one award id, and each of them gets its bought count
        // raised.
        foreach (KeyValuePair<int, SuperGiftConfigData> obj in LoadConfigMgr.Instance.mDicSuperGiftData)
        {
            if (obj.Value.nAwardID == prizeId)
            {
                GameProfile.SharedInstance.AddSuperGiftBoughtTime(obj.Value.SuperGiftId);
            }
        }
        if (bAddPrize)
            PrizeDataMgrMgr.Instance.AddPrizeData(prizeId, eStatisticsSDK.Buy_MiniGift);
    }

    private void OnSkyNetUpPropLeveFailed(string p)
    {
        // On a failure both subscriptions are dropped and the panel is left as it is, so the user
        // can press buy again.
        if (productsId == p)
        {
            SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
        }

    }

    private void SetMobileMMLayout(int id)
    {
        // The price icon is hidden first and shown again in only one branch; if any button
        // reference is missing, nothing else in the layout changes.
        mPriceIcon.gameObject.SetActive(false);
        if (mCloseBtn == null || mCancelBtn == null || mBuyBtn == null)
            return;

        // With GlobalConfig.IsMM set, prize ids other than 6001 get a cancel button beside the buy
        // button, with the price icon shown and the label moved right; 6001 gets neither a close
        // nor a cancel button.
        if (GlobalConfig.IsMM)
        {
            if (id != 6001)
            {
                mCloseBtn.SetActive(false);
                mCancelBtn.SetActive(true);
                mBuyBtn.transform.localPosition = new Vector3(190f, 91.5f, 0);
                mCancelBtn.transform.localPosition = new Vector3(-40f, 91.5f, 0);

                mPriceIcon.gameObject.SetActive(true);
                mBuyBtnLabel.transform.localPosition = new Vector3(25, mBuyBtnLabel.transform.localPosition.y, mBuyBtnLabel.transform.localPosition.z);
            }
            else
            {
                mCloseBtn.SetActive(false);
                mCancelBtn.SetActive(false);
                mBuyBtn.transform.localPosition = new Vector3(90f, 91.5f, 0);
            }

        }
        else
        {
            // Without that mode there is never a cancel button; the close button is hidden only
            // for prize id 6001, and the buy button takes the centre position.
            if (id != 6001)
            {
                mCloseBtn.SetActive(true);
            }
            else
            {
                mCloseBtn.SetActive(false);
            }
            mCancelBtn.SetActive(false);
            mBuyBtn.transform.localPosition = new Vector3(90f, 91.5f, 0);
        }

    }

}
