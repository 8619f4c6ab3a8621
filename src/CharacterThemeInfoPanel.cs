/*
 * Shows the price and purchase button for one character theme and buys it, either with currency
 * the player already holds or through an SDK purchase. Open looks up the theme's config by id and
 * stores its currency id, amount and theme id in fields. It enables the button only when the
 * character is unlocked and not limited. Purchase reads those fields and tries to deduct the
 * price. On success it records the theme, makes it current, activates the character, reopens the
 * upgrade panel and saves the profile. When the player is short, it subscribes to the SDK purchase
 * events, sometimes after a confirmation dialog, and the success handler retries the deduction and
 * repeats those follow-up steps.
 */
using UnityEngine;


public class CharacterThemeInfoPanel : MonoBehaviour
{	
	[SerializeField]
	private UILabel mTips;
	
	[SerializeField]
	private UILabel mCharacterDes;
	
	[SerializeField]
	private ComonCostItem mCostItem;
	
	[SerializeField]
	private UISprite mPurchaseBtnSpt;
	
	[SerializeField]
	private BoxCollider mPurchaseCollider;
	
	/// <summary>
	/// Set by Open and read by Purchase and the SDK success handler, so Open must run before either
	/// of them.
	/// </summary>
	private int currencyId;
	private int currencyNum;

    private int currentThemeId;

    private CharacterStats charStats;
	
	private string themeName;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// If the theme id is not in the config, only an error is logged, and the price fields keep
    /// whatever the previous Open stored.
    /// </summary>
    public void Open(CharacterStats characterState,int themeId)
    {
        NGUITools.SetActive(gameObject, true);
        charStats = characterState;

		CharacterThemePropConfigData tThemeConfigData = null;
        
		LoadConfigMgr.Instance.mCharacterThemeConfigData.TryGetValue(themeId,out tThemeConfigData);
        if (tThemeConfigData != null)
        {
			themeName = tThemeConfigData.strPropName;
			mTips.text = tThemeConfigData.strPropDesc;
			currencyId = tThemeConfigData.nCurrencyID;
			currencyNum = tThemeConfigData.nCurrencyNum;
			
			mCostItem.OpenCostItem(currencyId,currencyNum);

            currentThemeId = themeId;
			
			
			string colorStr = "";
			
			// The button is lit and clickable only for an unlocked, non-limited character.
			// Otherwise the gray sprite is used and the collider is turned off, so clicks never
			// reach Purchase. The NGUI color prefix turns the text white when the theme can be
			// bought and red when it cannot.
			if(characterState.unlocked && !characterState.limited)
			{
				mPurchaseBtnSpt.spriteName = "Btn_Gloden";
				mPurchaseCollider.enabled = true;
				colorStr = "[FFFFFF]";
			}
			else
			{
				mPurchaseBtnSpt.spriteName = "Btn_Gray";
				mPurchaseCollider.enabled = false;
				colorStr = "[FF0000]";
			}
            mCharacterDes.text = colorStr + "解锁人物后可购买这款时装";
        }
        else
        {
            Debug.LogError("could not find the theme config with theme id = " + themeId);
        }
    }

    public void Purchase()
    {
        PlayerStats playerState = GameProfile.SharedInstance.Player;
        if (playerState != null)
        {
			// SubItem returns whether the deduction was made; the remaining arguments are the
			// string "30" and the theme id.
			bool success = playerState.SubItem(currencyId,currencyNum,30 + string.Empty,currentThemeId.ToString());
			if (success)
			{
				CharacterThemeData.Instance.addCharacterThemeData(currentThemeId,1);
				CharacterThemeData.Instance.currentThemeId = currentThemeId;
                GameProfile.SharedInstance.Player.activePlayerCharacter = charStats.characterId;
                PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI(charStats, currentThemeId, true);
                GameProfile.SharedInstance.Serialize();
                WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
			}
			else
			{
				// The shortfall drives both the dialog text and the shop product lookup, e.g. a
				// price of 500 with 320 held gives 180.
				int differNum = currencyNum - playerState.GetItemNum(currencyId);
				ItemData tItemData = null;
				if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(currencyId, out tItemData))
				{
					Debug.LogError("not find item id = " + currencyId);
					return;
				}
				if (shouldShowConfirmDialog(tItemData))
				{
					string sCurrencyName = tItemData.nItemType == 1 ? "金币" : "钻石";
					
					// The handler clears the dialog's delegate on its first call, so it reacts to
					// one click only, and it starts an SDK purchase only when the player confirms.
					CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate(bool isOk)
					{
						CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
						if(isOk)
						{
							// Both events are subscribed before the purchase starts, and each
							// handler removes both of them, so only one outcome is handled per
							// purchase.
							SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetBuyPrewarPropSuccess;
		            		SkyNetSDKController.PurchaseFailedEvent += OnSkyNetBuyPrewarPropFailed;
		            		string productId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType,differNum);
		            		SkyNet.PurchaseProduct(productId);
						}
					};
					CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + sCurrencyName +"才能购买此套装," 
					+ PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType)tItemData.nItemType,differNum)
					+ "？");
					
					
				}
				else
				{
					differNum = -1 ;//礼包数量无所谓，只要购买相应的道具
					SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetBuyPrewarPropSuccess;
	        		SkyNetSDKController.PurchaseFailedEvent += OnSkyNetBuyPrewarPropFailed;
	        		string productId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType,differNum);
	        		SkyNet.PurchaseProduct(productId);
				}
			}
        }
    }
	//是否显示询问对话框
	private bool shouldShowConfirmDialog(ItemData tItemData)
	{
		// For coin and diamond items the dialog is skipped when showMaxAccountingByAction returns
		// true for the theme action; any other item type always asks.
		if (tItemData.nItemType == (int)(eItemType.PropType_Coin))
		{
			return !PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Theme,Accounting_Prop_Type.Gold);
		}
		if (tItemData.nItemType == (int)(eItemType.PropType_Diamond))
		{
			return !PushGiftManager.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Theme,Accounting_Prop_Type.Diamond);
		}
		return true;
	}

    /// <summary>
    /// Unsubscribes first so a later purchase does not fire this handler again. The bought product
    /// is credited with AddSDKSuccessItem before the price is deducted a second time; if that
    /// deduction still fails, nothing else happens.
    /// </summary>
    void OnSkyNetBuyPrewarPropSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuyPrewarPropSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyPrewarPropFailed;
        PlayerStats playerState = GameProfile.SharedInstance.Player;
        playerState.AddSDKSuccessItem(productsId);
        // Unlike the direct path, this call passes an empty string in place of the theme id.
        bool success = playerState.SubItem(currencyId, currencyNum, 30 + string.Empty, string.Empty);
        if (success)
        {
            CharacterThemeData.Instance.addCharacterThemeData(currentThemeId, 1);
            CharacterThemeData.Instance.currentThemeId = currentThemeId;
            GameProfile.SharedInstance.Player.activePlayerCharacter = charStats.characterId;
            // Reopens the panel through PELRIMEXUpgradePanelMgr without the extra flag. The
            // direct-purchase path uses PELRIMEXCharacterInfoMgr instead.
            PELRIMEXUpgradePanelMgr.Instance.OpenPELRIMEXUpgradePanelMainUI(charStats, currentThemeId);
            GameProfile.SharedInstance.Serialize();
            WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
        }
    }

    /// <summary>
    /// Logs the failure to analytics and removes both handlers; the panel and its stored price are
    /// left as they are.
    /// </summary>
    void OnSkyNetBuyPrewarPropFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuyPrewarPropSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyPrewarPropFailed;
    }
	
	public void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
