/*
 * One row of the shop list, bound to a PELRIMEXShopBaseData by OpenShopItem and shown in one of
 * two modes. Props show their level and next upgrade cost with the buy button hidden; other goods
 * show a price and a buy button. Buying hooks the SDK success and failure events before the
 * purchase call, and whichever handler fires unhooks both. On success the item is granted, the buy
 * recorded, the profile saved, and the shop and money views refreshed.
 */
using UnityEngine;

public class PELRIMEXShopItem : MonoBehaviour 
{
    public UISprite mSaleState;
	public UISprite mItemSprite;
	public GameObject mLeveBtn;
	public GameObject mBuyBtn;
	public UILabel mNameLabel;
	public UILabel mExplaneLabel;
	public ComonCostItem mCostPropItem;
	public ComonCostItem mCostOtherItem;
	
	/// <summary>
	/// Set by OpenShopItem before either refresh runs. The click and refresh paths do nothing while
	/// it is null.
	/// </summary>
	private PELRIMEXShopBaseData mShopBaseData = null;
	private void Start () {
        UIEventListener.Get(mBuyBtn).onClick += OnClickBuyBtn;
	}
	
	private void OnSkyNetPropUpLeveFailed(string productsId)
	{
	}

	private void OnClickBuyBtn(GameObject go)
	{
		if (mShopBaseData == null)
		{
			return;
		}
		// When this check passes, the purchase starts at once. Otherwise a confirm dialog shows
		// the price text and buys only on OK.
		if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Shop, Accounting_Prop_Type.Gold))
		{
			SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetBuySuccess;
			SkyNetSDKController.PurchaseFailedEvent += OnSkyNetBuyFailed;
			Debug.LogError("购买：" + mShopBaseData.sSDKShopItemID);
			SkyNet.PurchaseProduct(mShopBaseData.sSDKShopItemID);
		}
		else
		{
			CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate(bool isOk){
				// The handler clears the dialog's whole delegate on its first call, so it fires
				// once whichever button was pressed.
				CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
				if (isOk)
				{
					SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetBuySuccess;
					SkyNetSDKController.PurchaseFailedEvent += OnSkyNetBuyFailed;
					SkyNet.PurchaseProduct(mShopBaseData.sSDKShopItemID);
				}
			};
			CommonDialogMgr.Instance.OpenCommonDialogUI(PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(mShopBaseData.sSDKShopItemID)+ "？");
		}
	}
	
	public void OpenShopItem(PELRIMEXShopBaseData data, bool isprop)
	{
		gameObject.SetActive(true);
		mShopBaseData = data;
		if (isprop)
		{
			UpdataPropUI();
		}
		else
		{
			UpdataOtherUI();
		}
		
		// 0 and any unknown state hide the badge; 1, 2 and 3 each pick a badge sprite.
		updateSaleState(data.saleState);
	}
	
	private void updateSaleState(int state)
	{
		switch (state)
        {
            
			case 0:
				mSaleState.gameObject.SetActive(false);
				break;
            case 1:
                mSaleState.gameObject.SetActive(true);
                mSaleState.spriteName = "HotSale";
                break;
            case 2:
                mSaleState.gameObject.SetActive(true);
                mSaleState.spriteName = "Favorable";
                break;
            case 3:
                mSaleState.gameObject.SetActive(true);
                mSaleState.spriteName = "Discount";
				break;
			default:
                mSaleState.gameObject.SetActive(false);
                break;
        }
	}
	
	public void CloseItem()
	{
		gameObject.SetActive(false);
	}
	
	private void UpdataPropUI()
	{
		if (mShopBaseData == null)
		{
			return;
		}
		
		// Refreshes the description and bonus for a first or repeat buy before they are drawn.
		IsFirstBuy();
		
		// Past the max level nothing below runs, so the widgets keep whatever they showed before.
		if (mShopBaseData.nPropLeve > mShopBaseData.nPropMaxLeve)
		{
			return;
		}
		
		int costLeve = mShopBaseData.nPropLeve;
		
		PropUpLeveConfig propConfig = null;
		if (LoadConfigMgr.Instance.mDicPropUpLeveData.TryGetValue(mShopBaseData.nItemID, out propConfig))
		{
			PropUpLeveData data = null;
			// Shows the cost of the next level, so at level 2 it looks up the level-3 entry. No
			// entry means no further upgrade, so the cost and level button are hidden.
			if (propConfig.dicPropLeveData.TryGetValue(costLeve + 1, out data))
			{
				mCostPropItem.OpenCostItem(data.nCostItemID, data.nCostItemNum);
				mLeveBtn.SetActive(true);
			}
			else
			{
				mCostPropItem.CloseCostItem();
				mLeveBtn.SetActive(false);
			}
		}
		mCostOtherItem.CloseCostItem();
		
		mBuyBtn.SetActive(false);
		
		// [ffff00] is an NGUI color tag; at level 2 of 5 the suffix reads (Lv.2/5).
		mNameLabel.text = "" + mShopBaseData.strItemName + "[ffff00](Lv." + mShopBaseData.nPropLeve + "/" + mShopBaseData.nPropMaxLeve + ")";
		// Each # in the description becomes the current level.
		string explane = mShopBaseData.strItemExplane.Replace("#", mShopBaseData.nPropLeve.ToString());
		Debug.LogError("" + mShopBaseData.strItemExplane);
		mExplaneLabel.text = "" + explane;
		UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mItemSprite, mShopBaseData.nItemIcon);
	}
	
		private void UpdataOtherUI()
	{
		if (mShopBaseData == null)
		{
			return;
		}
		
		IsFirstBuy();
		
		mCostPropItem.CloseCostItem();
		mCostOtherItem.OpenCostItem(mShopBaseData.nCostItemID, mShopBaseData.nCostItemNum);
		mLeveBtn.SetActive(false);
		
		mBuyBtn.SetActive(true);
		
		mNameLabel.text = "" + mShopBaseData.strItemName;
		mExplaneLabel.text = "" + mShopBaseData.strItemExplane;
		UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mItemSprite, mShopBaseData.nItemIcon);
	}
	
	private void IsFirstBuy()
	{
		PlayerStats playerStats = GameProfile.SharedInstance.Player;
		// With no player loaded, the first-buy text and value are used.
		bool isFirstBuy = true;
		if (playerStats != null)
		{
			isFirstBuy = playerStats.bIsFirstBuyItem(mShopBaseData.nItemID);
		}
		ItemData itemData = null;
		LoadConfigMgr.Instance.mDicItemData.TryGetValue(mShopBaseData.nItemID, out itemData);
		if (itemData != null)
		{
			if (isFirstBuy)
			{
				// Overwrites the shared entry. nItemAddProperty lands in DataLock under this item
				// ID.
				mShopBaseData.strItemExplane = itemData.strFirstBuyDes;
				mShopBaseData.nItemAddProperty = itemData.nFirstBuyFucntionValue;
			}
			else
			{
				mShopBaseData.strItemExplane = itemData.strDes;
				mShopBaseData.nItemAddProperty = itemData.nPropFuctionValue;
			}
		}
	}
	
	private void OnSkyNetBuySuccess(string productsId)
	{
		SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuySuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyFailed;
		
		PlayerStats playerStats = GameProfile.SharedInstance.Player;
		if (playerStats != null)
		{
			string tempStr = string.Empty;
			ItemData tempItemData = null;
			if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(mShopBaseData.nItemID, out tempItemData))
			{
				// Coins pass "0" and diamonds "18" as AddItem's third argument; other types pass
				// an empty string.
				eItemType itemType = (eItemType)tempItemData.nItemType;
				if (itemType == eItemType.ItemType_Coin)
				{
					tempStr = 0 + "";
				}
				else if (itemType == eItemType.ItemType_Diamond)
				{
					tempStr = 18 + "";
				}
			}

			// Runs again so the granted amount matches a first or repeat buy before
			// AddItem2BuyList records this purchase.
			IsFirstBuy();
			playerStats.AddItem(mShopBaseData.nItemID, mShopBaseData.nItemAddProperty, tempStr);
			playerStats.AddItem2BuyList(mShopBaseData.nItemID);
			PELRIMEXShopMgr.Instance.UpdateShopMainUI();
		}
		// The profile is saved even when no player is loaded.
		GameProfile.SharedInstance.Serialize();

		WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
	}
	
	private void OnSkyNetBuyFailed(string productsId)
	{
		SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuySuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyFailed;
	}
}
