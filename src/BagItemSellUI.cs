/*
 * A sell dialog for one item in the player's bag. OpenBagItemSellUI caches the item's instance id,
 * config unit price and stack size, and resets the quantity to 1. The add and subtract buttons
 * step that quantity between 1 and the stack size, redrawing the labels each time. Selling credits
 * coins, removes the items, reports back through the stored callback, hides the panel and saves
 * the profile.
 */
using UnityEngine;

public class BagItemSellUI : MonoBehaviour
{
    /// <summary>
    /// The bool is the value SubSingItemNum returned for the stack that was sold from.
    /// </summary>
    public delegate void CallBackSellItem(int thisItemID, bool isNeedNum);
    /// <summary>
    /// Replaced on every OpenBagItemSellUI, so a sale notifies only the caller of the latest open.
    /// </summary>
    private CallBackSellItem onCallBackSellItem;
    public GameObject mCloseBtn;
    public GameObject mSellBtn;
    public GameObject mAddBtn;
    public GameObject mSubBtn;
    public PrefabItem mItem;
    public UILabel mItemNameLabel;
    public UILabel mSellItemNumLabel;
    public UILabel mSingItemPriceLabel;
    public UILabel mTotleItemPriceLabel;
    //缓存物品
    private int mItemThisID = 0;
    /// <summary>
    /// Unit price from the item config. It stays a float for the labels and is rounded only when
    /// coins are paid.
    /// </summary>
    private float mItemSingPrice = 0.0f;
    /// <summary>
    /// Kept between 1 and mMaxSellNum by the add and subtract handlers.
    /// </summary>
    private int mCurrenSellNum = 0;
    /// <summary>
    /// Stack size captured when the dialog opens.
    /// </summary>
    private int mMaxSellNum = 0;
    void Start()
    {
        // Handlers are wired once, in Start, while the buttons themselves are reused on every
        // open.
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;
        UIEventListener.Get(mSellBtn).onClick += OnClickSellBtn;
        UIEventListener.Get(mAddBtn).onClick += OnClickAddsBtn;
        UIEventListener.Get(mSubBtn).onClick += OnClickSubBtn;
    }

    private void OnClickCloseBtn(GameObject go)
    {
        CloseBagItemSellUI();
    }

    private void OnClickSellBtn(GameObject go)
    {
        PlayerStats mPlayerStats = GameProfile.SharedInstance.Player;
        if (mPlayerStats != null)
        {
            ItemBaseData GetItemData = mPlayerStats.GetItemBaseData(mItemThisID);
            // Stock is checked again at sell time, so a quantity larger than the stack's current
            // itemNum sells nothing and leaves the panel open.
            if (GetItemData != null && mCurrenSellNum <= GetItemData.itemNum)
            {
                // Each unit is rounded before multiplying. Mathf.Round sends halves to the even
                // number, so a price of 2.5 pays 2 per unit and 3 units earn 6 coins, while the
                // label shows 7.5.
                int IntSinPriceTotle = (int)Mathf.Round(mItemSingPrice);
                mPlayerStats.AddGameMoney(eItemType.ItemType_Coin, IntSinPriceTotle * mCurrenSellNum, string.Empty, string.Empty);
                // Coins are added before the items are removed. The returned flag is passed on
                // unchanged to the callback.
                bool isNeedNum = mPlayerStats.SubSingItemNum(mItemThisID, mCurrenSellNum);
                if (onCallBackSellItem != null)
                {
                    onCallBackSellItem(mItemThisID, isNeedNum);
                }

                CloseBagItemSellUI();
                // Saving runs after both the coin and item changes, so the two are persisted
                // together.
                GameProfile.SharedInstance.Serialize();
            }
        }

    }

    private void OnClickAddsBtn(GameObject go)
    {
        // Upper bound is the stack size read at open time.
        if (mCurrenSellNum < mMaxSellNum)
        {
            mCurrenSellNum++;
            UpdataUI();
        }
    }

    private void OnClickSubBtn(GameObject go)
    {
        // The quantity never drops below 1, so a sale always moves at least one item.
        if (mCurrenSellNum > 1)
        {
            mCurrenSellNum--;
            UpdataUI();
        }
    }

    private void UpdataUI()
    {
        // Uses the unrounded float price, so this total can differ from the coins actually paid
        // (7.5 shown against 6 paid in the 2.5 × 3 case).
        mTotleItemPriceLabel.text = "" + mItemSingPrice * mCurrenSellNum;
        mSellItemNumLabel.text = "" + mCurrenSellNum;
    }

    public void OpenBagItemSellUI(int thisItemID, CallBackSellItem sellItemCallBack)
    {
        NGUITools.SetActive(gameObject, true);
        //缓存这个物品的全局ID 用于出售物品
        PlayerStats mPlayerStats = GameProfile.SharedInstance.Player;
        if (mPlayerStats != null)
        {
            // The callback and id are stored before the lookups, so they are set even if a lookup
            // fails and the method returns early.
            onCallBackSellItem = sellItemCallBack;
            mItemThisID = thisItemID;
            ItemBaseData GetItemData = mPlayerStats.GetItemBaseData(mItemThisID);
            if (GetItemData == null)
            {
                return;
            }
            ItemData cfgItemData = null;
            // The config table is keyed by item type (itemID), while the player's stack is found
            // by instance id (thisItemID).
            if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(GetItemData.itemID, out cfgItemData))
            {
                Debug.LogError("not find itemID = " + GetItemData.itemID);
                return;
            }

            mItemNameLabel.text = "[ffff00]" + cfgItemData.strItemName;
            mItemSingPrice = cfgItemData.nPrice;
            mSingItemPriceLabel.text = "" + mItemSingPrice;

            // Each open starts at a quantity of 1, with the full current stack as the maximum.
            mCurrenSellNum = 1;
            mMaxSellNum = GetItemData.itemNum;
            UpdataUI();
        }
    }

    public void CloseBagItemSellUI()
    {
        // Only deactivates the panel. The cached id, price and callback stay until the next open.
        NGUITools.SetActive(gameObject, false);
    }
}
