/*
 * A paged bag grid of 12 slot prefabs. Opening it resets to page 1, works out the page count from
 * validItemDataNum, fills the slots from the player's mItemDataArr starting at (page - 1) × 12,
 * and hides the tooltip. Clicking a slot opens ItemTipUI at that slot's position. Previous and
 * next keep the page between 1 and mMaxPage. UpdataSellItem is the after-sale hook, and it can
 * hide a sold slot's icon.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerBagMainUI : MonoBehaviour
{
    public GameObject mCloseBtn;
    public GameObject mPrePageBtn;
    public GameObject mNextPageBtn;
    public UILabel mPageLabel;
    public List<PrefabItem> mBagItems;
    public ItemTipUI mItemTipUI;
    //缓存当前页数
    private int mCurrentPage = 0;    //当前页
    /// <summary>
    /// Stays 0 for an empty bag. In that case the next button does nothing, because page 1 is not
    /// below 0.
    /// </summary>
    private int mMaxPage = 0;          //最大页
    void Start()
    {
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
        UIEventListener.Get(mPrePageBtn).onClick += OnPrePageBtn;
        UIEventListener.Get(mNextPageBtn).onClick += OnNextPageBtn;

        for (int i = 0; i < mBagItems.Count; i++)
        {
            // All slots share one handler, and the clicked GameObject tells them apart.
            UIEventListener.Get(mBagItems[i].gameObject).onClick += OnClickBagItemBtn;
        }
    }

    private void OnCloseBtn(GameObject go)
    {
        ClosePlayerBagMainUI();
    }

    private void OnPrePageBtn(GameObject go)
    {
        // Pages are numbered from 1, so page 1 is the lowest.
        if (mCurrentPage > 1)
        {
            mCurrentPage--;
            UpdataBagItem();
            UpdataPageLabel();
        }
    }

    private void OnNextPageBtn(GameObject go)
    {
        if (mCurrentPage < mMaxPage)
        {
            mCurrentPage++;
            UpdataBagItem();
            UpdataPageLabel();
        }
    }

    private void OnClickBagItemBtn(GameObject go)
    {
        PrefabItem mPrefabItem = go.GetComponent<PrefabItem>();
        if (mPrefabItem != null)
        {
            // The slot's world position is passed so the tip can appear next to it.
            mItemTipUI.OpenItemTipUI(mPrefabItem.ThisItemID, go.transform.position);
        }

    }

    private void UpdataBagItem()
    {
        //当前页数 这12个道具
        ItemBaseData[] GetItemData = GameProfile.SharedInstance.Player.mItemDataArr;
        if (GetItemData != null)
        {
            // Must equal the number of slot prefabs. If it does not, an error is logged and no
            // slot is filled.
            int mBagMaxNum = 12;//这个宽高为4*3
            if (mBagMaxNum != mBagItems.Count)
            {
                Debug.LogError("bagitem is error");
                return;
            }
            // Page 2 gives an offset of 12, which fills the slots from array entries 12 to 23.
            int mCurrentNum = (mCurrentPage - 1) * mBagMaxNum;
            ItemBaseData itemData = null;
            for (int i = 0; i < mBagMaxNum; i++)
            {
                // Indexes without a bounds check, so mItemDataArr must hold at least mCurrentPage
                // × 12 entries.
                itemData = GetItemData[i + mCurrentNum];
                // Every slot gets an id, including slots for empty entries.
                mBagItems[i].ThisItemID = itemData.thisItemID;
                //未填数据显示空位置
                if (itemData.itemID == 0)
                {
                    // An itemID of 0 marks an empty entry, and its icon is hidden. Filled slots
                    // get only their id here.
                    mBagItems[i].CloseItemIcon();
                }
            }
        }
    }

    private void UpdataPageLabel()
    {
        mPageLabel.text = "" + mCurrentPage + "/" + mMaxPage;
    }

    public void UpdataSellItem(int thisItemID, bool isNeedNum)
    {
        // Does nothing while the bag is inactive.
        if (!gameObject.active)
        {
            return;
        }
        // The item is looked up after the sale. If no entry is returned, an error is logged and no
        // slot changes.
        ItemBaseData itemData = GameProfile.SharedInstance.Player.GetItemBaseData(thisItemID);
        if (itemData == null)
        {
            Debug.LogError("not find thisid = " + thisItemID);
            return;
        }

        for (int i = 0; i < mBagItems.Count; i++)
        {
            if (mBagItems[i].ThisItemID == thisItemID)
            {
                if (isNeedNum)
                {
                    // Only the icon is hidden. The slot keeps its ThisItemID.
                    mBagItems[i].CloseItemIcon();
                }
                // Stops at the first matching slot. Only the slots of the page currently shown are
                // searched.
                break;
            }
        }
    }

    public void OpenPlayerBagMainUI()
    {
        NGUITools.SetActive(gameObject, true);

        mCurrentPage = 1;
        int mMyBagItemNum = GameProfile.SharedInstance.Player.validItemDataNum;


        // Rounded up: 25 items gives 3 pages, 5 items gives 1.
        mMaxPage = (mMyBagItemNum + 11) / 12;//这个宽高为4*3
        UpdataBagItem();
        UpdataPageLabel();
        // The tooltip is closed on every open, so a stale tip from an earlier session is not left
        // showing.
        mItemTipUI.CloseItemTipUI();
    }

    public void ClosePlayerBagMainUI()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
