using System.Collections.Generic;

/// <summary>
/// One row of a level's board as the game keeps it (GameLeveDataMgr), or the player's own record
/// there with the stars won. icon is a sprite name ("Face3"). bPostMessage marks a board still to
/// be fetched from the server: true for the fake rows of the config, false for server rows.
/// </summary>
public class LeveRankBaseLocalData
{
    public string uid = string.Empty;
    public string name = string.Empty;
    public string icon = string.Empty;
    public int score;
    public int star;
    public bool bPostMessage;

    public LeveRankBaseLocalData()
    {
    }

    public LeveRankBaseLocalData(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("uid"))
        {
            uid = JSONTools.ReadString(dict["uid"]);
        }
        if (dict.ContainsKey("name"))
        {
            name = JSONTools.ReadString(dict["name"]);
        }
        if (dict.ContainsKey("icon"))
        {
            icon = JSONTools.ReadString(dict["icon"]);
        }
        if (dict.ContainsKey("score"))
        {
            score = JSONTools.ReadInt(dict["score"]);
        }
        if (dict.ContainsKey("star"))
        {
            star = JSONTools.ReadInt(dict["star"]);
        }
        if (dict.ContainsKey("bPostMessage"))
        {
            bPostMessage = (bool)dict["bPostMessage"];
        }
    }

    public LeveRankBaseLocalData(FakeLeveRankBaseData data, bool bPost)
    {
        name = data.strRankNickName;
        icon = data.strRankHeadName;
        score = data.nRankScore;
        bPostMessage = bPost;
    }

    public LeveRankBaseLocalData(LeveRandBaseData data, bool bPost)
    {
        uid = data.uid;
        name = data.name;
        icon = data.icon;
        score = data.score;
        bPostMessage = bPost;
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("uid", uid);
        dict.Add("name", name);
        dict.Add("icon", icon);
        dict.Add("score", score);
        dict.Add("star", star);
        dict.Add("bPostMessage", bPostMessage);
        return dict;
    }
}
