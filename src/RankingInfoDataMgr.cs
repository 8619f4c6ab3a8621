using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Data side of RankingInfoNetwork: puts the board it receives into PlayerStats.RankData, which
/// the settlement window lists.
/// </summary>
public class RankingInfoDataMgr
{
    private static RankingInfoDataMgr instance;

    public static RankingInfoDataMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RankingInfoDataMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// Keeps the RankingInfoData rows of the reply, in rank order, in place of the last board.
    /// </summary>
    public void FillRankingData(ArrayList arr)
    {
        List<RankingInfoData> list = new List<RankingInfoData>();
        foreach (object item in arr)
        {
            RankingInfoData data = item as RankingInfoData;
            if (data != null)
            {
                list.Add(data);
            }
        }
        list.Sort((a, b) => a.rank.CompareTo(b.rank));
        GameProfile.SharedInstance.Player.RankData = list;
    }
}
