/*
 * Lazily created singleton that holds shop entries and credits a purchase to the player. The list
 * starts empty and is exposed through ShopBaseDatas. AddShopItem finds the entry by ID and adds
 * its amount to coins or special currency.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopDataMgr
{
    private static ShopDataMgr instance;

    private List<ShopBaseData> mShopBaseDatas = new List<ShopBaseData>();

    public List<ShopBaseData> ShopBaseDatas {
        get { return mShopBaseDatas; }
    }

    //构造
    public static ShopDataMgr Instance {
        get{
            if (instance == null)
            {
                instance = new ShopDataMgr();
            }

            return instance;
        }
    }

    // 增加某种类型物品的数量
    public bool AddShopItem(string shopItemID)
    {
        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        // Without a player, the method returns false before any lookup.
        if (playerStats == null) return false;

        // Find returns the first match, so with duplicate IDs only the earliest entry is used.
        ShopBaseData shopData = mShopBaseDatas.Find((data) => {
            return data.strShopID == shopItemID;
        });

        if (shopData != null)
        {
            // Type 1 adds to coins and type 2 to special currency; for example, the gold2000 entry
            // adds 2000 coins.
            if (1 == shopData.nItemType)
            {
                playerStats.coinCount += shopData.nItemNum;
                return true;
            }
            else if (2 == shopData.nItemType)
            {
                playerStats.specialCurrencyCount += shopData.nItemNum;
                return true;
            }
            else
            {
                // The cast to eItemType is only for the log text.
                Debug.LogError("not error type = " + (eItemType)shopData.nItemType);
                return false;
            }
        }
        else
        {
            Debug.LogError("not find strShopID = " + shopItemID);
            return false;
        }
    }
}
