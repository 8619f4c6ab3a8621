/*
 * Drives the props upgrade panel: a horizontal strip of pooled prop items built from PropDataMgr's
 * list, and a detail area for the selected prop showing its description, cost and level-up button.
 * Selecting an index marks that item and refreshes the details. The level-up button spends the
 * cost from the player's items, and if that fails it buys the shortfall through the purchase SDK.
 * The purchase handlers then retry the upgrade for the index selected when they fire. After an
 * upgrade the details, the cell and the character-select money are refreshed, a sound plays and
 * the profile is saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PELRIMEXUpperHalfUI : MonoBehaviour
{
    private const string g_PropsItemPath = "UI/PELRIMEXPropsItem"; 
    /// <summary>
    /// Horizontal spacing between created items, so the third item created sits at x = 330.
    /// </summary>
    private const float g_PropsItemOffsetX = 165.0f;

    public UISprite mItemSprite = null;
    public GameObject mLeveBtn = null;
    public GameObject mLeftArrowBtn = null;
    public GameObject mRightArrowBtn = null;
    public UILabel mNameLabel = null;
    public UILabel mExplaneLabel = null;
    public ComonCostItem mCostPropItem = null;
    public UIScrollView mDragPanel = null;
    public Transform mItemRoot = null;

    /// <summary>
    /// Indexes both PropDataMgr's list and the item pool, which are filled in the same order.
    /// </summary>
    private int nItemIndex = 0;

    private List<PELRIMEXPropsItem> mPELRIMEXPropsItem = new List<PELRIMEXPropsItem>();

    void Start()
    {
        UIEventListener.Get(mLeftArrowBtn).onClick += OnClickLeftArrowBtn;
        UIEventListener.Get(mRightArrowBtn).onClick += OnClickRightArrowBtn;
        UIEventListener.Get(mLeveBtn).onClick += OnClickLeveBtn;
    }

    private void OnClickLeftArrowBtn(GameObject go)
    {
    }

    private void OnClickRightArrowBtn(GameObject go)
    {
    }

    /// <summary>
    /// Despite its name this spends the cost. It returns false for null data or a prop already at
    /// max level, and otherwise returns the result of SubItem, which the callers treat as paid.
    /// </summary>
    private bool UpdataUpPropLeveUI(PropBaseData propBasedata)
    {
        if (propBasedata == null)
        {
            return false;
        }

        if (propBasedata.nPropLeve >= propBasedata.nPropMaxLeve)
        {
            return false;
        }

        bool isEnough = false;
        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        if (playerStats != null)
        {
            string storyInfo = DsTrack.GetMoneySDKText(eStatisticsSDK.PropUpdate);
            isEnough = playerStats.SubItem(propBasedata.nCostItemID, propBasedata.nCostItemNum, storyInfo);
        }       

        return isEnough;
    }

    void OnClickLeveBtn(GameObject go)
    {  
        List<PropBaseData> mmm = PropDataMgr.Instance.mListPropBaseData;
        PropBaseData propData = mmm[nItemIndex];

        bool isEnoughToUpProp = UpdataUpPropLeveUI(propData);

        if (isEnoughToUpProp)
        {
            // The level rises only after the cost was taken, and UpdatePropData receives the prop
            // id after the in-memory level is raised.
            propData.nPropLeve++;
            PropDataMgr.Instance.UpdatePropData(propData.nPropID);

            UpdataItemDetailInfo(nItemIndex);
            mPELRIMEXPropsItem[nItemIndex].UpdataPropUI();

            WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);

            GameProfile.SharedInstance.Serialize();
        }
        else
        {
            // 调用支付
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
            // Both handlers are attached before the purchase starts, and whichever result arrives
            // removes them together.
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;

            PlayerStats playerStats = GameProfile.SharedInstance.Player;

            if (playerStats != null)
            {
                // Works out the shortfall to buy: a cost of 500 with 320 held gives 180, which
                // together with the cost item's configured type selects a shop product.
                int nNeeMoneyNum = propData.nCostItemNum - playerStats.GetItemNum(propData.nCostItemID);

                ItemData data = null;
                if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(propData.nCostItemID, out data))
                {
                    Debug.LogError("not find item id = " + propData.nCostItemID);
                    return;
                }
                string ProductID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount((eItemType)data.nItemType, nNeeMoneyNum);

                SkyNet.PurchaseProduct(ProductID);
            }

        }
    }

    void OnSkyNetUpPropLeveSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;

        ItemData data = null;


        // Only products found in the SDK-key item table are credited and retried; any other
        // product just ends the subscription.
        if (LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(productsId, out data))
        {
            PlayerStats playerStats = GameProfile.SharedInstance.Player;

            if (playerStats != null)
            {
                PlayerStats PlayerStats  = GameProfile.SharedInstance.Player;
                PlayerStats.AddSDKSuccessItem(productsId);

                List<PropBaseData> mmm = PropDataMgr.Instance.mListPropBaseData;
                // Uses nItemIndex as it stands when the callback fires, so a selection change
                // during the purchase upgrades the newly selected prop.
                PropBaseData propData = mmm[nItemIndex];

                // Runs the same spend check as the click; if it still returns false, nothing is
                // upgraded and no new purchase starts.
                bool isEnoughToUpProp = UpdataUpPropLeveUI(propData);

                if (isEnoughToUpProp)
                {
                    propData.nPropLeve++;
                    PropDataMgr.Instance.UpdatePropData(propData.nPropID);

                    UpdataItemDetailInfo(nItemIndex);
                    mPELRIMEXPropsItem[nItemIndex].UpdataPropUI();

                    WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);

                    GameProfile.SharedInstance.Serialize();
                }
            }
        }
    }

    void OnSkyNetUpPropLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed");
        // Removing both handlers keeps a later purchase from triggering this upgrade.
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
    }

    public void UpdataUpperHalfUI()
    {
        gameObject.SetActive(true);
        mDragPanel.ResetPosition();

        List<PropBaseData> mmm = PropDataMgr.Instance.mListPropBaseData;

        int i = 0;
        PELRIMEXPropsItem mItem = null;
        for (i = 0; i < mmm.Count; i++)
        {
            if (i >= mPELRIMEXPropsItem.Count)
            {
                mItem = InstanceItem();
            }
            else
            {
                mItem = mPELRIMEXPropsItem[i];
            }

            // Every item opens unselected, and the selection for index 0 is applied afterwards.
            mItem.OpenPropsItem(mmm[i], i, false);
        }

        // Hides pooled items beyond the current list length, and they stay in the pool for reuse.
        for (; i < mPELRIMEXPropsItem.Count; i++)
        {
            mPELRIMEXPropsItem[i].CloseItem();
        }

        UpdataAfterSelectItem(0);
    }

    private PELRIMEXPropsItem InstanceItem()
    {
        GameObject go = Instantiate(Resources.Load(g_PropsItemPath)) as GameObject;
        go.transform.parent = mItemRoot;
        // Position comes from the pool size at creation, so items are placed once and reused in
        // place.
        go.transform.localPosition = new Vector3(mPELRIMEXPropsItem.Count * g_PropsItemOffsetX, 0.0f, 0.0f);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        PELRIMEXPropsItem mPropsItem = go.GetComponent<PELRIMEXPropsItem>();
        if (mPropsItem == null)
        {
            Debug.LogError("not find item path = " + g_PropsItemPath);
            return null;
        }

        mPELRIMEXPropsItem.Add(mPropsItem);

        return mPropsItem;
    }

    public void UpdataAfterSelectItem(int itemIndex)
    {
        nItemIndex = itemIndex;

        for (int i = 0; i < mPELRIMEXPropsItem.Count; i++)
        {
            if (i == itemIndex)
            {
                mPELRIMEXPropsItem[i].UpdataSelectUI(true);
            }
            else
            {
                mPELRIMEXPropsItem[i].UpdataSelectUI(false);
            }
        }

        UpdataItemDetailInfo(itemIndex);
    }

    private void UpdataItemDetailInfo(int itemIndex)
    {
        List<PropBaseData> mmm = PropDataMgr.Instance.mListPropBaseData;
        PropBaseData item = mmm[itemIndex];

        if (item.nPropLeve < item.nPropMaxLeve)
        {

            mCostPropItem.OpenCostItem(item.nCostItemID, item.nCostItemNum);
            mLeveBtn.SetActive(true);
        }
        else
        {
            mCostPropItem.CloseCostItem();
            mLeveBtn.SetActive(false);
        }

        float fFunctionValue = item.nPropFunctionValue;
        // For these two prop ids the stored value is scaled down for display, so 1500 becomes
        // 0.15.
        if (item.nPropID == 2001 || item.nPropID == 2005)
        {
            fFunctionValue /= 10000.0f;
        }

        // Each # in the description is replaced by that value.
        string propDes = item.strPropDes.Replace("#", fFunctionValue.ToString());
        mExplaneLabel.text = string.Empty + propDes;
        mNameLabel.text = string.Empty + item.strPropName;

        UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mItemSprite, item.nItemIcon);
    }


}
