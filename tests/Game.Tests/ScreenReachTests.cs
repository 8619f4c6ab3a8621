using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start as the host runs it (its scene builders: logo, preload, loading, "TheGame" up to the main menu), then
    /// the taps a player makes to reach a screen, for the server stand-in's replies where a screen asks for them.
    /// </summary>
    public abstract class ScreenReachTest : EngineTest
    {
        /// <summary>
        /// Starts the game from the first scene and steps it until the main menu is open. A player who has passed the
        /// first `passedLevels` levels (the gates of lottery, PK and boss open then) has that progress saved first,
        /// through the profile, as those runs would have left it; `player` may add to it.
        /// </summary>
        protected static void StartGame(int passedLevels = 0, Action<PlayerStats> player = null)
        {
            _ = ServerFixture.Server;
            ForgetProfile();
            if (passedLevels > 0 || player != null)
            {
                GameProfile profile = GameProfile.SharedInstance;
                for (int id = 300001; id <= 300000 + passedLevels; id++)
                {
                    profile.CurrentLevelID = id;
                    profile.Player.mLevelDataMgr.UpdateLevelStats(id, false);
                }
                if (player != null) player(profile.Player);
                profile.Serialize();
                ForgetProfile();
            }
            Program.RegisterScenes();
            Application.LoadLevel(Program.FirstScene);
            for (int frame = 0; frame < 900 && !IsOpen("mWndCharacterSelectUI"); frame++) Engine.Step(Program.Dt);
            Assert.True(IsOpen("mWndCharacterSelectUI"), "the main menu did not open");
        }

        // The profile is kept for the process: GameProfile offers no reset, its private static is cleared by reflection
        // so that the next start reads this test's data folder.
        static void ForgetProfile()
        {
            typeof(GameProfile).GetField("sharedInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Taps the active object at the name or path, as the host's "tap" does, a moment after the last step
        /// (a screen's Start binds its buttons in the frame after it opens), and runs a few frames.</summary>
        protected static void Tap(string path)
        {
            Engine.Run(0.1f, Program.Dt);
            GameObject go = GameObject.Find(path);
            Assert.True(go != null, "no active object " + path);
            Assert.True(UICamera.Tap(go), path + " takes no input");
            Engine.Run(0.1f, Program.Dt);
        }

        protected static bool IsOpen(string path)
        {
            GameObject go = GameObject.Find(path);
            return go != null && go.activeInHierarchy;
        }

        /// <summary>The text of the active label at the path; null while there is none.</summary>
        protected static string Text(string path)
        {
            GameObject go = GameObject.Find(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        /// <summary>Steps the game (with short sleeps for the server's replies) until the active label at the path shows the text.</summary>
        protected static void WaitText(string path, string expected)
        {
            ServerFixture.RunUntil(() => Text(path) == expected);
            Assert.Equal(expected, Text(path));
        }
    }

    public class ScreenReachTests : ScreenReachTest
    {
        [Fact]
        public void A_TheMainMenuShowsTheTopBarAndTheBestScore()
        {
            StartGame(0, player =>
            {
                player.coinCount = 1234;
                player.specialCurrencyCount = 56;
                player.endlessBestScore = 7890;
            });

            Assert.Equal("1234", Text("mPlayBgMgr/mCoinLabel"));
            Assert.Equal("56", Text("mPlayBgMgr/mDiamondLabel"));
            Assert.Equal(GameProfile.SharedInstance.Player.energyCount.ToString(), Text("mPlayBgMgr/mHearLabel"));
            Assert.Equal("7890", Text("mWndCharacterSelectUI/mHighScore"));
            // A new player is shown the way to the level mode first.
            Assert.True(IsOpen("PELRIMEXHandClick(Clone)"));
        }

        [Fact]
        public void B_TheCharacterButtonOpensTheActiveCharactersPage()
        {
            StartGame();
            Tap("mCharBtn");

            Assert.True(IsOpen("mPELRIMEXCharacterInfoMainUI"));
            CharacterStats active = GameProfile.SharedInstance.GetActiveCharacter();
            Assert.Equal(active.displayName, Text("mPELRIMEXCharacterInfoMainUI/mUIMoveControl/CharacterStore(Clone)/mCharNameLabel"));
            Assert.Equal("Lv." + active.leve, Text("CharacterStore(Clone)/mUnLockStateUI/mCharCurLeve"));
            Assert.False(IsOpen("levelUpPropItems/0"));   // level 1 needs no material (UpLeveCharacterProperty)
        }

        [Fact]
        public void C_TheShopButtonOpensTheEnergyTabWithItsItems()
        {
            StartGame();
            Tap("mShopBtn");

            Assert.True(IsOpen("mPELRIMEXShopMainUI"));
            Assert.True(GameObject.Find("mPELRIMEXShopMainUI/mChkShopPhy").GetComponent<UIToggle>().value);
            Assert.StartsWith("体力", Text("mItemRoot/PELRIMEXShoItem(Clone)/mNameLabel"));
        }

        [Fact]
        public void D_TheLotteryOpensWithTheServersDrawPrices()
        {
            StartGame(passedLevels: 10);
            Tap("lotteryBtn");

            WaitText("PELRIMEXLottery(Clone)/mComonObj/btn1/num", "寻宝1次");
        }

        [Fact]
        public void E_AfterTheFirstLevelTheStartLeadsThroughTheNoticesToTheSignIn()
        {
            StartGame(passedLevels: 1);
            // The notices come first when their reply was in before the menu opened; closing them leads on.
            for (int i = 0; i < 2 && !IsOpen("mPELRIMEXSignInMainUI"); i++)
            {
                if (IsOpen("AnnouncementTextWindow(Clone)")) Tap("AnnouncementTextWindow(Clone)/mCloseBtn");
                else if (IsOpen("AnnouncementImageWindow(Clone)")) Tap("AnnouncementImageWindow(Clone)/mCloseBtn");
                ServerFixture.RunUntil(() => IsOpen("mPELRIMEXSignInMainUI") || IsOpen("AnnouncementImageWindow(Clone)"), 2f);
            }

            Assert.True(IsOpen("mPELRIMEXSignInMainUI"));
            Assert.Equal("签到领奖", Text("mPELRIMEXSignInMainUI/mSignInBtnText"));
        }

        [Fact]
        public void F_TheRankButtonOpensTheEndlessLeaderboard()
        {
            StartGame();
            Tap("mEndlessRankBtn");

            Assert.True(IsOpen("mEndlessRankUI"));
            WaitText("mEndlessRankUI/title", "无尽模式排行榜");
        }

        [Fact]
        public void G_ANewPkPlayerIsAskedForANameFirst()
        {
            StartGame(passedLevels: 5);
            Tap("pkBtn");

            Assert.True(IsOpen("PKPanel(Clone)/PkPage/setNamePageCS"));
            Assert.False(IsOpen("PKPanel(Clone)/PkPage/selectRoomPageCS"));
            Assert.Contains(GameObject.Find("setNamePageCS/nameInput").GetComponent<UIInput>().value, LoadConfigMgr.Instance.mPVPRandomNames.Values);
        }

        [Fact]
        public void H_TheLevelMapLeadsToTheFirstLevelsGoals()
        {
            StartGame();
            Tap("mLevelModeBtn");
            Assert.True(IsOpen("mLevelMapMainUI"));
            Tap("LevelMapItem(Clone)/mBackBtn");

            Assert.True(IsOpen("WorldMapUIMgr(Clone)/mChooseLevelUI"));
            Assert.Equal(LoadConfigMgr.Instance.mDicFbConfigData[300001].strFbName, Text("mChooseLevelUI/LevelNameLabel"));
        }

        // The level map's first level, chosen and started: the run waits under the level's start tip.
        static void StartTheFirstLevel()
        {
            Tap("mLevelModeBtn");
            Tap("LevelMapItem(Clone)/mBackBtn");
            Tap("NormalPassBtn");
            Assert.True(RunKit.Frames(() => IsOpen("mIngameMainUI") && GameController.SharedInstance.IsWaitLevelStart, 10f));
        }

        [Fact]
        public void I_TheFirstLevelStartsARunForOneEnergy()
        {
            StartGame();
            int energy = GameProfile.SharedInstance.Player.energyCount;
            StartTheFirstLevel();

            Assert.Equal(energy - 1, GameProfile.SharedInstance.Player.energyCount);
            Assert.Equal(ePlayGameMode.ePlayGameMode_Fuben, GameController.SharedInstance.mPlayGameMode);
            Assert.Equal(LoadConfigMgr.Instance.mDicFbConfigData[300001].strFbName, Text("mLevelStartTipUI/TitleLabel"));
            // A touch closes the tip and the runner runs.
            RunKit.Swipe(Vector2.up);
            Assert.True(RunKit.Frames(() => GameController.SharedInstance.DistanceTraveled > 10f, 5f));
        }

        [Fact]
        public void J_TheFirstLevelRunToItsEndShowsTheWin()
        {
            StartGame();
            // Straight flat pieces after the first two, without obstacles: the runner lives to the level's end.
            TrackBuilder.DoStraightTrackPiece = true;
            try
            {
                StartTheFirstLevel();
                RunKit.Swipe(Vector2.up);
                Assert.True(RunKit.Frames(() => IsOpen("LevelResultUIMgr(Clone)/mLevelWinUI"), 60f), "no win after " + GameController.SharedInstance.DistanceTraveled);
            }
            finally { TrackBuilder.DoStraightTrackPiece = false; }

            Assert.True(GameLevelMgr.SharedInstance.bIsWin);
            Assert.False(GameController.SharedInstance.IsGameStarted);
        }

        [Fact]
        public void K_TheBossChallengeStartsABossRunAfterTheServersBossConfig()
        {
            StartGame(passedLevels: 10);
            Tap("mBossBtn");
            Tap("mPELRIMEXChallengeChooseUI/bossBtn");
            WaitText("mPELRIMEXPrewarPropsMainUI/mBossTipsTimeLabel", "当天剩余挑战次数:[ffff00]3");
            Tap("mPELRIMEXPrewarPropsMainUI/mStartGameButton");

            // The run starts on the server's reply to the boss start.
            Assert.True(ServerFixture.RunUntil(() => IsOpen("BossGamingUIMgr(Clone)") && GameController.SharedInstance.IsGameStarted));
            Assert.Equal(ePlayGameMode.ePlayGameMode_Boss, GameController.SharedInstance.mPlayGameMode);
        }

        [Fact]
        public void L_TheSettingsShowTheAccountAndTheVersion()
        {
            StartGame();
            Tap("mSettingBtn");

            Assert.True(IsOpen("mPELRIMEXSettingMainUI"));
            Assert.Equal("版本号：" + GlobalConfig.GetVersion(), Text("mPELRIMEXSettingMainUI/GameVersionLab"));
        }
    }
}
