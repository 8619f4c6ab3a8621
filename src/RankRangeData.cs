using System.Collections.Generic;

/// <summary>
/// How many players scored in each score range of a board ("score/endlessScoreInterval"): range i
/// runs from StartScore[i] to EndScore[i] and holds PeopleCount[i] players. A rank is estimated
/// from it by counting the players above a score, taking them as spread evenly inside a range.
/// </summary>
public class RankRangeData
{
    public List<int> StartScore = new List<int>();
    public List<int> EndScore = new List<int>();
    public List<int> PeopleCount = new List<int>();

    public RankRangeData()
    {
    }

    /// <summary>
    /// Reads what ToDic wrote; a null dictionary gives empty ranges.
    /// </summary>
    public RankRangeData(Dictionary<string, object> dict)
    {
        if (dict == null)
        {
            return;
        }
        ReadList(dict, "StartScore", StartScore);
        ReadList(dict, "EndScore", EndScore);
        ReadList(dict, "PeopleCount", PeopleCount);
    }

    private static void ReadList(Dictionary<string, object> dict, string key, List<int> list)
    {
        if (dict.ContainsKey(key))
        {
            List<object> values = dict[key] as List<object>;
            foreach (object value in values)
            {
                list.Add(JSONTools.ReadInt(value));
            }
        }
    }

    public int TotalPeopleCount
    {
        get
        {
            int total = 0;
            for (int i = 0; i < PeopleCount.Count; i++)
            {
                total += PeopleCount[i];
            }
            return total;
        }
    }

    /// <summary>
    /// True once the ranges hold any player, so a rank can be estimated from them.
    /// </summary>
    public bool HasBeenFilled
    {
        get { return TotalPeopleCount > 0; }
    }

    /// <summary>
    /// 1 + the players above score: all of every range that starts higher, and of the range holding
    /// score the share above it. For example 10 players in 0-999 and a score of 500 give rank 5.
    /// </summary>
    public int CalculateRank(int score)
    {
        float above = 0f;
        for (int i = 0; i < PeopleCount.Count; i++)
        {
            if (StartScore[i] > score)
            {
                above += PeopleCount[i];
            }
            else if (EndScore[i] >= score)
            {
                above += PeopleCount[i] * (float)(EndScore[i] - score) / (EndScore[i] - StartScore[i] + 1);
            }
        }
        return (int)above + 1;
    }

    /// <summary>
    /// The share of the players that rank lies ahead of, 0 to 1: rank 1 of 100 gives 0.99.
    /// </summary>
    public float GetCurPercent(int rank)
    {
        int total = TotalPeopleCount;
        if (total <= 0)
        {
            return 0f;
        }
        float percent = (float)(total - rank) / total;
        return percent < 0f ? 0f : (percent > 1f ? 1f : percent);
    }

    public virtual Dictionary<string, object> ToDic()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("StartScore", new List<object>(StartScore.ConvertAll(x => (object)x)));
        dict.Add("EndScore", new List<object>(EndScore.ConvertAll(x => (object)x)));
        dict.Add("PeopleCount", new List<object>(PeopleCount.ConvertAll(x => (object)x)));
        return dict;
    }
}
