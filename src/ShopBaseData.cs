/*
 * Maps a store product ID to what it grants: item type, amount, price and discount. ShopDataMgr
 * and ShopItemUI treat type 1 as coins and 2 as diamonds. Construction is the only lookup, and an
 * unknown ID logs an error and leaves every numeric field at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopBaseData
{
    public string strShopID;
    public int nItemType;   //物品
    public int nItemNum;
    /// <summary>
    /// Price number that ShopItemUI shows as it is.
    /// </summary>
    public int nReadlyMoneyNum;
    //折扣
    public float nDiscount;

    static Dictionary<string, int> kp;

    public ShopBaseData(string shopID)
    {
        strShopID = shopID;
        // Coin and diamond tiers share the same price ladder of 2, 6, 10, 15 and 30; for example,
        // the zs75 case grants 75 diamonds for 6.
        switch (shopID)
        {
            case "com.dalnorex.runningman.zs20":
                nItemType = 2;
                nItemNum = 20;
                nReadlyMoneyNum = 2;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.zs75":
                nItemType = 2;
                nItemNum = 75;
                nReadlyMoneyNum = 6;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.zs135":
                nItemType = 2;
                nItemNum = 135;
                nReadlyMoneyNum = 10;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.zs215":
                nItemType = 2;
                nItemNum = 215;
                nReadlyMoneyNum = 15;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.zs500":
                nItemType = 2;
                nItemNum = 500;
                nReadlyMoneyNum = 30;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.gold2000":
                nItemType = 1;
                nItemNum = 2000;
                nReadlyMoneyNum = 2;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.gold7500":
                nItemType = 1;
                nItemNum = 7500;
                nReadlyMoneyNum = 6;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.gold13500":
                nItemType = 1;
                nItemNum = 13500;
                nReadlyMoneyNum = 10;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.gold21500":
                nItemType = 1;
                nItemNum = 21500;
                nReadlyMoneyNum = 15;
                nDiscount = 0;
                break;
            case "com.dalnorex.runningman.gold50000":
                nItemType = 1;
                nItemNum = 50000;
                nReadlyMoneyNum = 30;
                nDiscount = 0;
                break;
            default:
                // nItemType stays 0 here, so AddShopItem logs an error and returns false, and
                // ShopItemUI shows an empty amount.
                Debug.LogError("not find shopID = " + shopID);
                break;
        }
    }
}
