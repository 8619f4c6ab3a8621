using System.Collections.Generic;

/// <summary>
/// One PK match as the player's history keeps it (PVPLocalData): the match, the player's score and
/// the result. status holds the RESULT_* numbers, the same as PvpStatus; RESULT_UNKNOW stays until
/// endTimeStamp, when ServerTime settles it. bShowed is false until the list has shown it.
/// </summary>
public class PvpResultData : PvpMatchData
{
    public const int RESULT_WIN = 0;
    public const int RESULT_LOSE = 1;
    public const int RESULT_DRAW = 2;
    public const int RESULT_UNKNOW = 3;
    public const int RESULT_INVALID = 4;

    public int score { get; set; }
    public int status { get; set; }
    public uint endTimeStamp { get; set; }
    public bool bShowed { get; set; }

    public PvpResultData()
    {
    }

    public PvpResultData(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("pid"))
        {
            pid = JSONTools.ReadUInt(dict["pid"]);
        }
        if (dict.ContainsKey("zone"))
        {
            zone = JSONTools.ReadUInt(dict["zone"]);
        }
        if (dict.ContainsKey("enemy_name"))
        {
            enemy_name = JSONTools.ReadString(dict["enemy_name"]);
        }
        if (dict.ContainsKey("enemy_icon"))
        {
            enemy_icon = JSONTools.ReadInt(dict["enemy_icon"]);
        }
        if (dict.ContainsKey("enemy_level"))
        {
            enemy_level = JSONTools.ReadInt(dict["enemy_level"]);
        }
        if (dict.ContainsKey("enemy_score"))
        {
            enemy_score = JSONTools.ReadInt(dict["enemy_score"]);
        }
        if (dict.ContainsKey("enemy_roleid"))
        {
            enemy_roleid = JSONTools.ReadInt(dict["enemy_roleid"]);
        }
        if (dict.ContainsKey("enemy_petid"))
        {
            enemy_petid = JSONTools.ReadInt(dict["enemy_petid"]);
        }
        if (dict.ContainsKey("enemy_themeid"))
        {
            enemy_themeid = JSONTools.ReadInt(dict["enemy_themeid"]);
        }
        if (dict.ContainsKey("score"))
        {
            score = JSONTools.ReadInt(dict["score"]);
        }
        if (dict.ContainsKey("status"))
        {
            status = JSONTools.ReadInt(dict["status"]);
        }
        if (dict.ContainsKey("endTimeStamp"))
        {
            endTimeStamp = JSONTools.ReadUInt(dict["endTimeStamp"]);
        }
        if (dict.ContainsKey("bShowed"))
        {
            bShowed = (bool)dict["bShowed"];
        }
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("pid", pid);
        dict.Add("zone", zone);
        dict.Add("enemy_name", enemy_name);
        dict.Add("enemy_icon", enemy_icon);
        dict.Add("enemy_level", enemy_level);
        dict.Add("enemy_score", enemy_score);
        dict.Add("enemy_roleid", enemy_roleid);
        dict.Add("enemy_petid", enemy_petid);
        dict.Add("enemy_themeid", enemy_themeid);
        dict.Add("score", score);
        dict.Add("status", status);
        dict.Add("endTimeStamp", endTimeStamp);
        dict.Add("bShowed", bShowed);
        return dict;
    }

    /// <summary>
    /// Gives the room's prize once the result is a win: reward_count in the room's currency (type
    /// 1 coins, else diamonds, as the list shows it) and reward_pointscore PK points. Any other
    /// result, a pending one too, gives nothing.
    /// </summary>
    public void ExcuteAddResult()
    {
        if (status != RESULT_WIN)
        {
            return;
        }

        PVPSceneConfigData info = null;
        if (LoadConfigMgr.Instance.mPVPSceneConfigData.TryGetValue((int)zone, out info))
        {
            eItemType itemType = info.type == 1 ? eItemType.ItemType_Coin : eItemType.ItemType_Diamond;
            GameProfile.SharedInstance.Player.AddGameMoney(itemType, info.reward_count, eStatisticsSDK.eEndlessPvp + string.Empty);
            GameProfile.SharedInstance.Serialize();
            ISingleton<PVPLocalData>.Instance.addIntegral(info.reward_pointscore);
        }
    }
}
