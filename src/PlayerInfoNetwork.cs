/*
 * Fetches the server time and the prize activity list from the game server. Each loader posts once
 * and sets a "loaded" flag only when the server returns success. Failed or error responses
 * therefore leave the loader free to retry. The server time callback also updates the day-refresh
 * countdown, and the activity callback feeds PlayerInfoDataMgr and refreshes the character
 * selection UI.
 */
using System.Collections;
using LitJson;

public class PlayerInfoNetwork
{
    
    const string g_servertime = "activity/servertime";
    const string g_prizeActivity = "activity/prizeActivity";

    private static PlayerInfoNetwork instance;
    bool mIsLoadServerTime = false;
    bool mIsLoadPrizeActivity = false;

    public static PlayerInfoNetwork Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerInfoNetwork();
            }
            return instance;
        }
    }

    public void LoadServerTimeData()
    {
        // The flag is set only in the success callback, so calls made before a response arrives
        // still post again.
        if(mIsLoadServerTime)
        {
            return;
        }
        Hashtable ht = new Hashtable();
		ht.Add ("udid", ISingleton<PVPLocalData>.Instance.UUID);
        DatacontrollerMgr.shareInstance().PostMessage(GlobalConfig.SERVER_URL + g_servertime, new DelegatePesponse(NetMessage_SyncServerTime), ht, true);
    }

    private void NetMessage_SyncServerTime(Hashtable ht)
    {
        if (ht == null)
        {
            // On a network failure the synced time is zeroed and the daily refresh timer is
            // disabled. A non-zero error code changes nothing.
            PlayerInfoDataMgr.Instance.SynchroServerTime = 0;
            GameController.SharedInstance.IsRefreshDayTime = false;
        }
        else
        {
            if (int.Parse(ht["error_code"].ToString()) == 0)
            {
                
                mIsLoadServerTime = true;
                PlayerInfoDataMgr.Instance.mIsSynSeverData = true;
                PlayerInfoDataMgr.Instance.SynchroServerTime = int.Parse(ht["server_time"].ToString());
                GameProfile.SharedInstance.Player.RefreshDayData();
                // This gives the seconds left until the next 24-hour boundary counted from
                // initialTimestamp. For example, if the elapsed time is 90000, then 90000 % 86400
                // = 3600, and 86400 − 3600 = 82800.
                GameController.SharedInstance.refreshDayTastTime = 24 * 3600 - (PlayerInfoDataMgr.Instance.SynchroServerTime - (int)GameController.SharedInstance.initialTimestamp) % (24 * 3600);
                GameController.SharedInstance.IsRefreshDayTime = true;
            }
        }
    }

    public void LoadPrizeActivityData()
    {
        if(mIsLoadPrizeActivity)
        {
            return;
        }
        Hashtable ht = new Hashtable();
        DatacontrollerMgr.shareInstance().PostMessage(GlobalConfig.SERVER_URL + g_prizeActivity, new DelegatePesponse(NetMessage_PrizeActivity), ht, true);
    }

    void NetMessage_PrizeActivity(Hashtable ht)
    {
        if(ht == null)
        {
            return;
        }

        if(int.Parse(ht["error_code"].ToString())==0)
        {
            // The flag is set on any success code, even when data.list is missing and nothing is
            // added.
            mIsLoadPrizeActivity = true;
            JSONReader reader = new JSONReader();
            Hashtable td = (Hashtable)ht["data"];
            ArrayList arr = (ArrayList)td["list"];
            if(arr!=null)
            {
                ArrayList list = reader.GetArrayFromRawArrayWithType((ArrayList)arr, typeof(PrizeActivityBaseData));
                PlayerInfoDataMgr.Instance.AddPrizeActivityBaseData(list);
                WndCharacterSelectUIMgr.Instance.UpdatePrizeActivityTex();
                //更新人物选择界限购列表数据的活动信息
                ISingleton<CharacterListNetWork>.Instance.UpdateCharacterList();
            }
        }
    }
}
