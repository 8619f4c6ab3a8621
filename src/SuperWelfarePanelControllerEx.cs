/*
 * Shows one of six fixed gift packages in a reusable panel and handles claiming or buying it.
 * Awake builds six reward icon slots and the package table once, with the panel hidden. Open maps
 * a 1-based package number to a table entry. It resolves that entry's award and SDK product id
 * from the config dictionaries, then fills the labels and icons. OnBuy grants the award directly
 * when no product id was found. Otherwise it buys through the SkyNet SDK, sometimes after a
 * confirm dialog, and the SDK success event leads to the same AddPrize path. The close callback
 * given to Open runs when the panel is closed, or after the reward dialog is dismissed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class SuperWelfarePanelController : MonoBehaviour
{
    /// <summary>
    /// Number of reward icon slots built in Awake; awards with more items than this show only the
    /// first ones.
    /// </summary>
    private const int Prize_Count = 6;
    /// <summary>
    /// Number of package entries, and the upper bound the id passed to Open is clamped to.
    /// </summary>
    private const int Prize_Type_Count = 6;
    private static SuperWelfarePanelController _instance;
    [SerializeField]
    UIGrid mGrid;
    [SerializeField]
    UILabel mPrice;
    [SerializeField]
    UISprite mTitleSpt;
    [SerializeField]
    UILabel mTitleLable;
    [SerializeField]
    UILabel mInfoLabel;
    [SerializeField]
    UILabel mBtnLabel;
    [SerializeField]
    GameObject mCloseBtn;
    [SerializeField]
    GameObject mCancelBtn;
    [SerializeField]
    GameObject mBuyBtn;
    [SerializeField]
    UISprite mPriceIcon;
    /// <summary>
    /// Icon slots created once in Awake and reused by every Open.
    /// </summary>
    List<CommonIcon> prizeItems;
    /// <summary>
    /// Package table indexed by Open's id minus one; each entry links to a super gift config
    /// through superGiftId.
    /// </summary>
    PackageData[] arrPackageConfigs;
    /// <summary>
    /// Award id of the currently shown package; it is used both to look up the SDK product and to
    /// grant the reward in AddPrize.
    /// </summary>
    int prizeId;
    System.Action OnCloseCallBack;
    /// <summary>
    /// SDK product id of the current package; when empty, buying grants the reward without payment.
    /// </summary>
    string productsId = string.Empty;
    /// <summary>
    /// Loads the dialog on first access and caches its controller; later accesses reuse it.
    /// </summary>
    public static SuperWelfarePanelController Instance
    {
        get {
            if (_instance == null)
            {
                _instance = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_SuperWelfarePanel).GetComponent<SuperWelfarePanelController>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Runs once when the dialog loads, so the icons and the package table exist before any Open
    /// call.
    /// </summary>
    public void Awake()
    {
        NGUITools.SetActive(this.gameObject, false);
        prizeItems = new List<CommonIcon>();
        for (int i = 0;i<Prize_Count;i++)
        {
            // Each slot is an instance of the same prefab parented to the grid, so the grid can
            // lay them out.
            CommonIcon prizeItem = NGUITools.AddChild(mGrid.gameObject,Resources.Load("UI/PELRIMEXAwardItem",typeof(GameObject)) as GameObject).GetComponent<CommonIcon>();
            prizeItems.Add(prizeItem);
        }
        // Lays out the newly added slots immediately so their positions are correct before the
        // first Open.
        mGrid.Reposition();
        //主要是提供这个界面复用的场景
        arrPackageConfigs = new PackageData[Prize_Type_Count];
        PackageData package1 = new PackageData();
        package1.superGiftId = 5;
        package1.infoLabel = "价值[FFFF00]50元[FFFFFF]的礼包,我们[FFFF00]免费赠送[FFFFFF]!快来领取吧!";
        package1.titleSpriteName = "SuperWelfareGiftTitle";
        package1.titleGiftName = "*公测大礼包*";
        package1.price = "免费领取";
        arrPackageConfigs[0] = package1;

        PackageData package2 = new PackageData();
        package2.superGiftId = 1;
        package2.infoLabel = "不能被体力阻挠前行,体力值不足时来瓶R饮料吧!折扣礼包售卖中!";
        package2.titleSpriteName = "ReviveEnergyGiftTitle";
        package2.titleGiftName = "*复活能量包*";
        package2.price = "8 购买";
        arrPackageConfigs[1] = package2;

        PackageData package3 = new PackageData();
        package3.superGiftId = 6;
        package3.infoLabel = "0.1元就可获取超值大礼，你还在等什么！";
        package3.titleSpriteName = "SuperGiftPackage";
        package3.titleGiftName = "*超值大礼包*";
        package3.price = "0.1元购买";
        arrPackageConfigs[2] = package3;

        PackageData package4 = new PackageData();
        package4.superGiftId = 7;
        package4.infoLabel = "1元超值福利，限量购买！";
        package4.titleSpriteName = "DiscountWelfare";
        package4.titleGiftName = "*特惠大礼包*";
        package4.price = "1元购买";
        arrPackageConfigs[3] = package4;

        PackageData package5 = new PackageData();
        package5.superGiftId = 8;
        package5.infoLabel = "稀有道具首次开售！还不快来买！";
        package5.titleSpriteName = "RunningSuprise";
        package5.titleGiftName = "*奔跑惊喜包*";
        package5.price = "5元购买";
        arrPackageConfigs[4] = package5;

        PackageData package6 = new PackageData();
        package6.superGiftId = 9;
        package6.infoLabel = "惊喜无限，活动包限时售卖ing！";
        package6.titleSpriteName = "RunningActivity";
        package6.titleGiftName = "*奔跑活动包*";
        package6.price = "19元购买";
        arrPackageConfigs[5] = package6;
    }
    /// <summary>
    /// Example: Open(0) clamps to 1 and shows entry 0 (superGiftId 5), while Open(9) clamps to 6
    /// and shows entry 5. prizeId and productsId are only assigned when their lookups succeed; if a
    /// lookup fails, they keep the values from an earlier Open. Labels are set even when the super
    /// gift config is missing.
    /// </summary>
    public void Open(int id, System.Action OnClose = null)
    {
        //适配  根据超值礼包编号 显示对应的东西 给类定死编号和收费代码
        id = Mathf.Clamp(id, 1, Prize_Type_Count);
        id--;
        ItemData item = null;
        mPrice.text = arrPackageConfigs[id].price;
        mTitleLable.text = arrPackageConfigs[id].titleGiftName;
        mInfoLabel.text = arrPackageConfigs[id].infoLabel;
        int superGiftId = arrPackageConfigs[id].superGiftId;

        SuperGiftConfigData superGiftConfigData;
        // Chain of lookups: super gift config gives the award id, the award id gives the item with
        // its SDK product id, and the award id also gives the prize item list.
        if(LoadConfigMgr.Instance.mDicSuperGiftData.TryGetValue(superGiftId,out superGiftConfigData))
        {
                    
            this.prizeId = superGiftConfigData.nAwardID;
			if(LoadConfigMgr.Instance.mDicItemData.TryGetValue(prizeId,out item))
			{
				this.productsId = item.sSDKShopItemID;	
			}
            PrizeConfigData prizeData = null;
            if(LoadConfigMgr.Instance.mDicPrizeConfigData.TryGetValue(prizeId,out prizeData))
            {
                // Button layout is chosen from the award id, before the button label is set.
                SetMobileMMLayout(prizeId);
                if (this.mBtnLabel != null)
                {
                    this.mBtnLabel.text = PushGiftManager.Instance.GetBuyButtonTitle(prizeId);
                }
                for(int i = 0 ;i<Prize_Count;i++)
                {
                    CommonIcon prizeItem = prizeItems[i];
                    PrizeItem prizeData2 = null;
                    // Slots past the end of the award's item list are hidden. Example: a 3-item
                    // award fills slots 0 to 2 and closes slots 3 to 5.
                    if (i < prizeData.nPrizeItem.Length)
                    {
                        prizeData2 = prizeData.nPrizeItem[i];
                        PrizeGoodsType prizeGoodsType = (PrizeGoodsType)prizeData2.nGoodsType;
                        int prizeGoodsID = prizeData2.nGoodsID;
                        string itemName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(prizeGoodsType, prizeGoodsID);
                        // The caption is the item name followed by "x" and the count.
                        prizeItem.OpenCommonIcon(prizeGoodsType, prizeGoodsID, itemName + "x" + prizeData2.nGoodsNum);
                    }
                    else
                    {
                        prizeItem.CloseCommonIcon();
                    }
                }
            }
        }
        // The callback is replaced on each Open, so only the latest caller is notified.
        this.OnCloseCallBack = OnClose;
        NGUITools.SetActive(this.gameObject, true);
    }
    public void Close()
    {
        CloseCallBack();
    }
    /// <summary>
    /// Hides the panel; passing false suppresses the callback, which lets AddPrize defer it until
    /// the reward dialog closes.
    /// </summary>
    void CloseCallBack(bool CallCloseCallBack = true)
    {
        NGUITools.SetActive(this.gameObject, false);
        if (CallCloseCallBack)
        {
            if (OnCloseCallBack != null)
            {
                OnCloseCallBack();
            }
        }
    }
    /// <summary>
    /// Subscribes to the SDK events right before each purchase request; the handlers unsubscribe
    /// themselves when an event for this product arrives.
    /// </summary>
    public void OnBuy()
    {
        if (String.IsNullOrEmpty(productsId))
        {
            AddPrize(true);
        }
        else
        {
            // When this check passes, the purchase starts at once. Otherwise the panel is hidden
            // and the player must confirm in the common dialog first.
            if (PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Package, Accounting_Prop_Type.Diamond))
            {
                SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
                SkyNet.PurchaseProduct(productsId);
            }
            else
            {
                NGUITools.SetActive(this.gameObject, false);
                // The handler clears the shared delegate on its first click, so it fires only
                // once. Confirming starts the purchase; cancelling shows this panel again.
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) =>
                {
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
    }
    /// <summary>
    /// SDK events are shared, so results for other products are ignored. A matching success
    /// unsubscribes both handlers, records the SDK purchase and grants the reward. It then uploads
    /// gift data for the item whose SDK key is this product id.
    /// </summary>
    void OnSkyNetUpPropLeveSuccess(string p)
    {
        if (productsId == p)
        {
            SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
            GameProfile.SharedInstance.Player.AddSDKSuccessItem(productsId);
            AddPrize();
			ItemData item = null;
			if(LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(productsId,out item))
			{
				GiveGiftsManager.UpLoadGiftData(item.nItemID);
			}
        }
    }
    /// <summary>
    /// Opens the reward dialog and hides this panel without its callback, so OnCloseCallBack fires
    /// once, when the reward dialog closes. Every super gift config whose award equals prizeId gets
    /// its bought count raised, so packages sharing an award are counted together. Prize data is
    /// recorded only when bAddPrize is true, which is the no-product path of OnBuy; the SDK success
    /// path passes false.
    /// </summary>
    void AddPrize(bool bAddPrize = false)
    {
        List<PrizeShowData> awards = PrizeDataMgrMgr.Instance.GetPrizeInfo(prizeId);
        PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(awards, "购买成功",() => { 
            if (OnCloseCallBack != null) { 
                    OnCloseCallBack(); } });
        CloseCallBack(false);
        foreach(KeyValuePair<int ,SuperGiftConfigData>item in LoadConfigMgr.Instance.mDicSuperGiftData)
        {
            if (item.Value.nAwardID == prizeId)
            {
                GameProfile.SharedInstance.AddSuperGiftBoughtTime(item.Value.SuperGiftId);
            } 
        }
        if (bAddPrize)
        {
            PrizeDataMgrMgr.Instance.AddPrizeData(prizeId,eStatisticsSDK.Buy_Package_Prize);
        }
    }
    /// <summary>
    /// A matching failure only removes both handlers; the panel stays open, so the player can buy
    /// again.
    /// </summary>
    void OnSkyNetUpPropLeveFailed(string p)
    {
        if (productsId == p)
        {
            SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
        }
    }
    /// <summary>
    /// The price icon is hidden first. If any of the three button references is missing, the method
    /// returns with the icon still hidden. When GlobalConfig.IsMM is set, ids other than 6001 get
    /// side-by-side Buy and Cancel buttons plus the price icon, and 6001 gets only a centred Buy
    /// button. Otherwise Buy is centred and Close shows for every id except 6001.
    /// </summary>
    void SetMobileMMLayout(int id)
    {
        mPriceIcon.gameObject.SetActive(false);
        if (this.mCloseBtn == null || this.mCancelBtn == null || this.mBuyBtn == null)
        {
            return;
        }
        if (GlobalConfig.IsMM)
        {
            if (id != 6001)
            {
                this.mCloseBtn.SetActive(false);
                this.mCancelBtn.SetActive(true);
                this.mBuyBtn.transform.localPosition = new Vector3(110f, 91.5f, 0);
                this.mCancelBtn.transform.localPosition = new Vector3(-130f, 91.5f, 0);
                this.mPriceIcon.gameObject.SetActive(true);
                this.mBtnLabel.transform.localPosition = new Vector3(25f, this.mBtnLabel.transform.localPosition.y, this.mBtnLabel.transform.localPosition.z);
            }
            else
            {
                this.mCloseBtn.SetActive(false);
                this.mCancelBtn.SetActive(false);
                this.mBuyBtn.transform.localPosition = new Vector3(0f, 91.5f, 0);
            }
        }
        else
        {
            if (id != 6001)
            {
                this.mCloseBtn.SetActive(true);
            }
            else
            {
                this.mCloseBtn.SetActive(false);
            }
            this.mCancelBtn.SetActive(false);
            this.mBuyBtn.transform.localPosition = new Vector3(0f, 91.5f, 0);
        }
    }
}

/// <summary>
/// One package entry with the texts shown by Open and the super gift config id it links to.
/// </summary>
class PackageData
{
    public string productId;
    public string titleSpriteName;
    public string titleGiftName;
    public string infoLabel;
    public string price;
    public int superGiftId;
}
