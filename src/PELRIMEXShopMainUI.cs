/*
 * Shop window with Phy, Coin, Diamond and SuperGift tab toggles. Each tab click stores the tab in
 * mCurrentState, syncs the toggles and calls UpdataShopMainUI. That call either fills a pool of
 * row objects from PELRIMEXShopDataMgr for the tab, or hides every row and shows the lazily
 * created super gift page. Rows are created once and reused; surplus rows are hidden, not
 * destroyed here.
 */
using System.Collections.Generic;
using UnityEngine;

public class PELRIMEXShopMainUI : UIBase
{
	private const string g_ShopItemPath = "UI/PELRIMEXShoItem";
	/// <summary>
	/// Vertical spacing between rows, so row index 2 sits at y = -360.
	/// </summary>
	private const float g_ShopItemOffsetY = -180f;
	public GameObject mCloseBtn;
	public UIToggle mChkShopPhy;
	public UIToggle mChkShopCoin;
	public UIToggle mChkShopDiamond;
	public UIToggle mSuperGiftCheckbox;
	
	/// <summary>
	/// Tab whose content is shown. Click handlers skip all work when the clicked tab is already
	/// current.
	/// </summary>
	private ePELRIMEXShopDataState mCurrentState;
	private List<PELRIMEXShopItem> mPELRIMEXShopItems = new List<PELRIMEXShopItem>();
	public UIScrollView mDragPanel;
	public Transform mItemRoot;
	private SuperGiftMainUI mSuperGiftMainUI;
	/// <summary>
	/// Passed to the super gift page each time it opens; set by OpenShopMainUI.
	/// </summary>
	private int specialSuperGiftId;

	private void Start()
	{
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;
		
		UIEventListener.Get(mChkShopPhy.gameObject).onClick += OnClickChkShopPhy;
        UIEventListener.Get(mChkShopCoin.gameObject).onClick += OnClickChkShopCoin;
        UIEventListener.Get(mChkShopDiamond.gameObject).onClick += OnClickChkShopDiamond;
        UIEventListener.Get(mSuperGiftCheckbox.gameObject).onClick += OnClickSuperGiftBtn;
	}
	
	private void OnClickCloseBtn(GameObject go)
	{
		CloseWindow();
		CloseShopMainUI();
	}
	
	private void OnClickSuperGiftBtn(GameObject go)
    {
		if (mCurrentState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift)
		{
			return;
		}
		UpdataCheckBox(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift);
		mCurrentState = ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift;
		UpdataShopMainUI();
    }
	
	private void UpdataCheckBox(ePELRIMEXShopDataState state)
    {
        // At most one toggle ends up on. The Prop and Nor states switch all four off.
        mChkShopPhy.value = (state == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Phy);
        mChkShopCoin.value = (state == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Coin);
        mChkShopDiamond.value = (state == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Diamond);
        mSuperGiftCheckbox.value = (state == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift);
    }
	
	private void OnClickChkShopProp(GameObject go)
	{
		if (mCurrentState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Prop)
		{
			return;
		}
		UpdataCheckBox(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Prop);
		mCurrentState = ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Prop;
		UpdataShopMainUI();
	}
	
	private void OnClickChkShopPhy(GameObject go)
	{
		if (mCurrentState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Phy)
		{
			return;
		}
		UpdataCheckBox(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Phy);
		mCurrentState = ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Phy;
		UpdataShopMainUI();
	}
	
	private void OnClickChkShopCoin(GameObject go)
	{
		if (mCurrentState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Coin)
		{
			return;
		}
		UpdataCheckBox(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Coin);
		mCurrentState = ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Coin;
		UpdataShopMainUI();
	}
	
	private void OnClickChkShopDiamond(GameObject go)
	{
		if (mCurrentState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Diamond)
		{
			return;
		}
		UpdataCheckBox(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Diamond);
		mCurrentState = ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Diamond;
		UpdataShopMainUI();
	}
	
	private PELRIMEXShopItem InstanceItem()
	{
		// Position uses the pool size before this row is added, so the nth new row lands at n ×
		// -180.
		GameObject go = Instantiate(Resources.Load(g_ShopItemPath)) as GameObject;
		go.transform.parent = mItemRoot;
		go.transform.localPosition = new Vector3(0f, mPELRIMEXShopItems.Count * g_ShopItemOffsetY);
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		PELRIMEXShopItem pelrimex = go.GetComponent<PELRIMEXShopItem>();
		// A prefab without the row component returns null and is not pooled.
		if (pelrimex == null)
		{
			Debug.LogError("not find item path = " + g_ShopItemPath);
		}
		else
		{
			mPELRIMEXShopItems.Add(pelrimex);
		}
		return pelrimex;
	}
	
	public void UpdataShopMainUI()
	{
		// The scroll view resets on each refresh.
		mDragPanel.ResetPosition();
		int count = 0;
		if (mCurrentState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift)	//---超级礼包需求
		{
			//隐藏shopItem
			for ( ; count < mPELRIMEXShopItems.Count; count++)
			{
				mPELRIMEXShopItems[count].CloseItem();
			}
			
			//显示超级礼包
			if (mSuperGiftMainUI == null)
			{
				mSuperGiftMainUI = NGUITools.AddChild(gameObject, Resources.Load("UI/SuperGiftMainUI", typeof(GameObject)) as GameObject).GetComponent<SuperGiftMainUI>();
				mSuperGiftMainUI.transform.localPosition = new Vector3(0,0,0);
			}
			mSuperGiftMainUI.Open(specialSuperGiftId);
		}
		else
		{
			List<PELRIMEXShopBaseData> listData = PELRIMEXShopDataMgr.Instance.GetShopBaseData(mCurrentState);
			int listCount = listData.Count;
			PELRIMEXShopItem tempShopItem = null;
			
			// 关闭超级礼包
			if (mSuperGiftMainUI != null)
			{
				mSuperGiftMainUI.Close();
			}
			
			// 刷新shopItem
			bool isprop = mCurrentState == ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Prop ? true:false;
			// Rows reuse the pool and are instantiated only beyond it. With 3 pooled rows and 5
			// entries, rows 0–2 are reused and 2 are created. A later list of 2 leaves rows 2–4 to
			// be hidden by the next loop.
			for ( ; count < listData.Count; count++)
			{
				tempShopItem = (count >= mPELRIMEXShopItems.Count) ? InstanceItem() : mPELRIMEXShopItems[count];
				tempShopItem.OpenShopItem(listData[count], isprop);
			}
			
			// count carries over from the loop above, so only rows past the list are closed.
			for ( ; count < mPELRIMEXShopItems.Count; count++)
			{
				mPELRIMEXShopItems[count].CloseItem();
			}
		}
	}
	
	public void OpenShopMainUI(ePELRIMEXShopDataState state, int superGiftId = 0)
	{
		// The price request is only started here. The list below is drawn from whatever config is
		// loaded now.
		if (!LoadServerConfig.bIsLoadServerItemPrice)
		{
			ISingleton<LoadServerConfig>.Instance.ReqServerItemPriceConfig();
		}
		gameObject.SetActive(true);
		// State and gift ID are set before the refresh, which reads both.
		mCurrentState = state;
		specialSuperGiftId = superGiftId;
		
		UpdataCheckBox(mCurrentState);
		UpdataShopMainUI();
		
		// Opening the shop clears the current character stats and closes the character select
		// window.
		PELRIMEXCharacterInfoMgr.Instance.CurrentCharacterStats = null;
		WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);

		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1.0f, 1.0f, false);	//音效优化（窗口切换音效）
	}
	
	public void CloseShopMainUI()
	{
		gameObject.SetActive(false);
		if (mSuperGiftMainUI != null)
		{
			mSuperGiftMainUI.Close();
		}
		// Nor matches none of the four toggles, so all are switched off; mCurrentState itself is
		// kept.
		UpdataCheckBox(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Nor);
		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1.0f, 1.0f, false);	//音效优化（窗口切换音效）
	}
}
