/*
 * Keeps the daily name-card collection progress as static state: the time of the last collection,
 * the current round (1 to 3) and the character ids collected in that round. initData loads this
 * from a flat list in which the first two values are the timestamp and round and the rest are ids,
 * and GetData writes the same layout back. AddCharacterId records a collection, starts a new round
 * when the current one holds five ids, resets on a new UTC day, and saves the profile after each
 * accepted change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 撕名牌每日轮次记录数据表
/// </summary>
public class TearCardDailyPrizeData
{
    private const uint TOTAL_ROUND_NUM = 3;

    private static uint lastDateTimeStamp;
    private static uint currentRoundNumber = 1;
    private static Queue<uint> characterPelrimex;

    /// <summary>
    /// Example: round 1 gives 2, round 2 gives 1, and round 3 or more gives 0.
    /// </summary>
    public static uint GetRestRound()
    {
        if (currentRoundNumber >= TOTAL_ROUND_NUM)
        {
            return 0;
        }
        return TOTAL_ROUND_NUM - currentRoundNumber;
    }
    /// <summary>
    /// Out-of-range indexes return 0, which callers treat as an empty slot. The queue must exist,
    /// so initData or AddCharacterId has to have run first.
    /// </summary>
    public static uint GetCharacterIdByIndex(int index)
    {
        uint[] pelrimex = characterPelrimex.ToArray();
        if (pelrimex.Length <= index)
        {
            return 0;
        }
        return pelrimex[index];
    }
    /// <summary>
    /// 此处注意Uint发送过来如果是小于int.maxValue会按int接收
    /// </summary>
    /// <param name="list"></param>
    public static void initData(IList list )
    {
        int index = 0;
        characterPelrimex = new Queue<uint>();
        foreach (var temp in list)
        {
            uint value = JSONTools.ReadUInt(temp);
            if (index == 0)
            {
                lastDateTimeStamp = value;
            }
            else if (index == 1)
            {
                currentRoundNumber = value;
            }
            else
            {
                characterPelrimex.Enqueue(value); 
            }
            index++;
        }
    }

    /// <summary>
    /// The stored timestamp is replaced by the current time before the day check result is used, so
    /// the next call compares against this call. On the same day with 5 ids stored, the round
    /// advances and the queue restarts with charId. Example: in round 3 with 5 ids, the round
    /// becomes 4, which is above 3, so it stays 4 and the method returns false without storing the
    /// id or saving. A different UTC date resets the round to 1.
    /// </summary>
    public static bool AddCharacterId(uint charId)
    {
        if (characterPelrimex==null)
        {
            characterPelrimex = new Queue<uint>();
        }

        uint currentTime = ISingleton<ServerTime>.Instance.currentTimeStamp;
        DateTime dt0 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime currentDt = dt0.AddSeconds(currentTime);
        DateTime lastDt = dt0.AddSeconds(lastDateTimeStamp);
        lastDateTimeStamp = currentTime;
        if (currentDt.Day == lastDt.Day && currentDt.Month == lastDt.Month && currentDt.Year == lastDt.Year)
        {
            if (characterPelrimex.Count >= 5)
            {
                currentRoundNumber++;
                if (currentRoundNumber > TOTAL_ROUND_NUM)
                {
                    currentRoundNumber = TOTAL_ROUND_NUM + 1;
                    return false;
                }
                characterPelrimex.Clear();
                characterPelrimex.Enqueue(charId);
                GameProfile.SharedInstance.Serialize();
            }
            else
            {
                characterPelrimex.Enqueue(charId);
                GameProfile.SharedInstance.Serialize();
            }
        }
        else
        {
            currentRoundNumber = 1;
            characterPelrimex.Clear();
            characterPelrimex.Enqueue(charId);
            GameProfile.SharedInstance.Serialize();
        }
       

        return true;
    }
    /// <summary>
    /// Produces the same layout initData reads, so saving and loading round-trip; if the queue is
    /// null, only the two header values are written.
    /// </summary>
    public static List<uint> GetData()
    {
        var data = new List<uint>();
        data.Add(lastDateTimeStamp);
        data.Add(currentRoundNumber);
        if (characterPelrimex != null)
        {
            uint[] pelrimex = characterPelrimex.ToArray();
            foreach (var id in pelrimex)
            {
                data.Add(id);
            }
        }
        return data;
    }

}
