using UnityEngine;
using System.Collections;

/// <summary>
/// The run: its mode, its state flags, the track, the distance, pause and the end of the run.
/// At the start of the scene "TheGame" it loads the config tables if no preload ran and opens the
/// main menu. A run starts with NewStartGame (OneOnePressStartGame from the prewar screen): the
/// player waits (IsPaused) while the start temple intro plays; when it ends the player runs and
/// the run's HUD (or the level / boss start tip) opens. Each frame of a run it reads swipes for
/// the player, counts the distance the player runs (deltaTimeRunDistance, DistanceTraveled),
/// keeps the track built ahead of the player's piece and cleared behind it. The player's death
/// leads to the resurrect offer (GamePlayer); when the result is through (IsRunning cleared) the
/// run is over. GameController is created before the player, so its Update comes first in a frame.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController SharedInstance;

    /// <summary>
    /// Seconds counted down before a paused run goes on.
    /// </summary>
    public const int UnPauseCountDown = 3;

    public ePlayGameMode mPlayGameMode = ePlayGameMode.ePlayGameMode_Endless;
    public GameMode CurrentGameMode = GameMode.Subway;

    // state of the run
    public bool IsPaused = true;
    public bool IsGameStarted = false;
    public bool IsRunning = false;
    public bool IsGameOver = false;
    public bool IsWaitLevelStart = false;
    public bool IsWaitBossStart = false;
    public bool IsInCountdown = false;
    public bool IsStartOldUI = false;
    public bool IsGuidingTearCard = false;
    public bool IsGuideingAvoidTearCard = false;

    // tutorials
    public bool IsTutorialMode = false;
    public int TutorialID = -1;
    public int TutorialSegmentID = 0;
    public bool IsMineTutoriailMode = false;
    public int TutorialMineID = -1;
    public int TutorialMineSegmentID = 0;

    // the lane the player runs to (three lanes in Subway mode)
    public GameModeSubwayRoad CurrentPlayerAimLocation = GameModeSubwayRoad.Middle;
    public bool IsAllowMoveSubwayPosLeftOrRight = true;
    public bool IsAllowMoveSubwayPosLeft = true;
    public bool IsAllowMoveSubwayPosRight = true;

    /// <summary>
    /// Distance the player runs in this frame, and in the whole run.
    /// </summary>
    public float deltaTimeRunDistance = 0f;
    public float DistanceTraveled = 0f;

    /// <summary>
    /// Seconds run in a level, and in a boss fight.
    /// </summary>
    public float LevelLimitedTime = 0f;
    public float mBossPlayTime = 0f;

    /// <summary>
    /// Metres past a level's length to the end's place (the wind QTE), the end box, and the stop
    /// of a runner who missed the QTE.
    /// </summary>
    public float LevelEndPlace = 10f;
    public float LevelEndBox = 20f;
    public float LevelEndStop = 30f;

    /// <summary>
    /// Server days are counted from this time (2014-01-01 00:00 in UTC+8), so a day begins at
    /// midnight there. refreshDayTastTime counts the seconds to the next day while
    /// IsRefreshDayTime; at zero the daily data refreshes.
    /// </summary>
    public int initialTimestamp = 1388505600;
    public bool IsRefreshDayTime = false;
    public float refreshDayTastTime = 0f;

    public GamePlayer Player;

    /// <summary>
    /// The chaser; this game runs without one.
    /// </summary>
    public NPCPlayer Monkey;

    public NewStartingTemple mStartingTemple;

    /// <summary>
    /// The first piece of the track that is still built.
    /// </summary>
    public TrackPiece trackRoot;

    public InputController InputController = new InputController();

    private bool mIsWaitRunBegin = false;
    private float mCountDownLeft = 0f;

    /// <summary>
    /// A level's end box, stood at LevelEndBox when the level is won and handed to GameLevelMgr.
    /// </summary>
    private GameObject mLevelEndBox;

    void Awake()
    {
        SharedInstance = this;
    }

    void Start()
    {
        if (PreLoadController.Instance == null)
        {
            IEnumerator load = new GameObject("ConfigPreLoad").AddComponent<ConfigPreLoad>().StartPreLoad();
            while (load.MoveNext())
            {
            }
        }
        Player = GamePlayer.SharedInstance;
        // The menu's character pages come from the list (server order, else the profile's); prize packs refresh it.
        ISingleton<CharacterListNetWork>.Instance.UpdateCharacterList();
        // The unlock gates per mode, from the save (or the config for a new player).
        PELRIMEXLevelOpenActionDataMgr.Instance.DeserializeOpenActionData();
        PlayerInfoNetwork.Instance.LoadPrizeActivityData();
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        // The lottery's prices (PK points spent, the menu's lottery circles) come with the base lottery data.
        LotteryMgr.Instance.FillLotteryData(WndCharacterSelectUIMgr.Instance.UpdataCircleTip);
    }

    void Update()
    {
        UpdateRefreshDayTime();
        if (IsInCountdown)
        {
            UpdateCountDown();
        }
        if (!IsGameStarted)
        {
            return;
        }
        // The mystery box step after the result clears IsRunning: the run is over.
        if (!IsRunning)
        {
            IsGameStarted = false;
            IsGameOver = true;
            return;
        }
        if (mIsWaitRunBegin && !IsPaused)
        {
            OnRunBegin();
        }

        bool running = !IsPaused && !Player.IsDead && !Player.Hold;
        if (running && !GameLevelMgr.SharedInstance.IsCancelCoordinateInput())
        {
            OnSwipe(InputController.ReadSwipe());
        }

        // The distance counts from the moment the player is on the track.
        deltaTimeRunDistance = running && Player.mIsMoveStartPiece ? Player.PlayerVelocity.magnitude * Time.deltaTime : 0f;
        DistanceTraveled += deltaTimeRunDistance;
        if (running)
        {
            if (mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
            {
                // A level's time stops at its length (the time goal counts to there).
                if (!GameLevelMgr.SharedInstance.IsFinshEnd)
                {
                    LevelLimitedTime += Time.deltaTime;
                }
                UpdateLevelEnd();
            }
            else if (mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
            {
                mBossPlayTime += Time.deltaTime;
            }
        }

        TrackPiece current = Player.OnTrackPiece != null ? Player.OnTrackPiece : trackRoot;
        if (running && current != null)
        {
            TrackBuilder.SharedInstance.BuildAhead(current);
            TrackBuilder.SharedInstance.ClearBehind(current);
        }
    }

    /// <summary>
    /// The end of a level, by the metres run past its length (FubenData LevelLength), over the
    /// plain track laid after the level's pieces: at the length the level is won and the end box
    /// stands at LevelEndBox; LevelEndPlace further the runner is at the end's place and the wind
    /// QTE opens (FingerTipMgr, in slow motion); at LevelEndBox it winds up and catches the end box
    /// if the QTE was done, else it misses and stops at LevelEndStop. GameLevelMgr then shows the
    /// result.
    /// </summary>
    private void UpdateLevelEnd()
    {
        GameLevelMgr level = GameLevelMgr.SharedInstance;
        float past = DistanceTraveled - LoadConfigMgr.Instance.mDicFbConfigData[level.LevelToPlay].nLevelLength;
        if (level.GameLeveState == eGameLeveState.eGameLeveState_NoCalculate && past >= 0f)
        {
            level.IsLevelEnd = true;
            level.OnCalculateLevelEnd();
            PlaceLevelEndBox(LevelEndBox - past);
        }
        else if (level.GameLeveState == eGameLeveState.eGameLeveState_Win && past >= LevelEndPlace)
        {
            level.OnWinCoordinate();
            level.OnIsTriggerWinQte();
        }
        else if (level.GameLeveState == eGameLeveState.eGameLeveState_WinQTE && past >= LevelEndBox)
        {
            level.OnTriggerQTE();
        }
        else if (level.GameLeveState == eGameLeveState.eGameLeveState_WinTriggerQTE && past >= LevelEndStop)
        {
            level.OnTriggerWindEnd(false);
        }
    }

    /// <summary>
    /// The end box stands ahead metres further on the plain track, in the runner's lane.
    /// </summary>
    private void PlaceLevelEndBox(float ahead)
    {
        if (mLevelEndBox == null)
        {
            mLevelEndBox = new GameObject("LevelEndBox");
        }
        mLevelEndBox.SetActive(true);
        mLevelEndBox.transform.position = Player.transform.position + Player.transform.forward * ahead;
        GameLevelMgr.SharedInstance.SetLevelModeEndBox(mLevelEndBox);
    }

    /// <summary>
    /// Starts a run of the current play mode. With bStartTemple the start temple intro plays
    /// here; without it the caller plays it (or unpauses the run).
    /// </summary>
    public void NewStartGame(GameType gameType, bool bStartTemple)
    {
        StopAllCoroutines();
        Time.timeScale = 1f;
        Player = GamePlayer.SharedInstance;
        Player.mCurrentGameType = gameType;

        IsGameStarted = true;
        IsRunning = true;
        IsGameOver = false;
        IsPaused = true;
        IsInCountdown = false;
        IsWaitLevelStart = false;
        IsWaitBossStart = false;
        IsGuidingTearCard = false;
        IsGuideingAvoidTearCard = false;
        CurrentPlayerAimLocation = GameModeSubwayRoad.Middle;
        IsAllowMoveSubwayPosLeftOrRight = true;
        IsAllowMoveSubwayPosLeft = true;
        IsAllowMoveSubwayPosRight = true;
        deltaTimeRunDistance = 0f;
        DistanceTraveled = 0f;
        LevelLimitedTime = 0f;
        mBossPlayTime = 0f;
        mIsWaitRunBegin = true;
        InputController.Reset();
        ScoreVerify.Instance.Reset();
        MovingBoxMgr.ShareInstance.Reset();   // the run's mystery boxes: none caught yet, the round's quota
        if (mLevelEndBox != null)
        {
            mLevelEndBox.SetActive(false);   // the last level's end box goes
        }

        // The old track goes; the runner waits at the start of the new one, on no piece until the
        // run hands it the first.
        TrackBuilder.SharedInstance.ClearTrack();
        Player.ChooseNextTrackPiece(null);
        trackRoot = TrackBuilder.SharedInstance.StartTrack();
        Player.transform.position = Player.currentPosition = Player.PreviousLocation = trackRoot.transform.position;
        Player.transform.rotation = trackRoot.transform.rotation;
        Player.currentDirection = Player.transform.forward;   // the way it faces, before it moves (bulls spawned at the start take it)
        GameCamera.SharedInstance.Reset();

        if (bStartTemple)
        {
            mStartingTemple.StartTemple();
            mStartingTemple.SetOpenGameTemple(true);
        }
    }

    /// <summary>
    /// The start of the prewar screen (and of PVP and a boss retry): a run of mode.
    /// </summary>
    public void OneOnePressStartGame(ePlayGameMode mode)
    {
        mPlayGameMode = mode;
        GameLevelMgr.SharedInstance.ResetState();
        CurrentGameMode = GameMode.Subway;
        NewStartGame(GameType.GameType_Nomal, true);
    }

    public void OnPlayClickedUI()
    {
        OneOnePressStartGame(mPlayGameMode);
    }

    /// <summary>
    /// The same run again at once, from the start of a new track, without the intro: the runner
    /// is handed over there.
    /// </summary>
    public void OnRestartClickedUI()
    {
        GameLevelMgr.SharedInstance.ResetState();
        NewStartGame(Player.mCurrentGameType, false);
        Player.StartMoveOneTrackPiece(null);
        GameCamera.SharedInstance.NewCameraFlyOutEnd();
        IsPaused = false;
    }

    public void OnPauseClickedUI()
    {
        IsPaused = true;
        IsInCountdown = false;
        Time.timeScale = 0f;
        InputController.Reset();
    }

    /// <summary>
    /// The run goes on after a count down of UnPauseCountDown seconds shown on the HUD.
    /// </summary>
    public void OnUnPauseClickedUI()
    {
        IsInCountdown = true;
        mCountDownLeft = UnPauseCountDown;
        IngameUIMgr.Instance.mIngameMainUI.SetWaitGameCountDown(UnPauseCountDown);
    }

    private void UpdateCountDown()
    {
        int shown = Mathf.CeilToInt(mCountDownLeft);
        mCountDownLeft -= Time.unscaledDeltaTime;
        if (mCountDownLeft > 0f)
        {
            if (Mathf.CeilToInt(mCountDownLeft) != shown)
            {
                IngameUIMgr.Instance.mIngameMainUI.SetWaitGameCountDown(Mathf.CeilToInt(mCountDownLeft));
            }
            return;
        }
        IsInCountdown = false;
        IngameUIMgr.Instance.mIngameMainUI.SetWaitGameCountDown(-1);
        Time.timeScale = 1f;
        IsPaused = false;
        InputController.Reset();
    }

    /// <summary>
    /// Ends the run. With showEndUI, after delay seconds: the resurrect offer while revives are
    /// left, else the way to the result (as when the offer is refused). Without it the run stops
    /// here and the caller leaves it (exit from the pause menu).
    /// </summary>
    public void doEndGame(int delay, bool showEndUI)
    {
        InputController.Reset();
        IsInCountdown = false;
        if (showEndUI)
        {
            StartCoroutine(ShowEndUI(delay));
        }
        else
        {
            StopAllCoroutines();
            IsGameOver = true;
            IsRunning = false;
            IsPaused = true;
        }
    }

    private IEnumerator ShowEndUI(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (Player.nResurgenceTimes < Player.MaxResurgenceTimes)
        {
            WndResurrectUIMgr.Instance.OpenWndResurrectUI();
        }
        else
        {
            IngameUIMgr.Instance.CloseIngameMainUI();
            MovingBoxMgr.ShareInstance.CheckIsCanCatchBox();
            Player.FightFail();
        }
    }

    /// <summary>
    /// The intro is over and the player runs: open the run's HUD, or the start tip of a level or
    /// a boss fight (which opens it when tapped away).
    /// </summary>
    private void OnRunBegin()
    {
        mIsWaitRunBegin = false;
        if (IngameUIMgr.Instance.mTurorialUI != null)
        {
            IngameUIMgr.Instance.mTurorialUI.ClearGuidStats();
        }
        if (mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            IngameUIMgr.Instance.OpenLevelStartTipUI();
        }
        else if (mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
        {
            BossGamingUIMgr.Instance.OpenBossStartTips();
        }
        else
        {
            IngameUIMgr.Instance.OpenIngameMainUI();
        }
    }

    /// <summary>
    /// Left and right change lane, up jumps, down slides.
    /// </summary>
    private void OnSwipe(SwipeDir dir)
    {
        switch (dir)
        {
            case SwipeDir.Left:
                MoveSubwayPosLeft();
                break;
            case SwipeDir.Right:
                MoveSubwayPosRight();
                break;
            case SwipeDir.Up:
                Player.Jump();
                break;
            case SwipeDir.Down:
                Player.Slide();
                break;
        }
    }

    public void MoveSubwayPosLeft()
    {
        if (!IsAllowMoveSubwayPosLeftOrRight || !IsAllowMoveSubwayPosLeft || CurrentPlayerAimLocation == GameModeSubwayRoad.Left)
        {
            return;
        }
        CurrentPlayerAimLocation--;
    }

    public void MoveSubwayPosRight()
    {
        if (!IsAllowMoveSubwayPosLeftOrRight || !IsAllowMoveSubwayPosRight || CurrentPlayerAimLocation == GameModeSubwayRoad.Right)
        {
            return;
        }
        CurrentPlayerAimLocation++;
    }

    /// <summary>
    /// Between runs (behind the loading panel): the old track goes back to its pool and the pools
    /// drop what they hold beyond their limits; the screens go but the loading panel (and the PK
    /// panel of a PVP run), so each opens anew from its data when next asked for.
    /// </summary>
    public void ClearCache()
    {
        TrackBuilder.SharedInstance.ClearTrack();
        PreLoadTrackBuilder.ClearExcessPrefabe();
        Resources.UnloadUnusedAssets();
        UIDialogMgr.Instance.DestroyAllUI();
    }

    public bool projectedShadowsEnabled()
    {
        return false;
    }

    public bool IsPowerActive()
    {
        return Player.HasBonusEffect(BonusItemType.Boost) || Player.HasBonusEffect(BonusItemType.Shield) || Player.HasBonusEffect(BonusItemType.Vacuum);
    }

    /// <summary>
    /// Ends every power-up the player has.
    /// </summary>
    public void LosePower()
    {
        BonusItemType[] powers = { BonusItemType.Boost, BonusItemType.Shield, BonusItemType.Vacuum, BonusItemType.Shoe };
        for (int i = 0; i < powers.Length; i++)
        {
            if (Player.HasBonusEffect(powers[i]))
            {
                Player.ResetBonusTypeEffect(powers[i]);
            }
        }
    }

    /// <summary>
    /// Coins on their way to the player (magnet) stop and go away.
    /// </summary>
    public void RemoveFlyCoins()
    {
        foreach (Object found in FindObjectsOfType(typeof(MyBonusItem)))
        {
            MyBonusItem item = (MyBonusItem)found;
            if (item.IsMagnetized)
            {
                item.SetItemActive(false);
            }
        }
    }

    /// <summary>
    /// While the player holds a shield it takes the turns by itself.
    /// </summary>
    public void CheckTurningWhenHasShield()
    {
        if (Player.HasShield && Player.OnTrackPiece != null && Player.OnTrackPiece.IsTurn())
        {
            Player.autoTurn = true;
        }
    }

    /// <summary>
    /// Counts down to the next server day; at zero the synced time moves to the start of that day
    /// and the daily data refreshes.
    /// </summary>
    private void UpdateRefreshDayTime()
    {
        if (!IsRefreshDayTime)
        {
            return;
        }
        refreshDayTastTime -= Time.unscaledDeltaTime;
        if (refreshDayTastTime > 0f)
        {
            return;
        }
        int day = (PlayerInfoDataMgr.Instance.SynchroServerTime - initialTimestamp) / 86400 + 1;
        PlayerInfoDataMgr.Instance.SynchroServerTime = initialTimestamp + day * 86400;
        refreshDayTastTime += 86400f;
        GameProfile.SharedInstance.Player.RefreshDayData();
    }
}
