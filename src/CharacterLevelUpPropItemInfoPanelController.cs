/*
 * Runs the level-up material flow: a per-material slot shows how many the player owns against how
 * many are needed, an info panel lists the levels that drop the material, and a buy panel trades
 * currency for it. The slot opens the shared popup, which remembers the material id and suggested
 * count, shows the info panel, and from it switches to the buy panel. Both panels fill name,
 * description and icon through the common base before their own work. A purchase either deducts
 * currency directly or routes through an in-app store top-up and retries. Closing the popup fires
 * OnClose, which each slot uses to recount its holdings.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Buy panel that lets the player pick a purchase count, shows the total cost, and pays with the
/// in-game currency or tops it up through the store.
/// </summary>
public class BuyPropPanelController : CharaterLevelUpPropBasePanel {
	[SerializeField]
	UILabel mBuyAmount;
	[SerializeField]
	UILabel mCostNum;
	[SerializeField]
	UISprite mCostIcon;
	int mNumber = 0;
	/// <summary>
	/// Highest count the Add button allows, which is the per-material cap minus what the player
	/// already holds, e.g. cap 99 with 95 owned allows 4.
	/// </summary>
	int max_add_item = 0;
	/// <summary>
	/// Loads the material's config into currentData first, because the cost icon, price and cap
	/// below all read from it. The suggested count is raised to at least 1, so a slot that already
	/// has enough still starts at 1.
	/// </summary>
	public void Show(int propId,int iDefaultNum = 0)
	{
		initPanel(propId);
		mNumber = Mathf.Max(iDefaultNum,1);
		UIDialogMgr.Instance.SetGoodsItemSprite(PrizeGoodsType.PrizeGoods_Item, mCostIcon,currentData.nCurrencyID,true);
		mCostIcon.width = mCostIcon.height = 38;
		updateBuyNumber();
		max_add_item = PlayerStats.Character_Level_Up_Prop_Max_Count - GameProfile.SharedInstance.Player.GetLevelPropCount(currentData.nPropID);
	}

	void updateBuyNumber()
	{
		mBuyAmount.text = mNumber.ToString();
		// Total cost is unit price times count, e.g. 50 per item times 3 items shows 150.
		mCostNum.text = (currentData.nCurrencyNum*mNumber).ToString();
	}

	public void OnClickMinus()
	{
		mNumber = Mathf.Max(mNumber-1,1);
		updateBuyNumber();
	}

	public void OnClickAdd()
	{
		// Raising the count is clamped by max_add_item, which Show sets from the player's current
		// holdings.
		mNumber = Mathf.Min(mNumber+1, max_add_item);
		updateBuyNumber();
	}

	public void OnCancle()
	{
		CharacterLevelUpPropItemInfoPanelController.Instance.Close();
	}

	/// <summary>
	/// Tries to pay for mNumber items and returns whether the currency covered it. Only on success
	/// does it grant the materials, play the sound, refresh the money display and close the popup.
	/// Closing after the grant matters: Close fires OnClose, so the slots recount with the new
	/// items already added.
	/// </summary>
	private bool DeductCostItem()
	{
		bool bEnough = false;
		 
		if (currentData != null)
		{
			PlayerStats player = GameProfile.SharedInstance.Player;
			if (player != null)
			{
				string prizeInfo = string.Empty;
				bEnough = player.SubItem(currentData.nCurrencyID, mNumber*currentData.nCurrencyNum, prizeInfo);
			}

			if(bEnough)
			{
				GameProfile.SharedInstance.Player.CommonAddAwardItem(PrizeGoodsType.PrizeGoods_LevelUp_Prop, currentData.nPropID, mNumber);
				AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false);

				WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
                CharacterLevelUpPropItemInfoPanelController.Instance.Close();

                DsTrack.ItemFlow("3", currentData.nPropID.ToString(), mNumber.ToString(), "1", "20001", string.Empty, "0");
			}
		}
		
		return bEnough;
	}

	/// <summary>
	/// Pays if possible; otherwise works out the currency shortfall and starts a store purchase,
	/// with or without a confirmation dialog. A successful store purchase comes back through
	/// OnSkyNetUpPropLeveSuccess, which calls OnBuy again to finish the buy.
	/// </summary>
	public void OnBuy()
	{
		bool bEnough = false;
		bEnough = DeductCostItem();

		//如果物品数量不够
		if (bEnough == false)
		{
			PlayerStats player = GameProfile.SharedInstance.Player;
			// Shortfall is total cost minus currency held, e.g. cost 150 with 100 held gives 50.
			int differNum = mNumber*currentData.nCurrencyNum - player.GetItemNum(currentData.nCurrencyID);
			ItemData tItemData = null;
			if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(currentData.nCurrencyID, out tItemData))
			{
				Debug.LogError("not find item id = "+currentData.nCurrencyID);
				return;
			}

            // Without a dialog the store purchase starts at once. Both store events are subscribed
            // first so the result is seen, and each handler unsubscribes both.
            if (!ShouldShowConfirmDialog(tItemData))
            {
                SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
                differNum = -1;
                string sShopItemID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                SkyNet.PurchaseProduct(sShopItemID);
            }
            else {
                // The buy panel is hidden while the dialog is up and shown again when the player
                // answers.
                NGUITools.SetActive(this.gameObject, false);
                // Item type 1 is named as one currency unit and every other type as the other in
                // the dialog text.
                string sUnitName = tItemData.nItemType == 1 ? "金币" : "钻石";
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) =>
                {
                    // The delegate is cleared before anything else, so this handler runs only once
                    // and does not pile up behind later dialogs that use the same += hookup.
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                    NGUITools.SetActive(this.gameObject, true);
                    if (isOk)
                    {
                        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
                        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;

                        string sShopItemID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)tItemData.nItemType, differNum);
                        SkyNet.PurchaseProduct(sShopItemID);
                    }
                };
                CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + sUnitName + "才能购买此道具,"+PELRIMEXShopDataMgr.Instance.GetShopTipsByCount((eItemType)tItemData.nItemType,differNum) +"？");
            }
		}
	}

    /// <summary>
    /// Decides whether to ask before a store top-up. For item types 1 and 2 it asks unless the
    /// push-gift manager's accounting check for that currency returns true. Any other item type
    /// always asks.
    /// </summary>
    private bool ShouldShowConfirmDialog(ItemData tItemData)
    {
        if(tItemData.nItemType == 1)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.LevelUpCost, Accounting_Prop_Type.Gold);
        }
        else if (tItemData.nItemType == 2)
        {
            return !ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.LevelUpCost, Accounting_Prop_Type.Diamond);
        }

        return true;
    }

    /// <summary>
    /// Store success credits the bought product to the player, then reruns OnBuy so the
    /// now-affordable purchase goes through.
    /// </summary>
    void OnSkyNetUpPropLeveSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;

        PlayerStats player = GameProfile.SharedInstance.Player;
        player.AddSDKSuccessItem(productsId);

        OnBuy();
    }

    /// <summary>
    /// Store failure logs an analytics event and drops both subscriptions; the buy panel stays open
    /// with its count unchanged.
    /// </summary>
    void OnSkyNetUpPropLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
    }
}


/// <summary>
/// One material slot on the level-up screen, showing the owned and needed counts and opening the
/// info popup when tapped.
/// </summary>
public class CharacterLevelUpPropItemController : MonoBehaviour {
	[SerializeField]
	UILabel mNeedNum;
	[SerializeField]
	UISprite mItemIcon;
	Dictionary<int, LevelUpPropConfigData> dicLevelUpProps;
	LevelUpPropConfigData data;
	int needNum;
	int currentNum;
	void Awake()
	{
		// Touching Instance here loads the popup if it is not loaded yet, so every slot recounts
		// whenever the popup closes.
		CharacterLevelUpPropItemInfoPanelController.Instance.OnClose+=UpdateRestNum;
	}

	/// <summary>
	/// TryGetValue sets data to null when the id is missing from config, so UpdateRestNum then
	/// leaves the label untouched.
	/// </summary>
	public void setData(int id,int need)
	{
		LoadConfigMgr.Instance.LoadLevelUpPropConfig();
		if(dicLevelUpProps == null)
		{
			dicLevelUpProps = LoadConfigMgr.Instance.mLevelUpPropConfigData;
		}
		if(dicLevelUpProps.TryGetValue(id,out data))
		{
			mItemIcon.spriteName = data.strIcon;
		}
		needNum = need;

		UpdateRestNum();
	}

	/// <summary>
	/// Reads the owned count from the player's level-up material table, treating a missing entry as
	/// 0. With enough, the whole label is yellow, e.g. "5/5". Short, the owned part is white, e.g.
	/// 2 of 5 gives "[FFFFFF]2[FFFF00]/5".
	/// </summary>
	public void UpdateRestNum()
	{
		if(data == null)
		{
			return;
		}
		PlayerStats player = GameProfile.SharedInstance.Player;
		if(player == null)
		{
			return;
		}
		Dictionary<int, int> dic = player.mLevelUpPropNum;
		if(dic.ContainsKey(data.nPropID))
		{
			currentNum = dic[data.nPropID];
		}
		else
		{
			currentNum = 0;
		}

		if(currentNum>=needNum)
		{
			mNeedNum.text = "[FFFF00]"+currentNum + "/" + needNum;
		}
		else
		{
			mNeedNum.text = "[FFFFFF]"+currentNum + "[FFFF00]/" + needNum;
		}

	}

	public void OnClickAddShowInfo()
	{
		// Passes the shortfall as the suggested purchase count. It may be zero or negative when
		// the player already has enough; the buy panel raises it to 1.
		CharacterLevelUpPropItemInfoPanelController.Instance.ShowItemInfoPanel(data.nPropID,needNum-currentNum);
	}
}

/// <summary>
/// Popup that holds both the info panel and the buy panel, showing at most one of them at a time
/// and announcing when it closes.
/// </summary>
public class CharacterLevelUpPropItemInfoPanelController : MonoBehaviour {
	static CharacterLevelUpPropItemInfoPanelController _instance;
	[SerializeField]
	private BuyPropPanelController mBuyPropPanel;
	[SerializeField]
	private ItemInfoPanelController mItemInfoPanel;
	int iPropId;
	int defaultNum;

	public static CharacterLevelUpPropItemInfoPanelController Instance
	{
		get 
		{
			if (_instance == null) 
			{
				// Lazily loads the dialog through the dialog manager on first access and caches
				// its controller.
				_instance = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_CharacterLevelUpPropItemInfoPanel).GetComponent<CharacterLevelUpPropItemInfoPanelController>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		NGUITools.SetActive(this.mItemInfoPanel.gameObject,false);
		NGUITools.SetActive(this.mBuyPropPanel.gameObject,false);
	}

	/// <summary>
	/// An argument of -1 keeps the previously stored value, so calling with no arguments reopens
	/// the last material with its last suggested count.
	/// </summary>
	public void ShowItemInfoPanel(int propId = -1,int dNum = -1)
	{
		iPropId = propId != -1?propId:iPropId;
		defaultNum = dNum != -1?dNum:defaultNum;
		NGUITools.SetActive(this.mItemInfoPanel.gameObject,true);
		NGUITools.SetActive(this.mBuyPropPanel.gameObject,false);
		mItemInfoPanel.Show(iPropId);
	}

	/// <summary>
	/// Uses the id and count stored by the latest ShowItemInfoPanel, so that call must come first.
	/// </summary>
	public void ShowBuyPropPanel()
	{
		NGUITools.SetActive(this.mItemInfoPanel.gameObject,false);
		NGUITools.SetActive(this.mBuyPropPanel.gameObject,true);
		mBuyPropPanel.Show(iPropId,defaultNum);
	}

	public System.Action OnClose;
	public void Close()
	{
		NGUITools.SetActive(this.mItemInfoPanel.gameObject,false);
		NGUITools.SetActive(this.mBuyPropPanel.gameObject,false);
		if(OnClose!=null){
			OnClose();
		}
	}
}

/// <summary>
/// Shared base for both panels: initPanel looks up the material and fills name, description and
/// icon.
/// </summary>
public class CharaterLevelUpPropBasePanel : MonoBehaviour
{
	[SerializeField]
	protected UILabel mPropName;
	[SerializeField]
	protected UILabel mPropDesc;
	[SerializeField]
	protected UISprite mPropIcon;
	protected LevelUpPropConfigData currentData;

	protected void initPanel(int iPropId)
	{
		// Reset first so a missing id leaves currentData null instead of the previous material;
		// the labels then keep their old text.
		currentData = null;
		if(LoadConfigMgr.Instance.mLevelUpPropConfigData.TryGetValue(iPropId,out currentData))
		{
			mPropName.text = currentData.strPropName;
			mPropDesc.text = currentData.strPropDesc;
			mPropIcon.spriteName = currentData.strIcon;
		}
	}
}

/// <summary>
/// Info panel listing the levels where a material drops, with buttons to go collect it or buy it.
/// </summary>
public class ItemInfoPanelController : CharaterLevelUpPropBasePanel 
{

	[SerializeField]
	UILabel mOutPutLabel;

	public void Show(int propId)
	{
		initPanel(propId);
		string outputText = "[FFFF00]";
		int i=0;
		// At most five level PelriMex are listed. For example, PelriMex 1 to 7 show as "1、2、3、4、5".
		foreach (int id in currentData.outputLevelPelrimex) 
		{
			outputText += id.ToString() + "、";
			i++;
			if(i==5)
			{
				break;
			}
		}
		// Drops the trailing separator. With no PelriMex there is none to drop.
		if(outputText.IndexOf("、")>=0)
		{
			outputText = outputText.Remove(outputText.LastIndexOf("、"),1);
		}
		// The list is closed with a white fixed suffix after the yellow level ids.
		outputText += "[FFFFFF]等关卡掉落";
		mOutPutLabel.text = outputText;
	}

	/// <summary>
	/// Leaves the level-up screens in order: character select, this popup, then the upgrade UI. It
	/// refreshes level states before opening the level map so the map shows current progress.
	/// </summary>
	public void GoCollect()
	{
		WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);
		CharacterLevelUpPropItemInfoPanelController.Instance.Close();
		PELRIMEXCharacterInfoMgr.Instance.ClosePELRIMEXUpgradePanelMainUI();
		GameLevelMgr.SharedInstance.UpdateLevelState();
		PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
	}

	public void GoBuy()
	{
		//最大值判定
		if(GameProfile.SharedInstance.Player.GetLevelPropCount(currentData.nPropID)>=PlayerStats.Character_Level_Up_Prop_Max_Count)
		{
		    CharacterLevelUpPropItemInfoPanelController.Instance.Close();
			CommonDialogMgr.Instance.OpenCommonDialogUI("材料已达到上限，无法购买!");
		}
		else{
		    CharacterLevelUpPropItemInfoPanelController.Instance.ShowBuyPropPanel();
		}
	}

	public void OnClose()
	{

	}
}
