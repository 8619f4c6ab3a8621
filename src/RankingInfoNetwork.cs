/*
 * Submits the player's best score to a leaderboard service and fetches the normal board. Both
 * requests identify the player by Unity's device unique identifier. Only the fetch has a callback,
 * which fills RankingInfoDataMgr.
 */
using System.Collections;
using LitJson;

public class RankingInfoNetwork
{
    private const string SendURL = "http://rank.api.example/dev/score/submit";//发送排行榜数据
    private const string ReceiveURL = "http://rank.api.example/dev/board/normal";//接收排行榜数据

    private static RankingInfoNetwork instance;

    public static RankingInfoNetwork Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RankingInfoNetwork();
            }
            return instance;
        }
    }
    //发送排行榜数据
    public void SendRankData()
    {
        Hashtable ht = new Hashtable();
        ht.Add("udid", UnityEngine.SystemInfo.deviceUniqueIdentifier);
        ht.Add("score", GameProfile.SharedInstance.Player.bestScore);
        ht.Add("nickname", "1122");
        ht.Add("avatar", "1");
        // A null callback means the submit response is never read.
        DatacontrollerMgr.shareInstance().PostMessage(SendURL, null, ht, true);
    }
    //接收排行榜数据
    public void ReceiveRankData()
    {
        Hashtable ht = new Hashtable();
        ht.Add("udid", UnityEngine.SystemInfo.deviceUniqueIdentifier);
        ht.Add("score", GameProfile.SharedInstance.Player.bestScore);
        DatacontrollerMgr.shareInstance().PostMessage(ReceiveURL, new DelegatePesponse(DelegatePlayerInfoData), ht, true);
    }

    void DelegatePlayerInfoData(Hashtable ht)
    {
        if(ht==null)
        {
            return;
        }
        if(int.Parse(ht["error_code"].ToString())==0)
        {
            JSONReader reader = new JSONReader();
            // Here "data" is read directly as an array of entries, not as a Hashtable, and each
            // entry is converted to a RankingInfoData.
            ArrayList list = (ArrayList)ht["data"];
            ArrayList arr = reader.GetArrayFromRawArrayWithType(list, typeof(RankingInfoData));
            RankingInfoDataMgr.Instance.FillRankingData(arr);
        }
    }
}
