/*
 * Keeps a server-based clock by storing a base timestamp from the server and adding the real time
 * since startup on every Update. Every 20 frames it also checks whether limited characters have
 * expired and whether pending PVP results have reached their publish time. Either check can open
 * UI. The two flags, bShowBoughtLimitCharactering and needToCheckPvpResult, gate when the checks
 * run again.
 */
using UnityEngine;

/// <summary>
/// 服务器时间，本地服务器的时间会进行时间偏差修正
/// </summary>
public class ServerTime : ISingleton<ServerTime>
{
    private uint baseTimeStamp;
    public uint currentTimeStamp;
    private const uint FRAME_NUM_TO_CHECK = 20;
    private uint frameCount = 0;

    public uint numToCheckLimitCharacter;
    public bool bShowBoughtLimitCharactering = false;

    private CharacterStats currentToBuyCharacter;

    // pvp用
    public bool needToCheckPvpResult = true;
    private uint pvpCheckFrameCount = 0;

    public ServerTime()
    {

    }

    public void checkServerTime(uint stamp)
    {
        // Subtracts the whole seconds elapsed since startup, so Update can rebuild the server
        // time. For example, a stamp of 1000 at 30.7 s gives a base of 970, and at 45.2 s Update
        // yields 1015.
        baseTimeStamp = (uint)(stamp - Mathf.FloorToInt(Time.realtimeSinceStartup));
    }

    public void Update()
    {
        currentTimeStamp = (uint)(baseTimeStamp + Mathf.FloorToInt(Time.realtimeSinceStartup));

        // The expiry check runs only when limited characters are counted, no expiry panel is open
        // and no game run is in progress. The frame counter pauses while any of these conditions
        // fails.
        if (numToCheckLimitCharacter > 0 && !bShowBoughtLimitCharactering && GameController.SharedInstance != null && !GameController.SharedInstance.IsRunning)
        {
            frameCount++;
            if (frameCount >= FRAME_NUM_TO_CHECK)
            {
                frameCount = 0;
                checkLimitCharacter();
            }
        }

        #region PVP

        if (needToCheckPvpResult)
        {
            pvpCheckFrameCount++;
            if (pvpCheckFrameCount >= FRAME_NUM_TO_CHECK)
            {
                pvpCheckFrameCount = 0;
                CheckPvpResult();
            }
        }

        #endregion
    }

    private void checkLimitCharacter()
    {
        // Only the first expired limited character is handled per check. The flag blocks further
        // checks until the panel's close callback clears it.
        foreach (CharacterStats character in GameProfile.SharedInstance.Characters)
        {
            if (character.limited && currentTimeStamp >= character._limitEndTime)
            {
                currentToBuyCharacter = character;
                GameProfile.SharedInstance.RemoveLimitCharacter(character.characterId);
                LimitCharacterOutOfDataInfoPanelController.Instance.Show(character.characterId, () => { bShowBoughtLimitCharactering = false; }, true);

                bShowBoughtLimitCharactering = true;

                break;
            }
        }
    }

    #region pvp

    private void CheckPvpResult()
    {
        // The flag is cleared first and set again only when an unshown result is not yet due, so
        // checks stop once every pending result has been resolved.
        needToCheckPvpResult = false;
        foreach (PvpResultData data in ISingleton<PVPLocalData>.Instance.resultList)
        {
            // 未显示
            if (data.status == PvpResultData.RESULT_UNKNOW)
            {
                // 发布时间到
                if (data.endTimeStamp <= currentTimeStamp)
                {
                    // A score of -1 marks the result invalid. Otherwise the scores are compared:
                    // for example, 120 against an enemy score of 100 is a win.
                    if (data.score == -1)
                    {
                        data.status = PvpResultData.RESULT_INVALID;
                    }
                    else if (data.score > data.enemy_score)
                    {
                        data.status = PvpResultData.RESULT_WIN;
                    }
                    else if (data.score < data.enemy_score)
                    {
                        data.status = PvpResultData.RESULT_LOSE;
                    }
                    else
                    {
                        data.status = PvpResultData.RESULT_DRAW;
                    }

                    data.bShowed = false;
                    data.ExcuteAddResult();

                    //pvp界面显示战况
                    if (PkPage.Instance != null)
                    {
                        if (PkPage.Instance.searchPageCS.gameObject.activeInHierarchy
                            && ISingleton<PVPLogic>.Instance.mPvpMatchData.enemy_name == data.enemy_name
                            && ISingleton<PVPLogic>.Instance.mPvpMatchData.enemy_score == data.enemy_score)
                        {
                            PkPage.Instance.searchPageCS.OnEventCommit(data);
                            data.bShowed = true;
                            ISingleton<PVPLocalData>.Instance.Serialize();
                            // Returning here ends the loop, so any later entries wait until some
                            // other check runs with needToCheckPvpResult set again.
                            return;
                        }

                        PkPage.Instance.selectRoomPageCS.UpdateDotState();
                    }
                }
                else
                {
                    needToCheckPvpResult = true;
                }
            }
        }
    }

    #endregion
}
