using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Menu jobs of groups A to F that the audit found broken and mended: each from the main menu as the player
    /// reaches it, with the server stand-in's replies.
    /// </summary>
    public class JobTests : ScreenReachTest
    {
        // A lottery's open saves the prize table's version in the profile and LotteryNet keeps it for the process: both
        // are forgotten (by reflection, LotteryNet offers no reset) so that the next test, which may keep the loaded
        // profile, loads the table anew.
        public override void Dispose()
        {
            typeof(LotteryNet).GetField("lotteryVersion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LotteryNet.Instance, null);
            PlayKit.ForgetProfile();
            base.Dispose();
        }

        [Fact]
        public void TheFirstTreasureDrawOfANewPrizeTableGivesItsPrizeAndTheBackKeyLeadsToTheMenu()
        {
            StartGame(passedLevels: 10, player => player.specialCurrencyCount = 100);
            Tap("lotteryBtn");
            WaitText("PELRIMEXLottery(Clone)/btn1/num", "寻宝1次");
            Tap("PELRIMEXLottery(Clone)/btn1");

            // The draw's prize is known from the table of this first open (it was saved only for the next open).
            Assert.True(ServerFixture.RunUntil(() => IsOpen("PELRIMEXRewardDialogMgr(Clone)/mRewardDialogUI")));
            Tap("PELRIMEXLottery(Clone)/Back");
            Assert.True(IsOpen("mWndCharacterSelectUI"));
        }

        [Fact]
        public void AFinishedAchievementIsClaimedForItsPoints()
        {
            StartGame(player: player => player.AddAchieveCount(eAchievementType.eAchievementType_SingGameDistanceCount, 1000));
            Tap("mGoodyBagBtn");
            Tap("mAchieveCheckbox");
            Tap("AchieveItem(Clone)/mClaimedBtn");   // the finished one sorts first

            Assert.True(GameProfile.SharedInstance.Player.nAchieveScore > 0);
        }

        [Fact]
        public void AnUnlockedCharactersThemeIsBoughtWithItsDiamonds()
        {
            StartGame(player: player => player.specialCurrencyCount = 150);
            Tap("mCharBtn");
            Tap("mCharacterThemeList/1");
            Tap("mCharacterThemeInfo/mPurchaseCollider");

            Assert.True(CharacterThemeData.Instance.hasCurrentTheme(7011));
            Assert.Equal(50, GameProfile.SharedInstance.Player.specialCurrencyCount);
            Assert.Equal("50", Text("mPlayBgMgr/mDiamondLabel"));
            // Saved with the purchase: a new start reads the theme and the balance back.
            PlayKit.ForgetProfile();
            Assert.Equal(50, GameProfile.SharedInstance.Player.specialCurrencyCount);
            Assert.True(CharacterThemeData.Instance.hasCurrentTheme(7011));
        }

        [Fact]
        public void AnUnlockInTheCharacterScreenLeavesTheChosenCharacterActive()
        {
            StartGame(player: player => player.specialCurrencyCount = 180);
            PlayerStats me = GameProfile.SharedInstance.Player;
            // The menu's carousel: 1002 bought on its page becomes active; back on 1001's page, 1001 is chosen.
            Tap("mCharacterRootHandle/mNextRoleBtn");
            Run(1f);   // the slide: the page left is hidden at its end
            Tap("CharacterSelectInfo(Clone)/mBuyButton");
            Assert.Equal(1002, me.activePlayerCharacter);
            Tap("mCharacterRootHandle/mPreRoleBtn");
            Run(1f);
            Tap("CharacterSelectInfo(Clone)/mSelectButton");
            Assert.Equal(1001, me.activePlayerCharacter);

            // The character screen, on the active one; three pages on, 1004 is unlocked for 120 diamonds.
            Tap("mCharBtn");
            for (int page = 0; page < 3; page++)
            {
                Tap("mPELRIMEXCharacterInfoMainUI/mNextRoleBtn");
                Run(1f);   // the slide
            }
            Assert.Equal("小美", Text("CharacterStore(Clone)/mCharNameLabel"));
            Tap("mLockStateUI/mUnlockBtn");

            Assert.True(GameProfile.SharedInstance.GetActiveCharacterForID(1004).unlocked);
            Assert.Equal(0, me.specialCurrencyCount);
            Assert.Equal(1001, me.activePlayerCharacter);
        }

        [Fact]
        public void TheFirstMenuOfTheDayOffersTheLoginAwardWhichPaysOnce()
        {
            // PlayerInfoNetwork asks for the server's time once a process (a plain static, forgotten here by reflection),
            // and its reply starts the day (RefreshDayData): day 1 of a new player. The notices (common/notices) come in
            // as the first menu opens; the next start shows those it holds.
            typeof(PlayerInfoNetwork).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            StartGame(passedLevels: 1);
            Assert.True(ServerFixture.RunUntil(() => GameProfile.SharedInstance.Player.nContinuousDay == 1
                && ISingleton<AnnouncementManager>.Instance.getActiveItemsByType(2).Count > 0));
            StartGame();
            PlayerStats me = GameProfile.SharedInstance.Player;
            CloseTheNotices();
            Assert.True(IsOpen("mDayAwardMainUI"));

            // Day 1: 300 coins (DayAwardData 50001, PrizeConfigData); the button is off once taken.
            int coins = me.coinCount;
            Tap("mDayAwardMainUI/mAwardButton");
            Assert.Equal(coins + 300, me.coinCount);
            Assert.Equal((coins + 300).ToString(), Text("mPlayBgMgr/mCoinLabel"));
            Assert.False(UICamera.Tap(GameObject.Find("mDayAwardMainUI/mAwardButton")));
            Assert.Equal(coins + 300, me.coinCount);

            // The same day's next start: the notices again, no award window.
            StartGame();
            CloseTheNotices();
            Assert.False(IsOpen("mDayAwardMainUI"));
            Assert.Equal(coins + 300, GameProfile.SharedInstance.Player.coinCount);
        }

        // The notices of the start, text then picture, each closed.
        static void CloseTheNotices()
        {
            Assert.True(ServerFixture.RunUntil(() => IsOpen("AnnouncementTextWindow(Clone)")));
            Tap("AnnouncementTextWindow(Clone)/mCloseBtn");
            Tap("AnnouncementImageWindow(Clone)/mCloseBtn");
        }

        [Fact]
        public void TheRealPrizeLotteryOpensWhileNoOneHasWonYet()
        {
            StartGame(passedLevels: 10);
            TextWriter log = Console.Error;
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                Tap("mEntityLotteryBtn");
                Assert.True(ServerFixture.RunUntil(() => IsOpen("mEntityLotteryMainUI")));
                // The winners' marquee (activity/marquee) answers an empty list.
                Assert.False(ServerFixture.RunUntil(() => errors.ToString().Contains("ArgumentOutOfRangeException"), 2f));
            }
            finally
            {
                Console.SetError(log);
            }
        }

        [Fact]
        public void ThePkBoardListsTheServersRows()
        {
            StartGame(passedLevels: 5);
            Tap("pkBtn");
            Tap("PkPage/ToRankPage");

            Assert.True(ServerFixture.RunUntil(() => IsOpen("rankPage/tabPanel/0")));
            Assert.True(IsOpen("rankPage/Back"));
        }

        [Fact]
        public void ThePkBoardsBackLeadsToThePkPageAsItsButtonDoes()
        {
            StartGame(passedLevels: 5);
            Tap("pkBtn");
            Tap("PkPage/ToRankPage");
            Tap("rankPage/Back");
            // A new player: the name first.
            Assert.True(IsOpen("PKPanel(Clone)/PkPage/setNamePageCS"));
            Tap("setNamePageCS/SetName");
            Assert.True(ServerFixture.RunUntil(() => ISingleton<PVPLogic>.Instance.HasRegisterAccount));

            // Named: the rooms, each from PVPSceneConfig; the first costs 600 coins, which a new player lacks.
            Tap("PkPage/ToRankPage");
            Tap("rankPage/Back");
            Room room = PkPage.Instance.selectRoomPageCS.romms[0];
            Assert.True(room.gameObject.activeInHierarchy);
            Assert.Equal("600", room.cost.text);
            Assert.True(UICamera.Tap(room.bnt));
            Assert.StartsWith("还需600金币", CommonDialogMgr.Instance.mCommonDialogUI.mTipLabel.text);
        }
    }
}
