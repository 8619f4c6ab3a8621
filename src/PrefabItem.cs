/*
 * Item icon slot. OpenItemIcon activates it and either resolves the icon from item config and an
 * atlas, optionally with an owned-count label, or hands a prize goods sprite to UIDialogMgr.
 * SetNumLabel writes the count text directly.
 */
using UnityEngine;

public class PrefabItem : MonoBehaviour 
{
    public UISprite mItemIcon;
    public UILabel mItemNum;

    private int mThisItemID = 0;
    public int ThisItemID
    {
        get
        {
            return mThisItemID;
        }
        set
        {
            mThisItemID = value;
        }
    }
    private int mItemID = 0;
    void SetUI(int itemID, bool isUpdataNum, int needNum = -1, bool isMeet = false )
    {
        ItemData itemData = null;
        // If the item config or its atlas is missing, an error is logged and the method returns
        // early, so the icon and count keep their earlier values.
        if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(itemID, out itemData))
        {
            Debug.LogError("not find item id = " + itemID);
            return;
        }

        int itemIcon = itemData.nItemIcon;
        // The icon id selects both atlas and sprite: id 30512 loads atlas ItemIcon3 and sprite
        // 30512.
        string itemIconPath = "ItemIcon" + (itemIcon / 10000);
        UIAtlas itemIconAtlas = AssetMgr.Instance.GetLoadObject(itemIconPath, eAssetType.eAssetType_Atlas) as UIAtlas;
        if (itemIconAtlas == null)
        {
            Debug.LogError("not find atlas path = " + itemIconPath);
            return;
        }
        mItemIcon.atlas = itemIconAtlas;
        mItemIcon.spriteName = string.Empty + itemIcon;
        // Resizes the sprite to its native pixel size.
        mItemIcon.MakePixelPerfect();

        int itemTotalNum = 0;
        if (isUpdataNum && (mItemNum != null))
        {
            PlayerStats playerStats = GameProfile.SharedInstance.Player;
            if (playerStats != null)
            {
                // Coins and diamonds read the player's currency counts, and base items read the
                // inventory count; any other type leaves the count at 0.
                eItemType itemType = (eItemType)itemData.nItemType;
                switch (itemType)
                {
                    case eItemType.ItemType_Coin:
                        {
                            itemTotalNum = playerStats.coinCount;
                        }
                        break;
                    case eItemType.ItemType_Diamond:
                        {
                            itemTotalNum = playerStats.specialCurrencyCount;
                        }
                        break;
                    case eItemType.ItemType_BaseItem:
                        {
                            itemTotalNum = playerStats.GetItemNum(itemID);
                        }
                        break;
                }

                // A needNum of -1 means no requirement: with 5 owned, needNum 8 shows 5/8, and -1
                // shows x5.
                if (needNum != -1)
                {
                    mItemNum.text = string.Empty + itemTotalNum + "/" + needNum;
                }
                else
                {
                    mItemNum.text = "x" + itemTotalNum;
                }
            }
        }
    }

    public void OpenItemIcon(int itemID,  bool isUpdataNum = true, int needNum = -1, bool isMeet = false )
    {
        NGUITools.SetActive(this.gameObject, true);
        mItemID = itemID;
        SetUI(mItemID, isUpdataNum, needNum, isMeet);
    }

    public void OpenItemIcon(PrizeGoodsType type, int goosID, bool isMaixPiece)
    {
        NGUITools.SetActive(this.gameObject, true);
        mItemID = goosID;
        // This overload leaves the count label untouched.
        UIDialogMgr.Instance.SetGoodsItemSprite(type, mItemIcon, goosID, isMaixPiece, false);
    }

    public void SetNumLabel(string numlabel)
    {
        if (mItemNum != null)
        {
            mItemNum.text = "x" + numlabel;
        }
    }

    public void CloseItemIcon()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

}
