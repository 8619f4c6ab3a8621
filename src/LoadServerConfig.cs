/*
 * Fetches two server-side config lists from the same endpoint, told apart by the "type" field.
 * Type 1 returns character data, which replaces CharacterServerDataList; GetDiscountCharInfo later
 * searches that list by id. Type 10, sent with platform and channel ids, returns item price
 * entries. Each entry overwrites sale and description fields on the matching local ItemData, then
 * asks the shop to refresh and sets bIsLoadServerItemPrice. Both callbacks do nothing on a null
 * response. The list or prices change only when error_code is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadServerConfig : ISingleton<LoadServerConfig> {

    IMyNetwork net = new RealNetwork(GlobalConfig.SERVER_URL);
    public const string SERVER_ITEM_CONFIG_ADRESS = "common/getitems";

    public List<ServerCharacterData> CharacterServerDataList;
    /// <summary>
    /// Becomes true once any price entry is applied while the local item table is loaded; nothing
    /// in this class resets it.
    /// </summary>
    public static bool bIsLoadServerItemPrice = false;
    /// <summary>
    /// Does a linear scan and returns the first entry whose id matches. Returns null for an empty
    /// or unset list or for an unknown id.
    /// </summary>
    public ServerCharacterData GetDiscountCharInfo(int charId)
    {
        if (CharacterServerDataList == null ||(CharacterServerDataList!=null && CharacterServerDataList.Count == 0))
        {
            return null;
        }
        for (int i = 0; i < CharacterServerDataList.Count; i++)
        {
            if (charId == CharacterServerDataList[i].id)
            {
                return CharacterServerDataList[i];
            }
        }
        return null;
    }

    public void ReqCharacterServerPriceConfig()
    {
        Hashtable hashtable = new Hashtable();
        // Type 1 selects the character configuration list on the shared endpoint.
        hashtable.Add("type", 1);

        net.PostMessage(SERVER_ITEM_CONFIG_ADRESS, new DelegatePesponse(serverCharacterConfigReturn), hashtable);
    }

    void serverCharacterConfigReturn(Hashtable ht)
    {
        if (ht == null)
        {return;}
        int errorcode = int.Parse(ht["error_code"].ToString());
        if (errorcode == 0)
        {
            JSONReader jsonreader = new JSONReader();
            ArrayList dataArrayList = null;
            if (ht.ContainsKey("data") && !string.IsNullOrEmpty(ht["data"].ToString()))
            {
                dataArrayList = jsonreader.GetArrayFromRawArrayWithType((ArrayList)ht["data"], typeof(ServerCharacterData));
            }

            // The old list is cleared before the data check. A successful response with no data
            // therefore leaves an empty list, not the previous one.
            if (CharacterServerDataList == null)
            {
                CharacterServerDataList = new List<ServerCharacterData>();
            }
            else
            {
                CharacterServerDataList.Clear();
            }
            if (dataArrayList == null)
            {
                return;
            }
            foreach (object objData in dataArrayList)
            {
                // Entries that fail the cast are skipped, so lookups never meet null elements.
                ServerCharacterData serverData = objData as ServerCharacterData;
                if (serverData != null)
                    CharacterServerDataList.Add(serverData);
            }
        }
    }


    public void ReqServerItemPriceConfig()
    {
        int platid = GlobalConfig.PlatformID;
        string channelid = PlayerInfoDataMgr.g_ChannelId;
        Hashtable hashtable = new Hashtable();
        hashtable.Add("plat_id", platid);
        hashtable.Add("channel_id", channelid);
        // Type 10 selects item prices; the platform and channel ids scope the response.
        hashtable.Add("type", 10);
        net.PostMessage(SERVER_ITEM_CONFIG_ADRESS, new DelegatePesponse(serverItemReturn), hashtable);
    }

    void serverItemReturn(Hashtable ht)
    {
        if (ht == null)
        {
            return;
        }
        // A non-zero error code leaves every existing item value as it was.
        int errorcode = int.Parse(ht["error_code"].ToString());
        if (errorcode == 0)
        {
            updateItemPriceConfig(ht);
        }
    }
    void updateItemPriceConfig(Hashtable ht)
    {
        JSONReader jsonreader = new JSONReader();
        ArrayList dataArrayList = null;
        if (ht.ContainsKey("data") && ht["data"].ToString() != string.Empty)
        {
            dataArrayList = jsonreader.GetArrayFromRawArrayWithType((ArrayList)ht["data"], typeof(ServerItemPriceData));

            // Each element is applied on its own; an element of the wrong type only logs an error
            // and is skipped.
            foreach (object objData in dataArrayList)
            {
                ServerItemPriceData serverData = objData as ServerItemPriceData;
                if (serverData != null)
                {
                    replaceItemPriceInfo(serverData);
                }
                else
                {
                    Debug.LogError("服务器获取Item价格异常");
                }
            }
        }
    }

    /// <summary>
    /// Needs the local item table loaded first; pelrimex absent locally are ignored, but the shop
    /// refresh and the loaded flag still run.
    /// </summary>
    void replaceItemPriceInfo(ServerItemPriceData itemPricedata)
    {
        Dictionary<int, ItemData> _dicItemConfigs = LoadConfigMgr.Instance.mDicItemData;
        ItemData itemData = null;
        // When the item table is empty or unset, nothing happens, including the shop refresh and
        // the flag.
        if (_dicItemConfigs != null && _dicItemConfigs.Count > 0 && itemPricedata != null)
        {
            _dicItemConfigs.TryGetValue(itemPricedata.nItemID, out itemData);
            if (itemData != null)
            {
                // Only these five fields come from the server; all other ItemData fields keep
                // their local values.
                itemData.nSaleState = itemPricedata.nSaleState;
                itemData.strDes = itemPricedata.strDes;
                itemData.nPropFuctionValue = itemPricedata.nPropFuctionValue;
                itemData.strFirstBuyDes = itemPricedata.strFirstBuyDes;
                itemData.nFirstBuyFucntionValue = itemPricedata.nFirstBuyFucntionValue;
            }
            // The shop refresh runs once per price entry, so N entries trigger N refreshes.
            PELRIMEXShopDataMgr.Instance.UpdateShopItemData();
            bIsLoadServerItemPrice = true;
        }
    }

}
