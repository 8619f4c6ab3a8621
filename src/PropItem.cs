/*
 * Drives one row of the prop shop UI: PropItemDataUpdate fills its labels and icons from an item
 * record and remembers which bonus type and currency the row sells. A buy click checks the
 * per-type cap of 99, deducts coins or diamonds at the row's price, adds the props to the player's
 * owned-prop dictionary, saves the profile, and refreshes this row and the prop window. A gift-bag
 * row instead grants five of each of six other bonus types. IsShowOwnButton shows the owned count
 * only for types the player already holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropItem : MonoBehaviour {

    public GameObject BuyButton;
    public GameObject OwnButton;
    public UISprite logo;
    public UILabel strName;
    public UILabel Describe;
    public UILabel ownCount;
    public UISprite CurrencyIcon;
    public UILabel costCount;
    private BonusItemType BuyType;
    private CostItemType CostType;
    private int currentCount;
    private int needCount;

    /// <summary>
    /// Upper bound on how many of one bonus type the player can hold; purchases are clamped to it.
    /// </summary>
    private const int maxCount = 99;

    // Use this for initialization
    void Start () {
        // Added with +=, so one handler is attached each time Start runs for this component.
        UIEventListener.Get( BuyButton ).onClick += OnClickBuyButton;
	}

    public void PropItemDataUpdate( ItemData data )
    {
        // Returns before changing anything if any of these five references is missing; OwnButton
        // and ownCount are not part of this check.
        if( strName == null || Describe == null || logo == null || CurrencyIcon == null || costCount == null )
        {
            return;
        }

        strName.text = data.strItemName;
        Describe.text = data.strDes;
        logo.spriteName = data.nItemIcon.ToString();
        logo.MakePixelPerfect();
        OwnButton.SetActive( false );
		// Item PelriMex 1004 to 1010 map to bonus types, and any other ID keeps the previous BuyType.
		// The fixed scale is set after MakePixelPerfect, so it overrides the sprite's native size.
		if (data.nItemID == 1004) {
			BuyType = BonusItemType.Vacuum;
            logo.transform.localScale = new Vector3(73,74,1);
		}else if (data.nItemID == 1005) {
			BuyType = BonusItemType.Bulletproof;
            logo.transform.localScale = new Vector3(65,80,1);
		}else if( data.nItemID == 1006 ){
			BuyType = BonusItemType.CoinDouble;
            logo.transform.localScale = new Vector3(71,68,1);
		}else if( data.nItemID == 1007 ){
			BuyType = BonusItemType.Boost;
            logo.transform.localScale = new Vector3(72,71,1);
		}else if( data.nItemID == 1008 ){
			BuyType = BonusItemType.Medikit;
            logo.transform.localScale = new Vector3(77,78,1);
		}else if( data.nItemID == 1009 ){
			BuyType = BonusItemType.Jump2;
            logo.transform.localScale = new Vector3(79,68,1);
		}else if( data.nItemID == 1010 ){
			BuyType = BonusItemType.GiftBag;
            logo.transform.localScale = new Vector3(73,79,1);
		}

		// The price is rounded to the nearest whole number, so 19.6 becomes 20.
		needCount = Mathf.RoundToInt( data.nPrice );
        costCount.text = needCount.ToString();
		// Currency type 1 charges coins and 2 charges diamonds; any other value leaves CostType
		// and the currency icon as they were.
		if (data.nPropCurrencyType == 1) {
			CostType = CostItemType.Coin;
			CurrencyIcon.spriteName = "11001";
            CurrencyIcon.transform.localScale = new Vector3(34, 35, 1);
            CurrencyIcon.MakePixelPerfect();
		}else if ( data.nPropCurrencyType == 2) {
			CostType = CostItemType.Diamond;
			CurrencyIcon.spriteName = "11002";
            CurrencyIcon.transform.localScale = new Vector3(30, 35, 1);
            CurrencyIcon.MakePixelPerfect();
		}
        // Refreshes the owned-count button now that BuyType is set for this item.
        IsShowOwnButton();
    }

    public void IsShowOwnButton()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if( player != null )
        {
            Dictionary<int, PropOwnData> dic = player.dicOwnPropData;

            if ( OwnButton == null )
            {
                return ;
            }

            // A gift-bag row always hides the owned-count button.
            if (BuyType == BonusItemType.GiftBag)
            {
                OwnButton.SetActive(false);
                return;
            }

            // The button is shown only when this row's type is a key in a non-empty owned-prop
            // dictionary; a null or empty dictionary, or a missing key, hides it.
            if (dic == null || dic.Count <= 0)
            {
                OwnButton.SetActive(false);
            }
            else
            {
                OwnButton.SetActive(true);

                int bType = (int)BuyType;
                if (dic.ContainsKey((int)bType))
                {
                    if (ownCount != null)
                    {
                        ownCount.text = dic[bType].propCount.ToString();
                    }
                }
                else
                {
                    OwnButton.SetActive(false);
                }
            }
        }
    }

    void OnClickBuyButton( GameObject go )
    {
        PlayerStats player = GameProfile.SharedInstance.Player;

        Dictionary<int, PropOwnData> dic = player.dicOwnPropData;

        if (BuyType == BonusItemType.GiftBag)
        {
            // The purchase is refused only when all six types are at the cap; if just some are
            // full, BuyProp still runs for them and keeps them at 99.
            if (!checkCanCapacity(BonusItemType.Vacuum) &&
                !checkCanCapacity(BonusItemType.Bulletproof) &&
                !checkCanCapacity(BonusItemType.CoinDouble) &&
                !checkCanCapacity(BonusItemType.Boost) &&
                !checkCanCapacity(BonusItemType.Medikit) &&
                !checkCanCapacity(BonusItemType.Jump2) )
            {
                return ;
            }
            // Each type gains five, clamped to maxCount; this path changes neither the coin nor
            // the diamond balance.
            BuyProp(BonusItemType.Vacuum, 5);
            BuyProp(BonusItemType.Bulletproof, 5);
            BuyProp(BonusItemType.CoinDouble, 5);
            BuyProp(BonusItemType.Boost, 5);
            BuyProp(BonusItemType.Medikit, 5);
            BuyProp(BonusItemType.Jump2, 5);

            // The profile is serialized right after the counts change, and only then are this row
            // and the window redrawn.
            GameProfile.SharedInstance.Serialize();
            DataUpdate();
            return ;
        }
        else
        {
            if (!checkCanCapacity(BuyType))
            {
                return;
            }
        }

        // With no positive price set, the price is parsed from the cost label; Convert.ToInt32
        // throws if that text is not a whole number.
        if (needCount <= 0)
        {
            needCount = System.Convert.ToInt32(costCount.text.Trim());
        }

		// Coin rows compare against coinCount, and every other CostType is treated as diamonds; an
		// insufficient balance returns with nothing changed.
		if (CostType == CostItemType.Coin) {
            currentCount = player.coinCount;

            if (currentCount < needCount)
            {
                return;
            }
            // The price is passed negated, for example -30 for a price of 30.
            player.AddGameMoney(eItemType.ItemType_Coin, (-needCount), string.Empty, string.Empty);          
		}else{
            currentCount = player.specialCurrencyCount;
            if (currentCount < needCount)
            {
                return;
            }

            player.AddGameMoney(eItemType.ItemType_Diamond, (-needCount), string.Empty, string.Empty);
		}
        // A regular row buys a single unit, clamped at maxCount.
        BuyProp(BuyType, 1);
        GameProfile.SharedInstance.Serialize();
        DataUpdate();
    }

    private bool checkCanCapacity(BonusItemType type)
    {
        Dictionary<int, PropOwnData> dic = GameProfile.SharedInstance.Player.dicOwnPropData;

        int bType = (int)type;
        // A type not yet owned always has room; an owned type has room while its count is below
        // 99, so 98 allows a purchase and 99 does not.
        if (dic.ContainsKey(bType))
        {
            if (dic[bType].propCount >= maxCount)
            {
                return false;
            }
            return true; 
        }
        return true;
    }

    private void BuyProp(BonusItemType addPropType, int addPropCount)
    {
        Dictionary<int, PropOwnData> dic = GameProfile.SharedInstance.Player.dicOwnPropData;

        int bType = (int)addPropType;
        // Existing entries are raised and then clamped, so 97 plus 5 is 102 and is stored as 99; a
        // new entry stores addPropCount as given.
        if (dic.ContainsKey(bType))
        {
            dic[bType].propCount += addPropCount;
            if (dic[bType].propCount > maxCount)
            {
                dic[bType].propCount = maxCount;
            }
        }
        else
        {
            PropOwnData addPropData = new PropOwnData();
            addPropData.propItemType = bType;
            addPropData.propCount = addPropCount;
            dic.Add(bType, addPropData);
        }
    }

    void DataUpdate()
    {
        // Refreshes this row first, then asks the window manager to redraw the balances and every
        // row's owned count.
        IsShowOwnButton();

        WndPropUIMgr.Instance.PropUIDataUpdate();
    }
}
