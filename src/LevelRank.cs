/*
 * Fills the leaderboard panel for the level in GameLevelMgr.LevelToPlay. TryUpdateRankUI may
 * upload the player's score and request the rank range over the network, and then draws the ranked
 * data held locally right away. RealUpdateUI does nothing while the panel is inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelRank : MonoBehaviour
{
    public LevelRankItem[] RankItemLst;

    public void TryUpdateRankUI()
    {
        int nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            bool bIsNetWorkData = player.mGameLeveMgr.IsNeedNetWorkData(nLevelId);
            if (bIsNetWorkData)
            {
                LeveRankBaseLocalData myData = GameProfile.SharedInstance.Player.mGameLeveMgr.GetMyRankData(nLevelId);
                // With no stored rank data the score sent is 0.
                int nScore = myData == null ? 0 : myData.score;
                // The icon name is sent with "Face" removed.
                string sIcon = PlayerInfoDataMgr.g_Player_Icon.Replace("Face",string.Empty);
                LeveRankInfoNetwork.Instance.SendLeveRankInfoData(nScore, nLevelId, PlayerInfoDataMgr.g_Player_name, sIcon);
                LeveRankInfoNetwork.Instance.ReqLevelRankRange(nLevelId);
            }
            RealUpdateUI();
        }
    }

    public void RealUpdateUI()
    {
        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        int nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;
        List<LeveRankBaseLocalData> localRankDataLst = null;
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            localRankDataLst = player.mGameLeveMgr.GetRankedData(nLevelId);
        }

        string sUUId = ISingleton<PVPLocalData>.Instance.UUID;
        if (localRankDataLst != null)
        {

            LeveRankBaseLocalData item = null;
            string sIpicName = string.Empty;
            // Reads exactly five ranked entries, so the list must hold at least five. A null entry
            // leaves its row unchanged.
            for (int k = 0; k < 5; k++)
            {
                item = localRankDataLst[k];
                if (item != null)
                {
                    // The player's own entry, matched by UUID, uses the local name and icon with
                    // the highlight.
                    if (sUUId != null && item.uid.Equals(sUUId))
                    {
                        RankItemLst[k].SetupItem((k + 1).ToString(), PlayerInfoDataMgr.g_Player_name, PlayerInfoDataMgr.g_Player_Icon, item.score.ToString(), true);
                    }
                    else
                    {
                        RankItemLst[k].SetupItem((k + 1).ToString(), item.name, item.icon, item.score.ToString(), false);
                    }
                }
            }


            // The last row is kept for the player: "我" with the player's score, or "暂无" when the
            // score is 0 or missing.
            int nLengthIndex = RankItemLst.Length;
            LeveRankBaseLocalData myData = player.mGameLeveMgr.GetMyRankData(nLevelId);
            sIpicName = "Stretchline1";
            if (myData != null)
            {
                string sScore = string.Empty;
                if (myData.score == 0)
                {
                    sScore = "暂无";
                }
                else
                {
                    sScore = myData.score.ToString();
                }
                RankItemLst[nLengthIndex - 1].SetupItem("我", PlayerInfoDataMgr.g_Player_name, PlayerInfoDataMgr.g_Player_Icon, sScore, true);
            }
            else
            {
                RankItemLst[nLengthIndex - 1].SetupItem("我", PlayerInfoDataMgr.g_Player_name, PlayerInfoDataMgr.g_Player_Icon, "暂无", true);
            }

        }
    }
}
