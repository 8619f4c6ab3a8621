/*
 * Runs a level from its start to the result screen, and works out which levels are open. Awake
 * keeps one persistent instance. StartLevel clears the shared end-of-level flags. The win path
 * then moves GameLeveState through calculate, win coordinate, QTE and win end, while FailLeveEnd
 * goes straight to the lose state. Both paths wait DELAY_TIME, show any caught boxes, then open
 * the win or lose UI. CalcLevelResult turns the run's counters into stars and rewards. Open flags
 * are written onto the shared FubenConfigData entries, so UpdateLevelState must run before
 * IsLevelOpen or GetOpenMaxLevel give current answers.
 */
using EMTools.UI.Reward;


using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GameLevelMgr : MonoBehaviour
{
    const string LEVEL_MAP_PATH = "Prefabs/GameLevel/LevelMap";

    /// <summary>
    /// Seconds ShowResultUI waits before the box and result UI appear, counted with WaitForSeconds
    /// and so with scaled time.
    /// </summary>
    const float DELAY_TIME = 3.5f;

    public GameObject worldMapCamera;

    static GameLevelMgr mSharedInstance;

    /// <summary>
    /// Starts at 300001, the same id that GetOpenMaxLevel treats as the first level.
    /// </summary>
    private int mLevelToPlay = 300001;

    /// <summary>
    /// Copied from the level's stats in OnCalculateLevelEnd, before CalcLevelResult can clear that
    /// flag, so the result UI still sees the value from before this run.
    /// </summary>
    private bool mIsFistPass = false;

    /// <summary>
    /// Set by the QTE callback; OnTriggerQTE reads it to choose the wind-up ending or the
    /// camera-only branch.
    /// </summary>
    private bool mIsWinTriggerQTE = false;

    private GameObject LevelModeEndBox;

    private LevelMap LevelMap;

    /// <summary>
    /// bIsFirstPass2 and isWin2 hold the arguments of ShowResultUI, because CloseCallBack is called
    /// with no arguments by the box window.
    /// </summary>
    private bool bIsFirstPass2 = false;

    private bool isWin2 = false;

    public void OpenSpaceLevel()
    {
        // The map is loaded on first open only; if loading fails LevelMap stays null, nothing
        // opens, and the next call tries again.
        if (LevelMap == null)
        {
            LoadMap();
        }

        if (LevelMap != null)
        {
            LevelMap.OpenLevelMap();
        }
    }

    void LoadMap()
    {
        UnityEngine.Object obj = Resources.Load(LEVEL_MAP_PATH);
        if (obj != null)
        {
            // The map is parented under this manager at 1.25 times scale with a zero local
            // position and rotation, so it follows the manager's transform.
            GameObject bgObj = UnityEngine.Object.Instantiate(obj) as GameObject;
            if (bgObj != null)
            {
                bgObj.transform.parent = this.transform;
                bgObj.transform.localScale = Vector3.one * 1.25f;
                bgObj.transform.localPosition = Vector3.zero;
                bgObj.transform.localRotation = Quaternion.identity;

                // Only the root object gets the manager's layer; child objects keep the layers set
                // in the prefab.
                bgObj.layer = (gameObject.layer);
                LevelMap = bgObj.GetComponent<LevelMap>();
            }
        }
        else
        {
            Debug.LogError("Can't load level map check the path !");
        }
    }

    public void CloseSpaceLevel()
    {
        if (LevelMap != null)
        {
            LevelMap.CloseLevelMap();
        }
    }

    #region  获得关卡信息
    public static GameLevelMgr SharedInstance
    {
        get
        {
            if (null == mSharedInstance)
            {
                // Only reached when Awake has not yet registered an instance.
                mSharedInstance = new GameLevelMgr();
            }
            return mSharedInstance;
        }
    }

    // 要玩的关卡
    public int LevelToPlay
    {
        get { return mLevelToPlay; }
        set { mLevelToPlay = value; }
    }

    public bool bIsWin { get; set; }

    // 游戏真正结束了
    public bool IsFinshEnd { get; set; }

    public bool IsLevelEnd { get; set; }

    public int LevelStar { get; set; }

    // 游戏的状态
    public eGameLeveState GameLeveState { get; set; }

    void Awake()
    {
        // The first instance survives scene loads and becomes the shared one; any later copy
        // destroys its own GameObject, so there is only one manager.
        if (mSharedInstance == null)
        {
            DontDestroyOnLoad(gameObject);
            mSharedInstance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 更新所有关卡状态
    /// </summary>
    public void UpdateLevelState()
    {
        // 当前打到那个关卡了
        int nCurLevelId = GameProfile.SharedInstance.CurrentLevelID;

        // 遍历打过的关卡
        foreach (KeyValuePair<int, FubenConfigData> pair in LoadConfigMgr.Instance.mDicFbConfigData)
        {
            // A condition id of 0 means the level needs nothing and is always open. Otherwise the
            // level opens once the player's current level id has reached the condition; with
            // current 300005, a condition of 300004 opens and 300006 stays closed.
            if (pair.Value.nFbOpenConditionID == 0)
            {
                pair.Value.bIsOpen = true;
            }
            else
            {
                // 打过这个关卡了
                if (pair.Value.nFbOpenConditionID <= nCurLevelId)
                {
                    pair.Value.bIsOpen = true;
                }
                else
                {
                    pair.Value.bIsOpen = false;
                }

                // The unlock-all switch only touches entries with a nonzero condition; the others
                // are already open.
                if (GlobalConfig.isUnlockAllLevel)
                {
                    pair.Value.bIsOpen = true;
                }
            }
        }
    }

    /// <summary>
    /// 获取玩家可以开始的最大的关卡
    /// </summary>
    public int GetOpenMaxLevel()
    {
        int nOpenMaxLevelID = 300001;
        foreach (KeyValuePair<int, FubenConfigData> pair in LoadConfigMgr.Instance.mDicFbConfigData)
        {
            // Walks entries in the dictionary's enumeration order and returns the key just below
            // the first closed one, skipping 300001. If 300001 to 300003 are open and 300004 is
            // closed, the result is 300003; if none are closed, it is 300001. This relies on level
            // ids being consecutive in that order.
            if (pair.Value.bIsOpen == false && pair.Key != 300001)
            {
                nOpenMaxLevelID = (pair.Key - 1);
                return nOpenMaxLevelID;
            }
        }

        return nOpenMaxLevelID;
    }

    /// <summary>
    /// 是否打开这个关卡
    /// </summary>
    /// <param name="nLevelId"></param>
    public bool IsLevelOpen(int nLevelId)
    {
        FubenConfigData fubenConfiData = null;
        // A missing id or a null entry both count as closed.
        if (LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out fubenConfiData))
        {
            if (fubenConfiData != null)
            {
                return fubenConfiData.bIsOpen;
            }
        }
        return false;
    }

    public bool IsLastLevel(int nLevelId)
    {
        Dictionary<int, FubenConfigData> dic = LoadConfigMgr.Instance.mDicFbConfigData;
        int nAllLevelNum = dic.Count;

        int index = 0;
        foreach (int key in dic.Keys)
        {
            // True only when nLevelId is the final key in the dictionary's enumeration order, not
            // the highest id.
            if (key == nLevelId && index == (nAllLevelNum - 1))
            {
                return true;
            }
            index++;
        }

        return false;
    }

    /// <summary>
    /// 开始关卡
    /// </summary>
    public void StartLevel()
    {
        HashtableHelp hash = new HashtableHelp();
        hash.Add("method", "StartLevel");
        hash.Add("appkey", GameProfile.appkey);
        // The analytics entry records the level as not yet passed, since the run is only starting.
        hash.Add("LevelId", SharedInstance.LevelToPlay);
        hash.Add("LevelPassStat", false);
        hash.Add("FloatTest",0.001);
        DsTrack.mutableFlowNew(hash);

        // 重置游戏状态
        ResetState();

        int curLevelId = GameProfile.SharedInstance.CurrentLevelID;
        GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Fuben;
    }

    /// <summary>
    /// 失败坐标结束
    /// </summary>
    public void FailLeveEnd(bool isWin)
    {
        bIsWin = isWin;

        // Losing skips the calculate, QTE and win-end states; IsCancelCoordinateInput treats this
        // state as blocking input too.
        GameLeveState = eGameLeveState.eGameLeveState_LoseCoordinateEnd;

        GamePlayer gamePlayer = GamePlayer.SharedInstance;
        gamePlayer.IsFubenPlayerRotation = true;
        gamePlayer.doPlayAnimation(GamePlayer.AnimType.kMyRunLoseEnd, false, false, 0.1f);

        // Passes mIsFistPass as it was last set; this method does not refresh it.
        StartCoroutine(ShowResultUI(bIsWin, mIsFistPass));

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Failure, false);

        TweenCamera(false);
    }

    /// <summary>
    /// 计算关卡结束
    /// </summary>
    public void OnCalculateLevelEnd()
    {
        IsFinshEnd = true;

        // Requires a stats entry for LevelToPlay, since GetLevelStatsByLevelId returns null when
        // none exists.
        mIsFistPass = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(LevelToPlay).bIsFirstPass;

        // 设置赢了
        bIsWin = true;

        // 完成关卡
        GameLeveState = eGameLeveState.eGameLeveState_Win;
        // Sets the player to a fixed speed of 20 for the end run, and clears any bonus effect.
        GamePlayer.SharedInstance.SetPlayerVelocity(20);
        GamePlayer.SharedInstance.ResetBonusTypeEffect(BonusItemType.None);

        SkillBtnMgr.Instance.CloseIngameBtnMainUI();
        IngameUIMgr.Instance.CloseDropInGameUI();
    }

    /// <summary>
    /// 游戏胜利坐标结束
    /// </summary>
    public void OnWinCoordinate()
    {
        GameLeveState = eGameLeveState.eGameLeveState_WinCoordinate;
        // Zeroes the player's local rotation so the win pose faces straight ahead.
        GamePlayer.SharedInstance.CachedTransform.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// 游戏胜利时是否有火星文
    /// </summary>
    public void OnIsTriggerWinQte()
    {
        GameLeveState = eGameLeveState.eGameLeveState_WinQTE;
        IsTriggerWindQTE();
    }

    /// <summary>
    /// 触发QTE
    /// </summary>
    public void OnTriggerQTE()
    {
        if (mIsWinTriggerQTE)
        {
            GameLeveState = eGameLeveState.eGameLeveState_WinEnd;
            // When the QTE succeeded, the wind-up animation plays. The box is taken at 30 percent
            // of its length and the win end comes at its full length.
            GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRunWindUp, false, false, 0.1f);

            Animation anim = GamePlayer.SharedInstance.AnimateObject;
            string strAnmiName = GamePlayer.SharedInstance.AnimTypeMap[GamePlayer.AnimType.kMyRunWindUp];
            float defaultTime = anim[strAnmiName].length;
            float defaultSpeed = anim[strAnmiName].speed;
            // Works out to clip length divided by playback speed, the real play time. A 2 s clip
            // at speed 1 gives 2, so the box is taken at 0.6 s and the win end comes at 2 s.
            float legnth = (defaultTime / defaultTime) * (defaultTime / defaultSpeed);

            StartCoroutine(WaitWinGameEatBox(legnth * 3 / 10));
            StartCoroutine(WaitWinGameLeveEnd(legnth));
        }
        else
        {
            // On a failed QTE, only the state and camera change here; the win end is not started
            // on this branch.
            GameLeveState = eGameLeveState.eGameLeveState_WinTriggerQTE;

            // 水波纹
            TweenCamera(true);
        }
    }

    /// <summary>
    /// 游戏胜利时是否有火星文
    /// </summary>
    void IsTriggerWindQTE()
    {
        // Slows the game to 2 percent speed while the QTE prompts are on screen.
        // WaitIsQTEWinDelegelt restores normal speed.
        Time.timeScale = 0.02f;
        int nCount = 2;
        Dictionary<int, FubenConfigData> fubenCfgData = LoadConfigMgr.Instance.mDicFbConfigData;
        FubenConfigData data = null;

        // The prompt count comes from the level's qteCount, or stays at 2 when the level is
        // missing from config.
        if (fubenCfgData.TryGetValue(LevelToPlay, out data))
        {
            nCount = data.qteCount;
        }
        else
        {
            Debug.LogError("Not find LevelToPlay id = " + LevelToPlay);
        }

        FingerTipMgr.Instance.RandomTimeOpenFingerTipUI(
            nCount,
            Vector3.zero,
            5.0f,
            WaitIsQTEWinDelegelt);

        GameCamera.SharedInstance.IsStopMove = true;
    }

    /// <summary>
    /// 等待QTE赢得游戏动画显示
    /// </summary>
    /// <param name="isAllow"></param>
    void WaitIsQTEWinDelegelt(bool isAllow)
    {
        // Records whether the QTE was passed, for OnTriggerQTE to read, and returns time to normal
        // speed.
        mIsWinTriggerQTE = isAllow;
        Time.timeScale = 1.0f;
    }

    IEnumerator WaitWinGameLeveEnd(float time)
    {
        yield return new WaitForSeconds(time);
        // Moves the player to the win position before the win-end state and UI start.
        GamePlayer.SharedInstance.UpdateGameLeveWinPos();
        OnTriggerWindEnd();
    }

    public void SetLevelModeEndBox(GameObject go)
    {
        LevelModeEndBox = null;
        LevelModeEndBox = go;
    }

    private IEnumerator WaitWinGameEatBox(float time)
    {
        yield return new WaitForSeconds(time);

        // The box is only taken if SetLevelModeEndBox gave one. Raising CatchCount here makes it
        // count toward GetBox tasks and toward the boxes shown by BoxUI.
        if (LevelModeEndBox != null)
        {
            MovingBoxMgr.ShareInstance.CatchCount++;
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.TearDownNameOrCatchBox, false);
            GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetBox_LevelEnd, 0.3f, true);
            LevelModeEndBox.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 游戏胜利坐标结束
    /// </summary>
    public void OnTriggerWindEnd(bool isUpdateCamer = true)
    {
        // 完成关卡结束动画
        GameLeveState = eGameLeveState.eGameLeveState_WinEnd;

        GamePlayer gamePlayer = GamePlayer.SharedInstance;
        gamePlayer.IsFubenPlayerRotation = true;
        gamePlayer.doPlayAnimation(GamePlayer.AnimType.kMyRunWinEnd, false, false, 0.1f);

        // Marks the game as no longer running before the result UI is queued.
        GameController.SharedInstance.IsGameStarted = false;
        // 水波纹
        if (isUpdateCamer)
        {
            // Callers that already moved the camera can pass false to skip a second camera
            // transition.
            TweenCamera(true);
        }

        StartCoroutine(ShowResultUI(true, mIsFistPass));

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Win, false);
    }

    /// <summary>
    /// 关卡结束时是否取消坐标移动
    /// </summary>
    public bool IsCancelCoordinateInput()
    {
        // Besides the lose state, every state whose enum value lies from WinCoordinate to WinEnd
        // blocks input, so this depends on the enum's declared order.
        if (GameLeveState == eGameLeveState.eGameLeveState_LoseCoordinateEnd ||
            (GameLeveState >= eGameLeveState.eGameLeveState_WinCoordinate && GameLeveState <= eGameLeveState.eGameLeveState_WinEnd))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetState()
    {
        GamePlayer.SharedInstance.IsFubenPlayerRotation = false;
        GameCamera.SharedInstance.IsCalcuMode = false;
        GameCamera.SharedInstance.IsStopMove = false;
        // Leaves the controller paused, the player flagged dead and the state at NoCalculate until
        // play is started again.
        GameController.SharedInstance.IsPaused = true;
        GamePlayer.SharedInstance.IsDead = true;
        IsFinshEnd = false;
        IsLevelEnd = false;
        bIsWin = false;
        GameLeveState = eGameLeveState.eGameLeveState_NoCalculate;
        mIsWinTriggerQTE = false;
    }

    /// <summary>
    /// 摄像机动画转换
    /// </summary>
    /// <param name="bIsWin"></param>
    private void TweenCamera(bool bIsWin)
    {
        GameCamera cam = GameCamera.SharedInstance;
        cam.CamInitBeforeLevelEnd(bIsWin);
    }
    #endregion

    #region 关卡结束时计算结果界面
    /// <summary>
    /// 计算结果界面
    /// </summary>
    public bool CalcLevelResult(bool bFirstPass)
    {
        // Starts at 0, so a level with no task config ends with 0 stars and gets no rewards at
        // all.
        LevelStar = 0;

        if (LoadConfigMgr.Instance.mDicLevelTaskConfigData.ContainsKey(LevelToPlay))
        {
            // 胜利结果界面
            Dictionary<int, LevelTaskConfigData> levelTaskCondigData =
                LoadConfigMgr.Instance.mDicLevelTaskConfigData[LevelToPlay];

            int nConfigTaskNum = 0;
            int nFinshTaskNum = 0;

            if (levelTaskCondigData != null)
            {
                nConfigTaskNum = levelTaskCondigData.Count;
            }

            // Each task's completeCondition must be numeric text, because int.Parse and
            // float.Parse throw on anything else.
            foreach (var levelTask in levelTaskCondigData)
            {
                switch (levelTask.Value.taskType)
                {
                    case (int)LevelTaskType.LevelTaskType_CoinCount:
                        {
                            if (GamePlayer.SharedInstance.CoinCountTotal >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_Alphabet:
                        {
                            List<LetterData> letterDatas = GamePlayer.SharedInstance.mLetterDatas;
                            if (letterDatas != null)
                            {
                                // The alphabet task counts only when every letter is finished. An
                                // empty letter list also counts as finished; a null list never
                                // does.
                                bool isFinsh = true;
                                for (int j = 0; j < letterDatas.Count; j++)
                                {
                                    if (!letterDatas[j].isFinsh)
                                    {
                                        isFinsh = false;
                                        break;
                                    }
                                }

                                if (isFinsh)
                                {
                                    nFinshTaskNum++;
                                }
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_TearDownOwner:
                        {
                            if (GamePlayer.SharedInstance.mBearFatWomanNum >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_TearDownTong:
                        {
                            if (GamePlayer.SharedInstance.nFinshSliderTong >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_SpecialTrack:
                        {
                            if (GamePlayer.SharedInstance.mSpecialTrackDistance >= float.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_Score:
                        {
                            if (GamePlayer.SharedInstance.Score >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_OperatorTong:
                        {
                            int tempNum = GamePlayer.SharedInstance.nFinshJumpNum + GamePlayer.SharedInstance.nFinshSliderNum;
                            if (tempNum >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_LimitedTime:
                        {
                            // Time limit and crash tasks pass when the value is at or below the
                            // target; all other tasks need the value at or above it.
                            if (GameController.SharedInstance.LevelLimitedTime <= float.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_HitName:
                        {
                            if (GamePlayer.SharedInstance.TearDownCount >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_GetBox:
                        {
                            if (MovingBoxMgr.ShareInstance.CatchCount >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_Crash:
                        {
                            if (GamePlayer.SharedInstance.mCrashNum <= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_Quiz:
                        {
                            if (GamePlayer.SharedInstance.QuizRightAnswerCount >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_HitCombo:
                        {
                            if (GamePlayer.SharedInstance.MaxComboCount >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_HitOpponent:
                        {
                            if (GamePlayer.SharedInstance.TearYouDownCount >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    case (int)LevelTaskType.LevelTaskType_JumpFromBull:
                        {
                            if (GamePlayer.SharedInstance.JumpFromBullCount >= int.Parse(levelTask.Value.completeCondition))
                            {
                                nFinshTaskNum++;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // 计算星星个数
            if (nFinshTaskNum == 0)
            {
                LevelStar = 1;
            }
            else if (nFinshTaskNum > 0 && nFinshTaskNum < nConfigTaskNum)
            {
                LevelStar = 2;
            }
            else if (nFinshTaskNum == nConfigTaskNum)
            {
                LevelStar = 3;
            }


            // 存储数据
            if (LevelToPlay > GameProfile.SharedInstance.CurrentLevelID)
            {
                GameProfile.SharedInstance.CurrentLevelID = LevelToPlay;
            }

            GameProfile.SharedInstance.Player.UpdateTollgateTaskData();

            // 设置奖励
            FubenConfigData levelConfigData = null;
            if (LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(LevelToPlay, out levelConfigData))
            {
                if (levelConfigData != null)
                {
                    // 保存奖励
                    if (bFirstPass)
                    {
                        // A first pass grants the first-pass award whatever the stars. It also
                        // runs the level-open action and clears the level's first-pass flag, so
                        // later runs use the star rewards.
                        List<PrizeShowData> prizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nFristPassAwardID);

                        int nPrizeNum = prizeShowData.Count;

                        PrizeShowData data = null;

                        var reasonCode = (int)Reasons_Id.LevelPassedForStars + string.Empty;
                        for (int i = 0; i < nPrizeNum; i++)
                        {
                            data = prizeShowData[i];
                            GameProfile.SharedInstance.Player.CommonAddAwardItem(
                                data.eGoodsType,
                                data.nGoodsId,
                                data.nGoodsNum,
                                reasonCode);
                        }

                        PELRIMEXLevelOpenActionDataMgr.Instance.PassLevelTriggerOpenAction(LevelToPlay);

                        GameProfile.SharedInstance.Player.mLevelDataMgr.UpdateLevelStats(LevelToPlay, false);
                    }
                    else
                    {
                        List<PrizeShowData> prizeShowData = null;

                        // Later passes get the award for the star count; a star count outside 1 to
                        // 3 grants nothing here.
                        switch (LevelStar)
                        {
                            case 1:
                                {
                                    prizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nPassAwardID1);
                                }
                                break;
                            case 2:
                                {
                                    prizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nPassAwardID2);
                                }
                                break;
                            case 3:
                                {
                                    prizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nPassAwardID3);
                                }
                                break;
                            default:
                                break;
                        }

                        if (prizeShowData != null)
                        {
                            int nPrizeNum = prizeShowData.Count;

                            PrizeShowData data = null;

                            var reasonCode = (int)Reasons_Id.LevelPassedForStars + string.Empty;
                            for (int i = 0; i < nPrizeNum; i++)
                            {
                                data = prizeShowData[i];
                                GameProfile.SharedInstance.Player.CommonAddAwardItem(
                                    data.eGoodsType,
                                    data.nGoodsId,
                                    data.nGoodsNum,
                                    reasonCode);
                            }
                        }
                    }

                    // 吃到的奖励
                    GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Coin, GamePlayer.SharedInstance.CoinCountTotal, ((int)Reasons_Id.LevelPassedForStars + string.Empty), string.Empty);
                }
            }
        }

        // Always returns true; the rating and rewards are left as side effects.
        return true;
    }

    IEnumerator ShowResultUI(bool isWin, bool bIsFirstPass)
    {
        yield return new WaitForSeconds(DELAY_TIME);
        // Stores the arguments after the delay, so a later call to this coroutine overwrites them
        // before the UI opens.
        bIsFirstPass2 = bIsFirstPass;
        isWin2 = isWin;
        BoxUI();
    }

    /// <summary>
    /// 游戏结束时的盒子UI
    /// </summary>
    void BoxUI()
    {
        int nTearBoxCount = 0;

        // 获取宝箱数量
        if (MovingBoxMgr.ShareInstance != null)
        {
            nTearBoxCount = MovingBoxMgr.ShareInstance.CatchCount;
        }

        // 生成宝箱UI
        if (nTearBoxCount > 0)
        {
            // One normal mystery box reward is queued per caught box; with CatchCount 2 there are
            // two, then the box window opens. Closing it leads on to the result screen through
            // CloseCallBack.
            for (int i = 0; i < nTearBoxCount; ++i)
            {
                RewardManager.AddReward(
                    new CelebrationReward { },
                    Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box);
            }

            CatchedMysteryBoxWindow.Instance.Open();
            CatchedMysteryBoxWindow.Instance.SetCloseCallBack(CloseCallBack);
        }
        else
        {
            // With no boxes, the result screen opens at once.
            CloseCallBack();
        }
    }

    void CloseCallBack()
    {
        // 结束界面
        if (isWin2)
        {
            // 等游戏结束打开时再开启
            IngameUIMgr.Instance.gameObject.SetActive(true);

            LevelResultUIMgr.Instance.OpenLevelWinUI(LevelToPlay, bIsFirstPass2);
        }
        else
        {
            IngameUIMgr.Instance.CloseIngameMainUI();
            LevelResultUIMgr.Instance.OpenLevelLoseUI(LevelToPlay);
        }
    }
    #endregion
}
