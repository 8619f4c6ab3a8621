/*
 * Fills and shows the prop shop window. On open it refreshes the coin and diamond labels, fills
 * one PropItem row for each item of type 4 flagged for this UI, stacks the rows downward from
 * Root, and hides character selection. Closing the window reopens character selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class WndPropUI : MonoBehaviour {

    public GameObject CoinAddBtn;
    public GameObject DiamandAddBtn;
    public UILabel OwnCoinCount;
    public UILabel OwnDiamandCount;
    public GameObject CloseButton;
    public Transform Root;
    public List<PropItem> PropItemList = new List<PropItem>();
    private const int mOffsetY = -95;

	// Use this for initialization
	void Start () {
        AddUIEventListener();
	}

    private void AddUIEventListener()
    {
        // Assigned with =, replacing any earlier click handler on these buttons.
        UIEventListener.Get(CloseButton).onClick = OnClickCloseButton;
        UIEventListener.Get(CoinAddBtn).onClick = OnClickCoinAddBtn;
        UIEventListener.Get(DiamandAddBtn).onClick = OnClickDiamandAddBtn;
    }

    private void LoadPropItemList()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {            
            int index = 0;

            Dictionary<int, ItemData> dicItem = LoadConfigMgr.Instance.mDicItemData;
            foreach (int nItemID in dicItem.Keys)
            {
                ItemData data = dicItem[nItemID];
                // Rows are filled in the order the item dictionary yields its keys, and an item's
                // slot in PropItemList is its position among the items that pass this filter.
                if (data.nItemType == 4 && data.bIsShowPropUI != 0)
                {
                    if (index >= dicItem.Count)
                    {
                        break;
                    }
                    if (PropItemList != null && PropItemList.Count >= 0)
                    {
                        PropItem item = PropItemList[index];
                        item.PropItemDataUpdate(data);                        

                        // Root's world position is converted into the row parent's space, then
                        // each row is placed 95 units lower than the one before, so index 0 sits
                        // at Root and index 2 at Root's y minus 190.
                        Vector3 newPos = item.transform.parent.InverseTransformPoint(Root.position);
                        newPos.y += mOffsetY * index;
                        item.transform.localPosition = newPos;
                        index++;
                    }
                }
            }
        }
        
    }

    public void DataUpdate()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            OwnCoinCount.text = player.coinCount.ToString();
            OwnDiamandCount.text = player.specialCurrencyCount.ToString();
        }
        foreach (PropItem propItem in PropItemList)
        {
            propItem.IsShowOwnButton();
        }
    }

    void OnClickCloseButton(GameObject go)
    {
        CloseWndPropUI();
    }

    void OnClickCoinAddBtn(GameObject go)
    {
        ShopMgr.Instance.OpenShopMainUI();
        // Both add buttons open the shop and then close this window, which also reopens character
        // selection.
        CloseWndPropUI();
    }

    void OnClickDiamandAddBtn(GameObject go)
    {
        ShopMgr.Instance.OpenShopMainUI();
        CloseWndPropUI();
    }

    public void OpenWndPropUI()
    {
        NGUITools.SetActive(gameObject, true);

        // Balances and owned counts are refreshed before the rows receive their item data, and
        // each row refreshes its own owned count again while being filled.
        DataUpdate();

        LoadPropItemList();

        WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);
    }

    public void CloseWndPropUI()
    {
        NGUITools.SetActive(gameObject, false);

        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
    }
}
