using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Menu jobs (lottery, achievements, themes, PK board), each from the main menu as the player reaches it, with the
    /// server stand-in's replies.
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
            WaitText("PELRIMEXLottery(Clone)/mComonObj/btn1/num", "寻宝1次");
            Tap("PELRIMEXLottery(Clone)/mComonObj/btn1");

            // The draw's prize is known from the table of this first open (it was saved only for the next open).
            Assert.True(ServerFixture.RunUntil(() => IsOpen("PELRIMEXRewardDialogMgr(Clone)/mRewardDialogUI")));
            Tap("PELRIMEXLottery(Clone)/mComonObj/Back");
            Assert.True(IsOpen("mWndCharacterSelectUI"));
        }

        [Fact]
        public void TheTopBarsAddCoinsButtonBuysStraightAwayWhereTheServersPayPointsSaySo()
        {
            StartGame();
            PushGiftManager gifts = ISingleton<PushGiftManager>.Instance;
            Assert.True(ServerFixture.RunUntil(() => gifts.showMaxAccountingByAction(Accounting_Prop_Action.Top, Accounting_Prop_Type.Gold)));
            Assert.False(gifts.showMaxAccountingByAction(Accounting_Prop_Action.Shop, Accounting_Prop_Type.Gold));   // the shop still asks first

            // The coin pack's purchase, without the shop in between.
            SkyNetNative.PayNextPurchaseForTest(PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Coin, -1));
            Tap("mAddGlodBtn");
            Assert.True(GameProfile.SharedInstance.Player.coinCount > 0);
            Assert.False(IsOpen("mPELRIMEXShopMainUI"));
        }

        [Fact]
        public void ATrialCardDrawnInTheLotteryMakesItsCharacterTimeLimitedWithItsCountdown()
        {
            // Only the store's trial card (type 4) can come up: LimitCharacterPropConfigData 10031, 阿力 for 72 hours.
            GameServer.Store store = ServerFixture.Server.Store;
            var weights = new Dictionary<GameServer.LotteryPrize, int>();
            lock (store)
            {
                // The server keeps the trial cards drawn before (activity/getLimitRole), and a new one lengthens a running
                // loan (PlayerStats.AddLimitCharacter): this player holds none yet.
                store.Get(PlayerInfoDataMgr.g_Udid).Won.RemoveAll(won => won.Prize.Type == 4);
                foreach (GameServer.LotteryPrize prize in store.Lottery)
                {
                    weights[prize] = prize.Probability;
                    if (prize.Type != 4) prize.Probability = 0;
                }
            }
            try
            {
                StartGame(passedLevels: 10, player => player.specialCurrencyCount = 100);
                Tap("lotteryBtn");
                WaitText("PELRIMEXLottery(Clone)/mComonObj/btn1/num", "寻宝1次");
                Tap("PELRIMEXLottery(Clone)/mComonObj/btn1");
                Assert.True(ServerFixture.RunUntil(() => IsOpen("PELRIMEXRewardDialogMgr(Clone)/mRewardDialogUI")));
            }
            finally
            {
                lock (store)
                {
                    foreach (KeyValuePair<GameServer.LotteryPrize, int> weight in weights) weight.Key.Probability = weight.Value;
                }
            }
            CharacterStats ali = GameProfile.SharedInstance.GetActiveCharacterForID(1003);
            Assert.True(ali.limited && !ali.unlocked);

            // Its page counts the time down.
            Tap("PELRIMEXLottery(Clone)/mComonObj/Back");
            Tap("mCharBtn");
            for (int page = 0; page < 8 && !IsOpen("mLimitRestTime"); page++)
            {
                Tap("mPELRIMEXCharacterInfoMainUI/mNextRoleBtn");
                Run(1f);
            }
            Assert.StartsWith("有效时间:[FFFF00]71:59:", Text("mLimitRestTime"));
        }

        [Fact]
        public void ThePrizeActivitysCharacterPackOpensFromTheMenuAndItsBuyAnswersUnpaid()
        {
            StartGame();
            Assert.True(ServerFixture.RunUntil(() => IsOpen("mPrizeActivityBtn")));
            Tap("mPrizeActivityBtn");
            Assert.Equal("小月礼包", Text("titleSpt"));   // the pack's Item row names 小月's gift (CharacterInitData 1008)

            Tap("mBuyBtn");
            Tap("mYesBtn");   // no pay point for packs: the price is asked first
            Run(0.1f);
            Assert.False(GameProfile.SharedInstance.GetActiveCharacterForID(1008).unlocked);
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
        public void TheOldStoreWindowShowsWhenItsManagerOpensItAndHidesWhenItClosesIt()
        {
            StartGame();
            WndStoreUI store = WndStoreUIMgr.Instance.mWndStoreUI;
            WndStoreUIMgr.Instance.OpenWndStoreUI();
            Assert.True(store.gameObject.activeSelf);
            WndStoreUIMgr.Instance.CloseWndStoreUI();
            Assert.False(store.gameObject.activeSelf);
        }

        [Fact]
        public void TheNextDaysTaskOnTheRowOfAClaimedOneIsClaimedThere()
        {
            StartGame();
            DayTaskDataMgr tasks = GameProfile.SharedInstance.Player.mDayTaskDataMgr;
            LoadConfigMgr.Instance.LoadDicDayTaskData();   // the day's draw, as RefreshDayData makes it
            tasks.RefreshData();
            Finish(tasks.UnFinshDayTaskDatas[0]);
            Tap("mGoodyBagBtn");
            Tap("mDaytaskCheckbox");
            Tap("DayTaskItem(Clone)/mClaimedBtn");   // the finished one sorts first; claimed, its row goes last
            Assert.Single(tasks.FinshDayTaskDatas);

            // A new day draws new tasks; finished, each row offers its claim.
            tasks.RefreshData();
            tasks.UnFinshDayTaskDatas.ForEach(Finish);
            Tap("mAchieveCheckbox");
            Tap("mDaytaskCheckbox");
            DayTaskItem[] rows = GameObject.Find("mDayTaskMainUI").GetComponentsInChildren<DayTaskItem>();
            Assert.Equal(tasks.UnFinshDayTaskDatas.Count, rows.Length);
            Assert.All(rows, row => Assert.True(row.mClaimedBtn.activeSelf && row.mClaimedBtn.GetComponent<UIButton>().isEnabled));
        }

        static void Finish(DayTaskBaseData task)
        {
            task.nCurrentTimes = task.nTotleTimes;
            task.eTaskState = eDayTaskState.eDayTaskState_Finsh;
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
        public void TheExpiryPanelOfATimeLimitedCharacterTheServerNoLongerListsClosesWhole()
        {
            StartGame(player: player => GameProfile.SharedInstance.Characters[1].MarkedAsLimited(GameServer.Store.Now + 3600, false));
            Assert.True(ServerFixture.RunUntil(() => IsOpen("mLimitObj/OnClose")));
            GameObject panel = GameObject.Find("LimitCharacterOutOfDataInfoPanel(Clone)");
            Tap("mLimitObj/OnClose");

            Assert.False(GameProfile.SharedInstance.Characters[1].limited);
            // (read without GetComponent, which adds a missing component to a placeholder)
            Assert.DoesNotContain(panel.GetComponentsInChildren<Component>(), c => c is UILabel || c is Program.PrefabButton);
        }

        [Fact]
        public void BuyingTheFirstOfTwoExpiredTimeLimitedCharactersLeavesTheSecondOnesPanelOpen()
        {
            StartGame(player: player =>
            {
                player.specialCurrencyCount = 400;
                foreach (CharacterStats c in GameProfile.SharedInstance.Characters)
                    if (c.characterId == 1004 || c.characterId == 1005) c.MarkedAsLimited(GameServer.Store.Now + 3600, false);
                player.activePlayerCharacter = 1005;
            });
            Assert.True(ServerFixture.RunUntil(() => IsOpen("mLimitObj/OnPurchase")));
            // Paid with diamonds at once: the success callback runs inside the purchase and shows 1005's panel.
            Tap("mLimitObj/OnPurchase");

            Assert.True(GameProfile.SharedInstance.GetActiveCharacterForID(1004).unlocked);
            Assert.True(IsOpen("mLimitObj/OnClose"));
            Tap("mLimitObj/OnClose");
            Assert.Equal(GameProfile.SharedInstance.Characters[0].characterId, GameProfile.SharedInstance.Player.activePlayerCharacter);
        }

        [Fact]
        public void ARealPrizeTheServerKeepsIsListedInTheWonPrizesOfTheRealPrizeLottery()
        {
            StartGame(passedLevels: 10);
            // A real prize this player won, which the server keeps (activity/getshiwu), as a draw records it.
            GameServer.Store store = ServerFixture.Server.Store;
            lock (store) store.Get(PlayerInfoDataMgr.g_Udid).Won.Add(new GameServer.Won(new GameServer.Prize(6, 1, 1, "充电宝"), GameServer.Store.Now));
            Tap("mEntityLotteryBtn");
            Assert.True(ServerFixture.RunUntil(() => IsOpen("mEntityLotteryMainUI/mAwardCheckBtn")));
            Assert.False(IsOpen("AwardButton") || IsOpen("btn1"));   // the treasure lottery's tabs and draws hidden
            Tap("mEntityLotteryMainUI/mAwardCheckBtn");

            WaitText("mEntityAwardCheckPanel/mLotterys/0/itemName", "充电宝");
            Assert.False(IsOpen("mEntityAwardCheckPanel/mLotterys/1"));
            Assert.False(IsOpen("mEntityAwardCheckPanel/mNoAwardTip"));
        }

        [Fact]
        public void TheRealPrizeLotterysSingleDrawButtonTakesTheSingleDrawWhenTheServerSendsTheTwelveDrawsFirst()
        {
            GameServer.Store store = ServerFixture.Server.Store;
            int[] buttons = store.LotteryButtons[3];
            lock (store) store.LotteryButtons[3] = new[] { 12, 10, 1, 1 };
            try
            {
                StartGame(passedLevels: 10);
                Tap("mEntityLotteryBtn");
                Assert.True(ServerFixture.RunUntil(() => IsOpen("mEntityLotteryMainUI/mAwardCheckBtn")));
                EntityAwardMainUI lottery = GameObject.Find("mEntityLotteryMainUI").GetComponent<EntityAwardMainUI>();
                Assert.Equal(1, lottery.mOneLotteryBtn.info.cost_count);
                Assert.Equal(10, lottery.mMoreLotteryBtn.info.cost_count);
            }
            finally
            {
                lock (store) store.LotteryButtons[3] = buttons;
            }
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
