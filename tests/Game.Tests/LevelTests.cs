// Level mode: a level chosen on the map from the menu, run to its length, its end with the wind QTE, and its
// result: the win with stars and prizes, or the loss.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : EngineTest
    {
        const int FirstLevel = GlobalConfig.g_FirstLevelId;

        [Fact]
        public void ANewPlayerRunsLevel300001FromTheMenuThroughTheWindQteToItsStarsAndPrizesAndTheNextLevelOpens()
        {
            GamePlayer player = StartFirstLevel();
            PlayerStats profile = GameProfile.SharedInstance.Player;
            GameController game = GameController.SharedInstance;
            GameLevelMgr level = GameLevelMgr.SharedInstance;
            Assert.Equal(9, profile.energyCount);

            // At the level's length the level is won and the runner runs on; further on the wind QTE opens in slow
            // motion, and a swipe the way it shows does it.
            int length = LoadConfigMgr.Instance.mDicFbConfigData[FirstLevel].nLevelLength;
            Assert.True(RunKit.Frames(() => level.IsFinshEnd, 60f), "at " + game.DistanceTraveled + " m");
            Assert.InRange(game.DistanceTraveled, length, length + 2f);
            Assert.Equal(eGameLeveState.eGameLeveState_Win, level.GameLeveState);
            FingerTipUI qte = FingerTipMgr.Instance.mFingerTipUI;
            Assert.True(RunKit.Frames(() => qte.gameObject.activeSelf, 5f));
            Assert.Equal(eGameLeveState.eGameLeveState_WinQTE, level.GameLeveState);
            Assert.Equal(0.02f, Time.timeScale);
            Engine.Step(Program.Dt);
            SwipeQte(qte);
            Assert.False(qte.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);

            // At the end box's place the runner winds up and catches it; the run stops and the result follows: the
            // caught box's window (a tap opens it and credits its prize, a tap more closes it), the score, then the
            // stars of the goals met (none of coins 70, score 4500, combo 7: one star), then the first pass's prizes.
            GameObject box = GameObject.Find("LevelEndBox");
            int caught = MovingBoxMgr.ShareInstance.CatchCount;
            Assert.True(RunKit.Frames(() => level.GameLeveState == eGameLeveState.eGameLeveState_WinEnd, 5f));
            Assert.InRange(Vector3.Distance(box.transform.position, player.transform.position), 0f, 1f);
            Assert.True(RunKit.Frames(() => !box.activeSelf, 3f));
            Assert.Equal(caught + 1, MovingBoxMgr.ShareInstance.CatchCount);
            Assert.True(RunKit.Frames(() => !game.IsGameStarted, 3f));
            GameObject finger = CatchedMysteryBoxWindow.Instance.transform.Find("mUIPanel/mFingerListener").gameObject;
            Assert.True(RunKit.Frames(() => finger.activeInHierarchy, 5f));
            Run(0.5f);
            Assert.True(UICamera.Tap(finger));
            Run(2f);
            int coins = profile.coinCount;
            int gems = profile.specialCurrencyCount;
            Assert.True(UICamera.Tap(finger));
            LevelWinUI win = LevelResultUIMgr.Instance.mLevelWinUI;
            Assert.True(RunKit.Frames(() => win.gameObject.activeSelf, 5f));
            Assert.True(player.CoinCountTotal < 70 && player.MaxComboCount < 7);
            LevelRewardUI reward = LevelResultUIMgr.Instance.mLevelRewardUI;
            Assert.True(RunKit.Frames(() => reward.gameObject.activeSelf, 5f));
            Run(0.1f);
            Assert.Equal(1, level.LevelStar);
            Assert.Equal("starYellow", win.stars[0].spriteName);
            Assert.Equal("starGray", win.stars[1].spriteName);
            Assert.True(player.Score < 4500);
            Assert.Equal(coins + 1200 + player.CoinCountTotal, profile.coinCount);         // PrizeConfigData 11001
            Assert.Equal(gems + 10, profile.specialCurrencyCount);

            // The pass is kept: level 300002 opens on the map; the endless mode waits for level 300003 (LevelOpenAction).
            Assert.False(profile.mLevelDataMgr.GetLevelStatsByLevelId(FirstLevel).bIsFirstPass);
            Assert.Equal(FirstLevel, GameProfile.SharedInstance.CurrentLevelID);
            Assert.True(UICamera.Tap(reward.ContinueBtn));
            Run(0.5f);
            PELRIMEXLevelMapItemMgr map = PELRIMEXLevelMapMgr.Instance.mLevelMapMainUI.mMapItemMgr;
            Assert.True(map.gameObject.activeInHierarchy);
            Assert.True(MapItem(map, 2).mBackBtn.isEnabled);
            Assert.False(MapItem(map, 3).mBackBtn.isEnabled);
            LevelOpenActionData endless = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Endless);
            Assert.Equal(GlobalConfig.g_EndlessModeOpenLevelId, endless.configData.openFuctionValue);
            Assert.False(endless.isOpen);

            // Back to the menu.
            Assert.True(UICamera.Tap(PELRIMEXLevelMapMgr.Instance.mLevelMapMainUI.mBackBtn));
            Run(0.5f);
            Assert.True(WndCharacterSelectUIMgr.Instance.mWndCharacterSelectUI.gameObject.activeInHierarchy);
        }

        [Fact]
        public void AMissedWindQteLeavesTheEndBoxStandingUncaughtAndTheResultComesWithoutTheBoxWindow()
        {
            StartFirstLevel();
            GameLevelMgr level = GameLevelMgr.SharedInstance;
            Assert.True(RunKit.Frames(() => level.GameLeveState == eGameLeveState.eGameLeveState_WinQTE, 60f));
            GameObject box = GameObject.Find("LevelEndBox");
            int caught = MovingBoxMgr.ShareInstance.CatchCount;

            // No swipe: the QTE closes by itself, the runner passes the end box and stops further on; with no box caught
            // the result comes at once.
            Assert.True(RunKit.Frames(() => level.GameLeveState == eGameLeveState.eGameLeveState_WinEnd, 15f));
            Run(1f);
            Assert.True(box.activeSelf);
            Assert.Equal(caught, MovingBoxMgr.ShareInstance.CatchCount);
            Assert.True(RunKit.Frames(() => LevelResultUIMgr.Instance.mLevelWinUI.gameObject.activeSelf, 5f));
        }

        [Fact]
        public void ADeathInALevelEndsItInTheLossWhosePlayAgainCostsOneMoreEnergyAndWhoseBackLeadsToTheMap()
        {
            GamePlayer player = StartFirstLevel();
            PlayerStats profile = GameProfile.SharedInstance.Player;

            // A crash with the last HP; the resurrect offer, refused, leads to the loss, not the pass.
            LevelLoseUI lose = Lose(player);
            Assert.False(GameLevelMgr.SharedInstance.bIsWin);
            Assert.False(LevelResultUIMgr.Instance.mLevelWinUI.gameObject.activeSelf);
            Assert.True(profile.mLevelDataMgr.GetLevelStatsByLevelId(FirstLevel).bIsFirstPass);
            Assert.Equal(9, profile.energyCount);

            // Play again spends one more energy and starts the level anew behind the cull panel.
            Assert.True(UICamera.Tap(lose.PlayAgainBtn));
            Assert.Equal(8, profile.energyCount);
            Assert.True(RunKit.Frames(() => GameController.SharedInstance.IsWaitLevelStart, 15f));
            Assert.Equal(eGameLeveState.eGameLeveState_NoCalculate, GameLevelMgr.SharedInstance.GameLeveState);
            RunKit.Swipe(Vector2.up);

            // Lost again, back leads to the map, where the next level is still closed.
            lose = Lose(player);
            Assert.True(UICamera.Tap(lose.BackBtn));
            Engine.Run(0.5f);
            Assert.False(lose.gameObject.activeSelf);
            PELRIMEXLevelMapItemMgr map = PELRIMEXLevelMapMgr.Instance.mLevelMapMainUI.mMapItemMgr;
            Assert.True(map.gameObject.activeInHierarchy);
            Assert.True(MapItem(map, 1).mBackBtn.isEnabled);
            Assert.False(MapItem(map, 2).mBackBtn.isEnabled);
        }

        [Fact]
        public void AReplayEarnsOneStarForNoGoalTwoForSomeThreeForAllAndThePrizeOfItsStarsWithTheCoinsRun()
        {
            PlayKit.ForgetProfile();
            PlayKit.LoadTheGame();
            GamePlayer player = GamePlayer.SharedInstance;
            PlayerStats profile = GameProfile.SharedInstance.Player;
            GameLevelMgr level = GameLevelMgr.SharedInstance;
            Assert.Equal(FirstLevel, level.LevelToPlay);
            int coins = profile.coinCount;

            // Not a first pass: two of the three goals (coins 70, score 4500, combo 7) give two stars and the prize
            // PassAwardID2 (PrizeConfigData 13001: 500 coins), with the coins run.
            player.CoinCountTotal = 70;
            player.Score = 4500;
            player.MaxComboCount = 6;
            Assert.True(level.CalcLevelResult(false));
            Assert.Equal(2, level.LevelStar);
            Assert.Equal(coins + 500 + 70, profile.coinCount);

            // All three: three stars, 12001 (700 coins and an item); none: one star, 14001 (300 coins).
            player.MaxComboCount = 7;
            level.CalcLevelResult(false);
            Assert.Equal(3, level.LevelStar);
            Assert.Equal(coins + 570 + 770, profile.coinCount);
            player.CoinCountTotal = 0;
            player.Score = 0;
            player.MaxComboCount = 0;
            level.CalcLevelResult(false);
            Assert.Equal(1, level.LevelStar);
            Assert.Equal(coins + 1340 + 300, profile.coinCount);
        }

        /// <summary>
        /// From the first scene to the menu, the level map (the menu's level button), level 1 of it, and its start
        /// (one energy); after the cull panel and the intro a touch takes the level's start tip away and the runner
        /// runs.
        /// </summary>
        static GamePlayer StartFirstLevel()
        {
            Assert.NotNull(ServerFixture.Server);
            PlayKit.ForgetProfile();
            // A new player's mode gates (PELRIMEXLevelOpenActionDataMgr.Init) read the levels' open marks, which
            // GameLevelMgr.UpdateLevelState keeps in the config loaded once per process: none is set at a new start.
            foreach (FubenConfigData data in LoadConfigMgr.Instance.mDicFbConfigData.Values) data.bIsOpen = false;
            Program.RegisterScenes();
            Application.LoadLevel(Program.FirstScene);
            Assert.True(RunKit.Frames(() => Application.loadedLevelName == Program.GameScene, 30f));
            Engine.Run(0.1f);
            WndCharacterSelectUI menu = WndCharacterSelectUIMgr.Instance.mWndCharacterSelectUI;
            Assert.Equal(PlayerStats.g_MaxEnergyCount, GameProfile.SharedInstance.Player.energyCount);
            Assert.True(UICamera.Tap(menu.mLevelModeBtn));
            Engine.Run(0.5f);
            PELRIMEXLevelMapItemMgr map = PELRIMEXLevelMapMgr.Instance.mLevelMapMainUI.mMapItemMgr;
            Assert.True(map.gameObject.activeInHierarchy);
            Assert.True(UICamera.Tap(MapItem(map, 1).mBackBtn.gameObject));
            Engine.Run(0.5f);
            ChooseLevelUI choose = WorldMapUIMgr.Instance.mChooseLevelUI;
            Assert.True(choose.gameObject.activeInHierarchy);
            Assert.Equal(FirstLevel, GameLevelMgr.SharedInstance.LevelToPlay);
            string name = LoadConfigMgr.Instance.mDicFbConfigData[FirstLevel].strFbName;
            Assert.Equal(name, choose.LevelNameLabel.text);
            Assert.True(UICamera.Tap(choose.NormalPassBtn));

            GameController game = GameController.SharedInstance;
            Assert.Equal(ePlayGameMode.ePlayGameMode_Fuben, game.mPlayGameMode);
            Assert.True(RunKit.Frames(() => game.IsWaitLevelStart, 15f));
            Assert.False(choose.gameObject.activeSelf);
            Assert.Equal(name, IngameUIMgr.Instance.mLevelStartTipUI.TitleLabel.text);
            RunKit.Swipe(Vector2.up);
            GamePlayer player = GamePlayer.SharedInstance;
            Assert.True(RunKit.Frames(() => !game.IsPaused && !game.IsWaitLevelStart && player.mIsMoveStartPiece, 3f));
            return player;
        }

        /// <summary>The runner, with its last HP, runs into a barrel; the resurrect offer is refused: the loss.</summary>
        static LevelLoseUI Lose(GamePlayer player)
        {
            Engine.Run(1f);
            player.mPlayerCurrentBlood = 1;
            RunKit.ObstacleAhead(ObstacleTypeItem.pelrimex_tong_prefab, 3f);
            Assert.True(RunKit.Frames(() => player.IsDead, 2f));
            WndResurrectUI offer = WndResurrectUIMgr.Instance.mWndResurrectUI;
            Assert.True(RunKit.Frames(() => offer.gameObject.activeSelf, player.DeathShowTime + 0.5f));
            Engine.Run(0.1f);
            Assert.True(UICamera.Tap(offer.mCloseBtn));
            LevelLoseUI lose = LevelResultUIMgr.Instance.mLevelLoseUI;
            Assert.True(RunKit.Frames(() => lose.gameObject.activeSelf, 5f));
            Engine.Run(0.1f);
            return lose;
        }

        static PELRIMEXLevelMapItem MapItem(PELRIMEXLevelMapItemMgr map, int number)
        {
            return map.mDragRoot[(number - 1) / 16].GetChild((number - 1) % 16).GetComponent<PELRIMEXLevelMapItem>();
        }

        /// <summary>
        /// A finger pressed on the QTE's collider and dragged 100 screen units the way it shows (its root turned to
        /// 90 - 45 × the direction, the directions clockwise from up).
        /// </summary>
        static void SwipeQte(FingerTipUI qte)
        {
            float turn = qte.mFingerRoot.localRotation.eulerAngles.z;
            float clockwise = ((90f - turn) % 360f + 360f) % 360f * Mathf.Deg2Rad;
            Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 to = from + new Vector2(Mathf.Sin(clockwise), Mathf.Cos(clockwise)) * 100f;
            Input.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
            Assert.True(UICamera.Press(qte.mTriggerFingerCollider, true));
            Input.SetTouches(new Touch { fingerId = 0, position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
            Assert.True(UICamera.Drag(qte.mTriggerFingerCollider, to - from));
            Input.SetTouches();
            Engine.Step(Program.Dt);
        }
    }
}
