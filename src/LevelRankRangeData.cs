using System.Collections.Generic;

/// <summary>
/// The score ranges of one level's board ("score/levelScoreInterval"), kept per LevelID.
/// </summary>
public class LevelRankRangeData : RankRangeData
{
    public int LevelID;

    public LevelRankRangeData()
    {
    }

    public LevelRankRangeData(Dictionary<string, object> dict)
        : base(dict)
    {
        if (dict != null && dict.ContainsKey("LevelID"))
        {
            LevelID = JSONTools.ReadInt(dict["LevelID"]);
        }
    }

    public override Dictionary<string, object> ToDic()
    {
        Dictionary<string, object> dict = base.ToDic();
        dict.Add("LevelID", LevelID);
        return dict;
    }
}
