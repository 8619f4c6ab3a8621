/*
 * Holds one rank range of drop-event prizes: the range text "start-end" plus parallel per-prize
 * arrays that EndlessRankNetwork fills.
 */
using System;
using UnityEngine;

public class RankRangeAwardData
{
    public string strRange;
    public int[] nAwardPelrimex;//奖励ItemID
    public int[] nNumber;//奖励Item数量
    public string[] strImagURLs;//奖励真实奖励物图片URL
    public string[] strNames;//奖励真实物名字
    public bool[] bIsRealEntity;

    /// <summary>
    /// Parsed again on every access; for "11-50", nStartRank is 11 and nEndRank is 50.
    /// </summary>
    private string[] rangeArray
    {
        get { return strRange.Split('-'); }
    }

    public int nStartRank
    {
        get { return int.Parse(rangeArray[0]); }
    }

    public int nEndRank
    {
        get { return int.Parse(rangeArray[1]); }
    }

    public void InitArray(int nCount)
    {
        nAwardPelrimex = new int[nCount];
        nNumber = new int[nCount];
        strImagURLs = new string[nCount];
        strNames = new string[nCount];
        bIsRealEntity = new bool[nCount];
    }
}
