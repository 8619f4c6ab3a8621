/*
 * Runs the client side of a one-on-one score match: account creation, login, matchmaking, result
 * submission, credit upload and rank lists. Each request method stores its callback in a field,
 * may show the wait dialog, and posts a Hashtable through RealNetwork. The paired NetMessage_
 * handler treats a null table as no reply, checks error_code, converts data with JSONReader and
 * calls the stored callback. A match goes MatchGame, the delayed ExcuteMatchSuccess, StartGame,
 * then CommitResult, with State tracking the phase. The match id stays in PlayerPrefs under
 * pvp_pid until the server accepts the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class PVPLogic : ISingleton<PVPLogic> {

    /// <summary>
    /// Phases of a match, written only through the State setter: CreateAccount sets STATE_ZONE,
    /// MatchGame STATE_MATCH, StartGame STATE_RUN, and CommitResult and OnEndGameUIShow
    /// STATE_FINISH.
    /// </summary>
    public enum PVP_STATE
    {
        STATE_NONE,
        STATE_ZONE,
        STATE_MATCH,
        STATE_RUN,
        STATE_FINISH,
    }

    //消息常数 (修改地址要将 PVPServerMgr.asp 相关一起修改)
    public const string MSG_ASK_ACCOUNT = "user/userprofile";
    /// <summary>
    /// Shares its path with MSG_ASK_ACCOUNT; each path is appended to the server base URL by
    /// RealNetwork.PostMessage.
    /// </summary>
    public const string MSG_CREATE = "user/userprofile";
    public const string MSG_LOGIN = "pvp/login";
    public const string MSG_MATCH = "pvp/start";
    public const string MSG_COMMIT = "pvp/finish";
    public const string MSG_LIST = "pvp/rivals";
    public const string MSG_SCORE = "pvp/synscore";
    public const string MSG_INTEGRAL = "user/setCredits";
    public const string MSG_RANK = "user/rankByCredits";
    public const string MSG_WORLDRANK = "user/worldRankByCredits";
    public const string MSG_UPLOAD_ZONE = "pvp/pkactivity";
    public const string MSG_GET_INTEGRAL_INFO = "pvp/pkinfo";

    /// <summary>
    /// Callback shapes for the request methods; each handler calls the stored one after converting
    /// the reply, and the bool of CB_REFRESH_INTEGRAL is false only when no reply arrived.
    /// </summary>
    public delegate void CB_CREATE(PvpAccountData account);
    public delegate void CB_LOGIN(PvpLoginData info);
    public delegate void CB_RESULT_MATCH(PvpMatchData info);
    public delegate void CB_RESULT_PVPLIST(List<PvpResultData> info);
    public delegate void CB_RESULT_COMMIT(PvpResultData info);
    public delegate void CB_SCORE(PvpScore info);
    public delegate void CB_RANK(List<PvpRankData> info);
    public delegate void CB_REFRESH_INTEGRAL(PKGainIntegralData info,bool hasNet);

    public const float MAX_DISTANCE = 1000f; // 1000 pixel;

	//网络接口
	IMyNetwork net = new RealNetwork(GlobalConfig.SERVER_URL);

    /// <summary>
    /// One delegate slot per request kind: a new request overwrites the slot, so overlapping
    /// requests of the same kind both answer to the latest callback.
    /// </summary>
    private CB_CREATE onEventCreate;
    private CB_LOGIN onEventLogin;
    private CB_RESULT_MATCH onEventMatch;
    private CB_RESULT_PVPLIST onEventPVPList;
    public CB_RESULT_COMMIT onEventCommit;
    public CB_SCORE onEventEnemyScore;
    public CB_RANK onEventRank;
    public CB_REFRESH_INTEGRAL onEventGainIntegral;

    //匹配后，获取的得分列表
    private List<PvpResultData> mPvpResultList = new List<PvpResultData>();
    /// <summary>
    /// Replaced by each successful match reply; ExcuteMatchSuccess, CommitResult and the commit
    /// handler's tracking call all read it, so it must hold the current match until its result is
    /// sent.
    /// </summary>
    public PvpMatchData mPvpMatchData = new PvpMatchData();

    //匹配开始时间
    uint matchTimeStamp;

    //是否注册
    public bool HasRegisterAccount { get { return ISingleton<PVPLocalData>.Instance.AccountData.inited; } }

    //角色ID
    public int RoleID { get { int roleId = GameProfile.SharedInstance.GetActiveCharacter().characterId;return roleId; } }

    //伙伴ID
    public int PetID { get { return 0; } }

	//UUID
	public string UUID { get { return ISingleton<PVPLocalData>.Instance.UUID; } }

    //最好分数
    public int BestScore { get { return GameProfile.SharedInstance.Player.bestScore; } }

    //当前等级
    //the real data request from network controller.
    public int Level { get { return ISingleton<PVPLocalData>.Instance.level; } }

    //发送得分时间
    float mRequestScoreTime = 0f;
    //最大间隔时间间隔
    public float RefreshScoreTime { get { return 5f; } }
    //最大时间
    public float RefreshScoreMaxTime { get { return 60f; } }
    //关闭显示的时间
    public float ScoreCloseTime { get { return 0.2f; } }

    //得到pk赛分数分级
    public int PKScoreIndex(int itotalScore)
    {
        // Maps a total score to a band: 0–1000 is 1, up to 2000 is 2, up to 5000 is 3, up to 7000
        // is 4 and up to 10000 is 5; a negative score matches no branch and stays 0.
        int index = 0;
        if (itotalScore <= 10000)
        {
            if (itotalScore >= 0 && itotalScore <= 1000)
            {
                index = 1;
            }
            else if (itotalScore > 1000 && itotalScore <=2000)
            {
                index = 2;
            }
            else if (itotalScore > 2000 && itotalScore <= 5000)
            {
                index = 3;
            }
            else if (itotalScore > 5000 && itotalScore <= 7000)
            {
                index = 4;
            }
            else if (itotalScore > 7000 && itotalScore <= 10000)
            {
                index = 5;
            }
        }
        else
        {
            // Above 10000 the bands are 5000 wide starting at 6: 10001 gives 10000/5000+4 = 6,
            // 15000 gives 14999/5000+4 = 6 and 15001 gives 7.
            int value = 5000;
            index = ((itotalScore - 1) / value) + 4;
        }
        return index;
    }

    PVP_STATE mState= PVP_STATE.STATE_NONE;
    public	PVP_STATE State
    {
        get
        {
            return mState;
        }
        set
        {
            // Every assignment, even of the same state, restarts the score refresh timer at
            // RefreshScoreTime (5).
            mRequestScoreTime = RefreshScoreTime;
            if (value == PVP_STATE.STATE_RUN)
            {
                // The play UI is reset before mState changes, so it is cleared each time a run
                // starts.
                PVPPlayUI.Instance.reset();
            }
            mState = value;
        }
    }
    
	void Awake()
	{
        // Local match data is initialized once when Unity wakes the component; setting STATE_NONE
        // here leaves the play UI alone, since only STATE_RUN touches it.
        mRequestScoreTime = RefreshScoreTime;
        State = PVP_STATE.STATE_NONE;
        ISingleton<PVPLocalData>.Instance.Init();
	}

    /// <summary>
    /// 游戏结束跳到结算的时候调用
    /// </summary>
    public void OnEndGameUIShow()
    {
        State = PVP_STATE.STATE_FINISH;
        PVPPlayUI.Instance.Close();
    }

    public void OnExitGame(int toatalScore, int totalCoinCount)
	{
		// The result is submitted before the match flag is cleared; a score of -1 is treated as
		// giving up by CommitResult.
		CommitResult (toatalScore, totalCoinCount);
		GamePlayer.SharedInstance.mIsPVP = false;
	}
	#region "服务器交互"

    //创建账户
    public void CreateAccount(string name, ushort icon, CB_CREATE cb)
    {
        State = PVP_STATE.STATE_ZONE;
		Hashtable ht = new Hashtable ();
		ht.Add ("uid", UUID);		
		ht.Add ("nickname", name);		
		ht.Add ("icon", icon);		

        // The callback is kept for NetMessage_CreateAcouunt, and the wait dialog stays up until
        // that handler runs.
        onEventCreate = cb;
        WaitForMessage();
		net.PostMessage (MSG_CREATE, NetMessage_CreateAcouunt, ht);
	}
	void NetMessage_CreateAcouunt(Hashtable ht)
	{
        // The wait dialog is hidden first so every exit path below leaves the UI usable.
        MessageDone();

        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网，再进行PK赛！", 0);
            return;
        }

		// Code 11006 means the nickname was rejected for sensitive words, so the input box is
		// cleared for another try; other non-zero codes only show a generic network error.
		if(int.Parse(ht["error_code"].ToString())!=0)
		{
            if (int.Parse(ht["error_code"].ToString()) == 11006)
            {
                CommonDialogMgr.Instance.OkUI("昵称包含敏感词汇，请重新输入", 0);
                if (SetNamePage.Instance != null)
                {
                    SetNamePage.Instance.ClearNameInputBox();
                }
                else
                {
                    Debug.LogError("SetNamePage Instance Is null");
                }
            }
            else
            {
                UnityEngine.Debug.LogError("erorr at NetMessage_CreateAcouunt with error code is " + ht["error_code"]);
                CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！", 0);
            }
			return;
		}
        
        JSONReader reader = new JSONReader();
        Hashtable hashtableData = (Hashtable)ht ["data"];
        PvpAccountData data = reader.GetObjectFromHashtableWithType (hashtableData, typeof(PvpAccountData))as PvpAccountData;
        // The account is stored and serialized before the callback, so the callback and later
        // reads of the local data see the new account.
        ISingleton<PVPLocalData>.Instance.AccountData = data;
        ISingleton<PVPLocalData>.Instance.Serialize();

        if (onEventCreate != null)
        {
            onEventCreate(data);
        }

        //花费的积分增加
        LotteryVo vo = LotteryMgr.g_lotteryVo;
        // Credits equal to the chosen lottery button's cost minus one are granted after creation:
        // button1[0] is used when its times is 1, otherwise button1[1]; a cost of 10 adds 9.
        LotteryButton currentButton = null;
        if (vo.button1 [0].times == 1) {
            currentButton = vo.button1 [0];   
        } else {
            currentButton = vo.button1 [1];
        }
        int m_integralCount = currentButton.cost_count-1;
        ISingleton<PVPLocalData>.Instance.addIntegral(m_integralCount);
    }

    //登录游戏
    public void LoginGame(CB_LOGIN cb)
    {
		Hashtable ht = new Hashtable ();
		ht.Add ("uuid", UUID);
        
        // Login shows no wait dialog, and its handler hides none.
        onEventLogin =  cb;
		net.PostMessage (PVPLogic.MSG_LOGIN, NetMessage_LoginGame, ht);
	}

    //登录结果
    void NetMessage_LoginGame(Hashtable ht)
    {
        // A null reply or a non-zero error_code shows a dialog and returns without calling the
        // login callback.
        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网，再进行PK赛！", 0);
            return;
        }

		if(int.Parse(ht["error_code"].ToString())!=0)
		{
            UnityEngine.Debug.LogError("erorr at NetMessage_MatchGame!");
            CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！", 0);
			return;
		}
		
		JSONReader reader = new JSONReader ();
		Hashtable hashtableData = (Hashtable)ht ["data"];
		PvpLoginData data=reader.GetObjectFromHashtableWithType (hashtableData, typeof(PvpLoginData))as PvpLoginData;

        if (onEventLogin != null)
        {
            onEventLogin(data);
        }
    }

   
    /// <summary>
    /// 匹配游戏
    /// </summary>
    /// <param name="sceneId">场景模式类型</param>
    /// <param name="cb"></param>
    public void MatchGame(int sceneId, CB_RESULT_MATCH cb)
    {
        State = PVP_STATE.STATE_MATCH;

        // Sent: player id, zone, active character, skin, the fixed companion id 0, the local level
        // and, only when a positive score is stored for this zone, that score as bestscore.
        Hashtable ht = new Hashtable();
        //uid	玩家uid
        ht.Add("uid", UUID);
        //	房间号	int
        ht.Add("zone", sceneId);
        //	角色id	int
        ht.Add("roleid", RoleID);
        //皮肤ID int
        ht.Add("themeid", CharacterThemeData.Instance.currentThemeId);
        //	伙伴id	如果默认角色 不需要这项	int
        ht.Add("petid", PetID);

        //如果之前有记录分数，要上传
        int score = ISingleton<PVPLocalData>.Instance.getLastScore(sceneId);
        if (score > 0)
        {
            ht.Add("bestscore", score);
        }
        //	等级	对局等级	int
        ht.Add("level", Level);

        onEventMatch = cb;
        // Server time at request is kept so the reply handler can pad the total wait to a random
        // few seconds.
        matchTimeStamp = ISingleton<ServerTime>.Instance.currentTimeStamp;
        // Drops a delayed success still pending from an earlier match, so an older reply cannot
        // start this one.
        CancelInvoke("ExcuteMatchSuccess");
        net.PostMessage(MSG_MATCH, NetMessage_MatchGame, ht);
    }

    //网络回调
    void NetMessage_MatchGame(Hashtable ht)
    {
        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网，再进行PK赛！", 0);
            // On failure the dialog's OK button leads back to room selection through
            // CommonDialogCallBack.
            CommonDialogMgr.Instance.okUI.mOnClickDelegate = CommonDialogCallBack;
            return;
        }

        if (int.Parse(ht["error_code"].ToString()) != 0)
		{
            UnityEngine.Debug.LogError("erorr at NetMessage_MatchGame With Error_Code is "+ht["error_code"]);
            CommonDialogMgr.Instance.OkUI("网络异常，请重试！", 0);
            CommonDialogMgr.Instance.okUI.mOnClickDelegate = CommonDialogCallBack;
			return;
		}
		
		JSONReader reader = new JSONReader ();
		Hashtable hashtableData = (Hashtable)ht ["data"];
		PvpMatchData data=reader.GetObjectFromHashtableWithType (hashtableData, typeof(PvpMatchData))as PvpMatchData;
		mPvpMatchData = data;


        // Random.Range with ints excludes the upper bound, so the wanted wait is 5, 6 or 7
        // seconds, minus the seconds already spent: with 6 and 2 elapsed, success runs after 4
        // seconds, and once the elapsed time exceeds the wait it runs at once.
        int time = Random.Range(5, 8);
        int delay = (int)(time - (ISingleton<ServerTime>.Instance.currentTimeStamp - matchTimeStamp));
        if (delay < 0)
        {
            ExcuteMatchSuccess();
        }
        else
        {
            Invoke("ExcuteMatchSuccess", delay);
        }
	}

    void upLoadPKTimes(int zone)
    {
        // Zone plays are reported only while the cached integral info, if any, shows pk_num below
        // total_count; with no cached info the zone is always reported.
        if (chachePKGainIntegralData != null)
        {
            if (chachePKGainIntegralData.pk_num >= chachePKGainIntegralData.total_count)
            {
                return;
            }
        }
        UpLoadPlayZone(zone);
    }


    void ExcuteMatchSuccess()
    {
        // The zone from the match reply selects the scene config; an unknown zone ends here
        // without charging or calling the match callback.
        int zoneID = (int)mPvpMatchData.zone;
        PVPSceneConfigData configData = null;
        PlayerStats player = GameProfile.SharedInstance.Player;
        bool bCanTry = false;
        PKType pkType = PKType.PKType_None;

        if (LoadConfigMgr.Instance.mPVPSceneConfigData.TryGetValue(zoneID, out configData))
        {
            
            // Type 1 charges coins and type 2 diamonds; a short balance shows a dialog leading
            // back to room selection, and the match callback is not called. Any other type charges
            // nothing but still reaches the callback.
            if (configData.type == 1)
            {
                if (configData.consume_count > player.coinCount)
                {
                    CommonDialogMgr.Instance.OkUI("金币不够！", 0);
                    CommonDialogMgr.Instance.okUI.mOnClickDelegate = CommonDialogCallBack;
                    return;
                }
                else
                {
                    GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Coin, -configData.consume_count, ((int)PV_ConsumeType.PVConsumeType_Pk).ToString() + string.Empty, string.Empty);
                    WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
                    bCanTry = true;
                    // consume_count 600 and 2000 map to a PKType; any other amount leaves
                    // PKType_None.
                    switch(configData.consume_count)
                    {
                        case 600:
                            pkType = PKType.PKType_Coin_600;
                            break;
                        case 2000:
                            pkType = PKType.PKType_Coin_2000;
                            break;
                    }

                    upLoadPKTimes(zoneID);
                }
 
            }
            else if (configData.type == 2)
            {
        
                if (configData.consume_count > player.specialCurrencyCount)
                {
                    CommonDialogMgr.Instance.OkUI("钻石不够！", 0);
                    CommonDialogMgr.Instance.okUI.mOnClickDelegate = CommonDialogCallBack;
                    return;
                }
                else
                {
                    GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Diamond, -configData.consume_count, ((int)PV_ConsumeType.PVConsumeType_PkSpecial).ToString() + string.Empty, string.Empty);
                    WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
                    upLoadPKTimes(zoneID);
                    bCanTry = true;
                    switch(configData.consume_count)
                    {
                        case 600:
                            pkType = PKType.PKType_Diamond_10;
                            break;
                        case 2000:
                            pkType = PKType.PKType_Diamond_30;
                            break;
                    }
                }
            }
            if (onEventMatch != null)
            {
                // The match id is saved before the callback, so an interrupted match can be
                // reported as given up by RequestListOnStart on the next launch; it is saved only
                // when a callback is set.
                PlayerPrefs.SetInt("pvp_pid", (int)mPvpMatchData.pid);
                PlayerPrefs.Save();
                onEventMatch(mPvpMatchData);
            }
        }
    }
    void CommonDialogCallBack(bool isOk)
    {
        // Ignores which button was pressed and always returns to room selection.
        PkPage.Instance.ToSelectRoomPage();
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void StartGame()
    {
        // Marks the player as in a match and starts an endless run; STATE_RUN is set last, which
        // resets the play UI through the State setter.
        AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_InGame, 0.3f, 1f);
        GamePlayer.SharedInstance.mIsPVP = true;
        GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Endless;
        GameController.SharedInstance.OneOnePressStartGame(GameController.SharedInstance.mPlayGameMode);
        State = PVP_STATE.STATE_RUN;
    }

    /// <summary>
    /// 提交游戏结果
    /// </summary>
    /// <param name="totalScore"></param>
    public void CommitResult(int totalScore, int totalCoinCount)
    {

        State = PVP_STATE.STATE_FINISH;
        // The local record copies the opponent fields from the current match and takes this run's
        // score.
        PvpResultData data = new PvpResultData();
        data.enemy_icon = mPvpMatchData.enemy_icon;
        data.enemy_level = mPvpMatchData.enemy_level;
        data.enemy_name = mPvpMatchData.enemy_name;
        data.enemy_petid = mPvpMatchData.enemy_petid;
        data.enemy_roleid = mPvpMatchData.enemy_roleid;
        data.enemy_score = mPvpMatchData.enemy_score;
        data.pid = mPvpMatchData.pid;
        data.zone = mPvpMatchData.zone;
        data.score = totalScore;
        int status = 0;
        // The AI's score is read before ResetData clears it; it is the opponent's progress so far,
        // compared below with the final opponent score.
        int curEnemyScore = ISingleton<PVPEnemyAI>.Instance.CurrentEnemyScore;//获取当前等级下敌人的分数
        ISingleton<PVPEnemyAI>.Instance.ResetData();
        // -1 means the player gave up; otherwise the run is compared with the opponent's final
        // score to decide win, draw or loss.
        if (totalScore == -1)//放弃游戏
        {
            status = (int)PvpStatus.PVPSTATUS_GIVEUP;
        }
        else if (totalScore > mPvpMatchData.enemy_score)
        {
            status = (int)PvpStatus.PVPSTATUS_WIN;
        }
        else if (totalScore == mPvpMatchData.enemy_score)
        {
            status = (int)PvpStatus.PVPSTATUS_DRAW;
        }
        else
        {
            status = (int)PvpStatus.PVPSTATUS_LOST;
        }

        bool bShouldWin = false;//增加有一次可以赢的机会
        LevelOpenActionData levelOpenData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_PkIntergralLottery);
        // On the first opening of the integral lottery feature, any run not given up counts as a
        // win, and the recorded opponent score is set to the player's score minus 0–99, floored at
        // 0: a run of 500 with 40 drawn records 460.
        if (levelOpenData.isFristOpen && status != (int)PvpStatus.PVPSTATUS_GIVEUP)
        {
            status = (int)PvpStatus.PVPSTATUS_WIN;
            bShouldWin = true;
            int value = Random.Range(0, 100);//分数减去0到100分的等数
            data.enemy_score = Mathf.Clamp((totalScore - value), 0, totalScore-value);
        }

        // If the AI had not reached its final score, the local record shows pending and ServerTime
        // is told to check it later, at one second per 100 points missing: 5300 final and 2100
        // reached gives 32 seconds. A forced win or a give-up is never pending.
        if (curEnemyScore < mPvpMatchData.enemy_score && status != (int)PvpStatus.PVPSTATUS_GIVEUP && (!bShouldWin))
        {
            data.status = (int)PvpStatus.PVPSTATUS_WAIT;
            //需至检测待定的pvp结果消息
             ISingleton<ServerTime>.Instance.needToCheckPvpResult = true;
            int curTime = Mathf.FloorToInt((mPvpMatchData.enemy_score - curEnemyScore) / 100);
            //每100分，延迟1秒给结果
            data.endTimeStamp = (uint)(ISingleton<ServerTime>.Instance.currentTimeStamp + curTime);
        }
        else
        {
            data.status = status;
            data.bShowed = true;
        }
        data.ExcuteAddResult();
        //本地记录下(50之前)
        ISingleton<PVPLocalData>.Instance.AddMatchRecord(data);

        // Goes back to the search page with the result when that page exists, otherwise to
        // character selection.
        if (PkPage.Instance.searchPageCS != null)
        {
            AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_UI, 0.3f, 1f);
            GamePlayer.SharedInstance.mCurrentGameType = GameType.GameType_Nomal;
            PkPage.Instance.searchPageCS.OnEventCommit(data);
        }
        else
        {
            WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        }



        // The retry counter is reset and the values to send are kept in fields, because retries
        // rebuild the request from them; the server gets the computed status even when the local
        // record shows pending.
        tryAgainCount = 0;
        commitPid = data.pid;
        commitScore = data.score;
        commitStatus = status;
        SendMessageToCommitResult();

    }
    private void SendMessageToCommitResult()
    {
        // The score verification detail is read again on each send, including retries.
        string detail = ScoreVerify.Instance.GetDetailString();
        Hashtable ht = new Hashtable();
        //uid	玩家uid
        ht.Add("uid", UUID);
        //pid	房间ID
        ht.Add("pid", commitPid);
        //score	玩家得分
        ht.Add("score", commitScore);
        //status	2-平 1-负 0-赢 3-待定 4-放弃
        ht.Add("status", commitStatus);
        ht.Add("details", detail);

        WaitForMessage();
        net.PostMessage(MSG_COMMIT, NetMessage_CommitResult, ht);
    }
    /// <summary>
    /// Retries left for the commit; CommitResult resets it to 0, so one result is posted at most
    /// four times.
    /// </summary>
    int tryAgainCount = 0;
    uint commitPid;
    int commitScore;
    int commitStatus;
    void NetMessage_CommitResult(Hashtable ht)
    {
        MessageDone();
        if (ht == null)
        {
            // A missing reply, or an error other than 20015, resends while tryAgainCount is under
            // 3; after that the result is dropped without a message and pvp_pid stays set.
            if (tryAgainCount < 3)
            {
                tryAgainCount++;
                SendMessageToCommitResult();
            }

            return;
        }


        if (int.Parse(ht["error_code"].ToString()) != 0)
        {
            UnityEngine.Debug.LogError("erorr at NetMessage_CommitResult with error_code is " + ht["error_code"].ToString());
            // 20015 tells the player the data were rejected and the score does not count; this
            // code is not retried.
            if (int.Parse(ht["error_code"].ToString()) == 20015)
            {
                CommonDialogMgr.Instance.OkUI("您的数据异常，本局得分无效！", 0);
            }
            else if (tryAgainCount < 3)
            {
                tryAgainCount++;
                SendMessageToCommitResult();
            }
            return;
        }
        // Only a successful commit clears the saved match id, then the zone and the PKScoreIndex
        // band of the committed score go to tracking.
        PlayerPrefs.SetInt("pvp_pid", 0);
        PlayerPrefs.Save();

        HashtableHelp options = new HashtableHelp();
        options.Add("method", "PKScoreInfo");
        options.Add("appkey", GameProfile.appkey);
        options.Add("PKBattlefieldID", (int)mPvpMatchData.zone);
        options.Add("PKScorePhase", PKScoreIndex(commitScore));
        DsTrack.mutableFlowNew(options);
    }
    public void RequestListOnStart(CB_RESULT_PVPLIST cb)
    {
        // A saved id above 0 is a match whose result never reached the server; it is reported with
        // score -1, the same give-up marker CommitResult uses. With no saved id nothing is sent.
        int lastId = PlayerPrefs.GetInt("pvp_pid");
        if (lastId > 0)
        {
            Hashtable ht = new Hashtable();
            //uid	玩家uid
            ht.Add("uid", UUID);
            //pid	赛局编号
            ht.Add("pid", lastId);
            //score	状态
            ht.Add("score", -1);

            onEventPVPList = cb;
            WaitForMessage();
            net.PostMessage(MSG_COMMIT, NetMessage_GiveUpResult, ht);
        }
    }
    void NetMessage_GiveUpResult(Hashtable ht)
    {
        MessageDone();
        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网，再进行PK赛！", 0);
            return;
        }

        // On 20015 a dialog says the data were rejected; on any error the saved id is kept, so the
        // next RequestListOnStart reports the match again.
        if (int.Parse(ht["error_code"].ToString()) != 0)
        {
            if (int.Parse(ht["error_code"].ToString()) == 20015)
            {
                CommonDialogMgr.Instance.OkUI("您的数据异常，本局得分无效！", 0);
            }
            UnityEngine.Debug.LogError("erorr at NetMessage_GiveUpResult!");
            return;
        }

        // Clearing the id keeps the same match from being reported twice.
        PlayerPrefs.SetInt("pvp_pid", 0);
        PlayerPrefs.Save();
    }

    public void RemovePvpListAtID(int pid)
    {
        // Removes only the first entry with a matching pid; breaking right after Remove keeps the
        // foreach from going on over the changed list.
        foreach (PvpResultData data in mPvpResultList)
        {
            if (data.pid == pid)
            {
                mPvpResultList.Remove(data);
                break;
            }

        }
    }
	#endregion


	void MeragePvpList(List<PvpResultData> origin,List<PvpResultData> data)
	{
		// For each new entry, the first old entry with the same pid is dropped, then all new
		// entries go to the front in their given order: origin [A1,B1] merged with [B2,C2] becomes
		// [B2,C2,A1].
		foreach(PvpResultData v in data)
		{
			foreach(PvpResultData o in origin)
			{
				if(v.pid == o.pid )
				{
					origin.Remove(o);
					break;
				}
			}
		}
		origin.InsertRange (0, data);
	}

    void WaitForMessage()
    {
        // Requests that show this dialog rely on their handler calling MessageDone to hide it.
        CommonDialogMgr.Instance.WaitUI(true);
    }

    void MessageDone()
    {
        CommonDialogMgr.Instance.WaitUI(false);
    }

    //上传积分
    public void SunmitIntegral( )
    {
		// Sends the locally stored integral total as credits; the handler only logs errors and
		// calls no callback.
		Hashtable ht = new Hashtable ();
		ht.Add ("uid", UUID);
		int credits = ISingleton<PVPLocalData>.Instance.AccountData.integral;
		ht.Add ("credits", credits);

        WaitForMessage();
        net.PostMessage(MSG_INTEGRAL, NetMessage_SunmitIntegral, ht);
	}

    void NetMessage_SunmitIntegral(Hashtable ht)
    {
        MessageDone();
        if (ht == null)
        {
            return;
        }

        if (int.Parse(ht["error_code"].ToString()) != 0)
        {
            UnityEngine.Debug.LogError("erorr at NetMessage_SunmitIntegral with error_code : " + ht["error_code"].ToString());
            return;
        }
    }

    /// <summary>
    /// 上传玩家所玩关卡，跳转到pk界面或者处于pk界面应调用此次 
    /// </summary>
    /// <param name="zone"></param>
    public void UpLoadPlayZone(int zone)
    {
        // Only the zone is sent, with no player id and no wait dialog; the reply is only checked
        // so an error can be logged.
        Hashtable ht = new Hashtable();

        ht.Add("zone", zone);

        net.PostMessage(MSG_UPLOAD_ZONE, NetMessage_upload_zone, ht);
    }

    void NetMessage_upload_zone(Hashtable ht)
    {
        if (ht == null)
        {
            return;
        }

        if (int.Parse(ht["error_code"].ToString()) != 0)
        {
            UnityEngine.Debug.LogError("Up load pvp zone error error_code : " + int.Parse(ht["error_code"].ToString()));
            return;
        }
    }


    /// <summary>
    /// Latest integral info from the server; upLoadPKTimes reads it to stop reporting zone plays
    /// once pk_num reaches total_count.
    /// </summary>
    PKGainIntegralData chachePKGainIntegralData;
    /// <summary>
    /// 请求当前积分获取信息，不设置回调方法的话，回调会返回cb null 
    /// </summary>
    /// <param name="cb"></param>
    public void ReqCurGainIntegral(CB_REFRESH_INTEGRAL cb,bool bIsGetAward = false)
    {
        // Per the comments, isgive=1 asks for the largest given-up integral up to now instead of
        // up to the previous request; it is sent only when bIsGetAward is true.
        Hashtable ht = new Hashtable();
        //0,获取从模块刚开始时到上次请求信息之前放弃的最大积分
        //1,获取到当前的最大放弃的积分
        if (bIsGetAward)
        {
            ht.Add("isgive",1);
        }
    
        onEventGainIntegral = cb;
        net.PostMessage(MSG_GET_INTEGRAL_INFO, NetMessage_Req_Gain_Integral, ht);
    }
  
    void NetMessage_Req_Gain_Integral(Hashtable ht)
    {
        // With no reply the callback gets null and false and the room page's getting flag is
        // cleared; an error code returns with neither, leaving the flag set.
        if (ht == null)
        {
            if (onEventGainIntegral != null)
            {
                onEventGainIntegral(null, false);
            }
            SelectRoomPageCS.bIsGetting = false;

            return;
        }

        if (int.Parse(ht["error_code"].ToString()) != 0)
        {
            UnityEngine.Debug.LogError("NetMessage_Req_Gain_Integral error error_code : " + int.Parse(ht["error_code"].ToString()));
            return;
        }
        Hashtable hashtableData = (Hashtable)ht["data"];

        JSONReader reader = new JSONReader();
        // Reads the pk entry inside data, not data itself.
        PKGainIntegralData value = reader.GetObjectFromHashtableWithType((Hashtable)hashtableData["pk"], typeof(PKGainIntegralData)) as PKGainIntegralData;

        if (onEventGainIntegral != null)
        {
            // The cache is updated only when a callback is set. Points are granted once pk_num
            // reaches total_count, bHasGive is true and the room page flagged a claim; clearing
            // the flag stops a later reply from granting them again.
            chachePKGainIntegralData = value;
            onEventGainIntegral(value,true);
            if (chachePKGainIntegralData.pk_num >= chachePKGainIntegralData.total_count && chachePKGainIntegralData.bHasGive && SelectRoomPageCS.bIsGetting)
            {
                ISingleton<PVPLocalData>.Instance.addIntegral(value.points);
                SelectRoomPageCS.bIsGetting = false;
            }
        }
    }

    /// <summary>
    /// 请求积分排行列表
    /// </summary>
    /// <param name="start"></param>
    /// <param name="size"></param>
    /// <param name="cb"></param>
    public void RankList(int start, int size, CB_RANK cb)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", UUID);
        ht.Add("start", start);
        ht.Add("size", size);

        // Both rank requests share onEventRank and NetMessage_RankList, so when they overlap only
        // the later callback receives data.
        onEventRank = cb;
        WaitForMessage();
        net.PostMessage(MSG_RANK, NetMessage_RankList, ht);
    }

    /// <summary>
    /// 请求全球积分排行
    /// </summary>
    /// <param name="start"></param>
    /// <param name="size"></param>
    /// <param name="cb"></param>
    public void WorldRankList(int start, int size, CB_RANK cb)
    {
        Hashtable ht = new Hashtable();
        ht.Add("uid", UUID);
        ht.Add("start", start);
        ht.Add("size", size);

        onEventRank = cb;
        WaitForMessage();
        net.PostMessage(MSG_WORLDRANK, NetMessage_RankList, ht);
    }

    void NetMessage_RankList(Hashtable ht)
    {
        MessageDone();
        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网，再进行PK赛！", 0);
            return;
        }

        if (int.Parse(ht["error_code"].ToString()) != 0)
        {
            UnityEngine.Debug.LogError("erorr at NetMessage_CreateAcouunt!");
            CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！", 0);
            return;
        }

        JSONReader reader = new JSONReader();
        ArrayList arrayData = (ArrayList)ht["data"];
        // Entries that do not convert to PvpRankData are skipped, so the list can be shorter than
        // the requested size.
        ArrayList array = reader.GetArrayFromRawArrayWithType(arrayData, typeof(PvpRankData));
        List<PvpRankData> list = new List<PvpRankData>();

        foreach (var v in array)
        {
            PvpRankData data = v as PvpRankData;
            if (data != null)
            {
                list.Add(data);
            }
        }

        if (onEventRank != null)
        {
            onEventRank(list);
        }
    }
}



/// <summary>
/// Sends each request to the base URL plus the message path through DatacontrollerMgr's shared
/// instance; when that instance is null nothing is sent and the response delegate is never called.
/// </summary>
public class RealNetwork : IMyNetwork
{
    private string mBaseUrl;
    public RealNetwork(string baseUrl)
    {
        mBaseUrl = baseUrl;
    }
  
    public void PostMessage(string url, DelegatePesponse reqDelegate, Hashtable ht)
    {
        if (DatacontrollerMgr.shareInstance() != null)
            DatacontrollerMgr.shareInstance().PostMessage(mBaseUrl + url, reqDelegate, ht, true);

    }	
}
