/*
 * Handles the per-level leaderboard requests: it fetches the player's network rank for a level,
 * fetches the score range for a level, submits a finished level's score, and pulls a level's rank
 * list. Each public method builds a Hashtable of form fields and posts it through
 * DatacontrollerMgr with a private callback. Each callback reads "error_code" and acts only when
 * it is 0. Range data and rank lists are stored on the player's mGameLeveMgr and then serialized
 * through GameProfile. The rank request keeps its callbacks and level ID in instance fields until
 * the response arrives.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;

public class LeveRankInfoNetwork
{
    public delegate void CALCULATELOCALLEVELRANK(int nLevelID, int score);
    public delegate void CALCULATENETLEVELRANK(int nLevelID, int myNetRank);
    private static LeveRankInfoNetwork instance;
    /// <summary>
    /// These two callbacks and CacheLevelID are overwritten by every ReqMyLevelRank call, so a
    /// response always reports to the most recent caller's callbacks and level ID.
    /// </summary>
    CALCULATELOCALLEVELRANK onCaculateLocalRank;
    CALCULATENETLEVELRANK onCaculateMyNetRank;
    int CacheLevelID;
    string testURL = GlobalConfig.SERVER_URL + "user/rankByLevel";
    private string UPDATA_LEVEL_RANK_DATA = GlobalConfig.SERVER_URL + "user/updateRankLevel";
    private string REQ_LEVEL_RANK_RANGE_DATA = GlobalConfig.SERVER_URL + "score/levelScoreInterval";
    private string REQ_LEVEL_MY_RANK = GlobalConfig.SERVER_URL + "score/topUserLevelRank";

    public static LeveRankInfoNetwork Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LeveRankInfoNetwork();
            }
            return instance;
        }
    }
    /// <summary>
    /// Only the level is sent. The player's local score is read later, when the response arrives,
    /// and goes to the local callback.
    /// </summary>
    public void ReqMyLevelRank(int nLevelID, CALCULATENETLEVELRANK netCB, CALCULATELOCALLEVELRANK localCB)
    {
        Hashtable ht = new Hashtable();
        ht.Add("level", nLevelID);
        onCaculateLocalRank = localCB;
        onCaculateMyNetRank = netCB;
        CacheLevelID = nLevelID;
        DatacontrollerMgr.shareInstance().PostMessage(REQ_LEVEL_MY_RANK, new DelegatePesponse(returnMyLevelRank), ht, true);
    }
    void returnMyLevelRank(Hashtable ht)
    {
        // A network failure (null response) falls back to the local callback with the current
        // GamePlayer score.
        if (ht == null)
        {
            if (onCaculateLocalRank != null)
            {
                onCaculateLocalRank(CacheLevelID, GamePlayer.SharedInstance.Score);
            }
            return;
        }
        int errorCode = int.Parse(ht["error_code"].ToString());
        // A non-zero server error code calls neither callback, so the caller gets no notification
        // in that case.
        if (errorCode != 0)
        {
            return;
        }
        Hashtable htData = (Hashtable)ht["data"];
        int myRank = int.Parse(htData["rank"].ToString());
        // Ranks below 5 go to the network callback. For example, rank 3 reports that rank, while
        // rank 7 falls through to the local callback with the player's score.
        if (myRank < 5)
        {
            if (onCaculateMyNetRank != null)
            {
                onCaculateMyNetRank(CacheLevelID, myRank);
            }
        }
        else if (onCaculateLocalRank != null)
        {
            onCaculateLocalRank(CacheLevelID, GamePlayer.SharedInstance.Score);
        }
    }

    public void ReqLevelRankRange(int nLevelID)
    {
        Hashtable ht = new Hashtable();
        ht.Add("level", nLevelID);
        DatacontrollerMgr.shareInstance().PostMessage(REQ_LEVEL_RANK_RANGE_DATA, new DelegatePesponse(levelRankRangeDataReturn), ht ,true);
    }

    void levelRankRangeDataReturn(Hashtable ht)
    {
        if (ht == null)
        {
            Debug.LogError("Req level rank range data network error !");
            return;
        }

        int errorCode = int.Parse(ht["error_code"].ToString());
        if (errorCode != 0)
        {
            return;
        }

        // The levelId comes from the parsed Hashtable, but the start score, end score and people
        // count are parsed from DatacontrollerMgr's raw netJsonCache string by EndlessRankNetwork.
        // If that cache is empty, nothing is stored.
        string jsonStr = DatacontrollerMgr.shareInstance().netJsonCache;
        Hashtable htData = (Hashtable)ht["data"];
        int levelId = int.Parse(htData["levelId"].ToString());
        if (!string.IsNullOrEmpty(jsonStr))
        {
            RankRangeData data = EndlessRankNetwork.AnalyzeNetJsonData(jsonStr);

            LevelRankRangeData levelRankData = new LevelRankRangeData();
            levelRankData.LevelID = levelId;
            levelRankData.EndScore = data.EndScore;
            levelRankData.PeopleCount = data.PeopleCount;
            levelRankData.StartScore = data.StartScore;

            data = null;

            if (levelRankData != null)
            {
                GameProfile.SharedInstance.Player.mGameLeveMgr.SetLevelRankRangeData(levelId, levelRankData);
                GameProfile.SharedInstance.SerializeGameLeveRank();
            }
        }
    }

    public void UpdateLevelRankData(int score)
    {
        string detailInfo = ScoreVerify.Instance.GetDetailString();
        int level = GameLevelMgr.SharedInstance.LevelToPlay;
        string name = PlayerInfoDataMgr.g_Player_name;
        // The "Face" prefix is removed from the icon name, so "Face3" is sent as "3".
        string icon = PlayerInfoDataMgr.g_Player_Icon.Replace("Face", string.Empty);
        Hashtable ht = new Hashtable();
        ht.Add("uid", ISingleton<PVPLocalData>.Instance.UUID);
        ht.Add("score", score);
        ht.Add("level", level);
        ht.Add("name", name);
        ht.Add("icon", icon);
        ht.Add("details", detailInfo);
        DatacontrollerMgr.shareInstance().PostMessage(UPDATA_LEVEL_RANK_DATA, new DelegatePesponse(updateLevelRankDataRerurn), ht, true);
    }

    private void updateLevelRankDataRerurn(Hashtable ht)
    {
        
        // A null response leaves error_code at -1, so a network failure shows no dialog.
        int error_code = -1;
        if (ht != null)
        {
            error_code = int.Parse(ht["error_code"].ToString());
        }

        // 分数验证无效
        if (error_code == 20015)
        {
            CommonDialogMgr.Instance.OkUI("您的数据异常，本局得分无效！", 0);
        }
    }

    /// <summary>
    /// Posts to the rankByLevel endpoint with the caller's level, name and icon. Unlike
    /// UpdateLevelRankData, it adds no "details" field.
    /// </summary>
    public void SendLeveRankInfoData(int score, int leveID, string name, string icon)
    {
        string detailInfo = ScoreVerify.Instance.GetDetailString();
        Hashtable ht = new Hashtable();
        ht.Add("uid", ISingleton<PVPLocalData>.Instance.UUID);
        ht.Add("score", score);
        ht.Add("level", leveID);
        ht.Add("name", name);
        ht.Add("icon", icon);
        DatacontrollerMgr.shareInstance().PostMessage(testURL, new DelegatePesponse(DelegateRankInfoData), ht, true);
    }

    void DelegateRankInfoData(Hashtable ht)
    {
        if (ht == null)
            return;
        int error_code = int.Parse(ht["error_code"].ToString());

        if (error_code == 0)
        {
            JSONReader reader = new JSONReader();
            if (ht["data"] != null)
            {

                Hashtable td = (Hashtable)ht["data"];
                // Each raw entry in data.ranks is converted to a LeveRandBaseData. An empty or
                // missing list leaves the stored rank data unchanged.
                ArrayList list = reader.GetArrayFromRawArrayWithType((ArrayList)td["ranks"], typeof(LeveRandBaseData));
                PlayerStats player = GameProfile.SharedInstance.Player;
                if (player != null && list != null && list.Count > 0)
                {
                    player.mGameLeveMgr.SetLeveRankData(list);
                    GameProfile.SharedInstance.SerializeGameLeveRank();
                    int levelID = int.Parse(td["level"].ToString());
                    // The stored data is always saved, but the world map rank UI is redrawn only
                    // when the returned level is the level currently selected to play.
                    if (levelID == GameLevelMgr.SharedInstance.LevelToPlay)
                    {
                        WorldMapUIMgr.Instance.RealUpdateRankUI();
                    }
                }
            }
        }
    }
}
