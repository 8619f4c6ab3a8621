/*
 * Shop panel that, when opened, shows the player's coin and diamond counts, fills its item slots
 * from the shop data list and hides the character select window with a false flag; closing hides
 * the panel and reopens that window.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopMainUI : MonoBehaviour {
	public GameObject mCloseBtn;

	public UILabel mCoinLabel;
	public UILabel mDiamondLabel;

	public List<ShopItemUI> mShopItems;

	private void Start()
	{
		UIEventListener.Get (mCloseBtn).onClick += OnClickCloseBtn;
	}

	private void OnClickCloseBtn(GameObject go)
	{
		CloseShopMainUI ();
	}

	//跟新商店数据
	private void UpdataShopItem()
	{
		List<ShopBaseData> shopBaseDataList = ShopDataMgr.Instance.ShopBaseDatas;
		int systemDataListCount = shopBaseDataList.Count;
		// Slot i shows entry i; slots past the data count are closed, so 5 slots with 3 entries
		// close slots 3 and 4.
		for(int i = 0; i < mShopItems.Count; i++)
		{
			if(i >= systemDataListCount)
			{
				mShopItems[i].CloseShopItemUI();
			}else{
				mShopItems[i].OpenShopItemUI(shopBaseDataList[i]);
			}
		}
	}
	
	private void UpdataMoneyLabel()
	{
		PlayerStats mPlayerStats = GameProfile.SharedInstance.Player;
		if(mPlayerStats != null)
		{
			mCoinLabel.text = string.Empty + mPlayerStats.coinCount;
			mDiamondLabel.text = string.Empty + mPlayerStats.specialCurrencyCount;
		}else{
			// With no player, both labels keep their previous text.
			Debug.LogError("Not player");
		}
	}
	
	public void OpenShopMainUI()
	{
		gameObject.SetActive (true);
		UpdataMoneyLabel ();
		UpdataShopItem ();
		WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI (false);
	}

	public void CloseShopMainUI()
	{
		gameObject.SetActive (false);
		WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI ();
	}

	//购买完成处理函数
	private void OnPurchaseProductSuccess(string shopItemID)
	{
		bool isUpData = ShopDataMgr.Instance.AddShopItem (shopItemID);
		// Labels refresh only when AddShopItem reports true.
		if (isUpData)
			UpdataMoneyLabel ();
	}
}
