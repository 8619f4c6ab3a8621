using System.Collections.Generic;

/// <summary>
/// Characters sold through the SDK: a character's gift (its GiftName in CharacterInitData) is an
/// Item table row of type PELRIMEX_CHARACTOR with that name, whose SDKShopItemID is the product.
/// </summary>
public static class ShopConfig
{
    /// <summary>
    /// The product id of the character's gift, or string.Empty when it is not sold for money.
    /// </summary>
    public static string GetProductIdByCharacterId(int characterId)
    {
        LoadConfigMgr.Instance.LoadItemData();
        LoadConfigMgr.Instance.LoadCharacterInitConfig();
        CharacterInitData charData = null;
        if (!LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(characterId, out charData))
        {
            return string.Empty;
        }
        foreach (KeyValuePair<string, ItemData> item in LoadConfigMgr.Instance.mDicItemDataSDKKey)
        {
            if (item.Value.nItemType == (int)ItemDataType.PELRIMEX_CHARACTOR && item.Value.strItemName == charData.mGiftName)
            {
                return item.Key;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// The character whose gift the product is, or 0.
    /// </summary>
    public static int GetCharacterIdByProductid(string productId)
    {
        LoadConfigMgr.Instance.LoadItemData();
        LoadConfigMgr.Instance.LoadCharacterInitConfig();
        ItemData itemData = null;
        if (!LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(productId, out itemData))
        {
            return 0;
        }
        foreach (KeyValuePair<int, CharacterInitData> item in LoadConfigMgr.Instance.mDicCharaterInitData)
        {
            if (item.Value.mGiftName == itemData.strItemName)
            {
                return item.Key;
            }
        }
        return 0;
    }
}
