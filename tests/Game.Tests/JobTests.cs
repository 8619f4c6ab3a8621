using System.Collections.Generic;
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
        // A draw saves the prize table's version in the profile and LotteryNet keeps it for the process: it is
        // forgotten (by reflection, LotteryNet offers no reset) so that the next test's fresh profile loads the table anew.
        public override void Dispose()
        {
            typeof(LotteryNet).GetField("lotteryVersion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LotteryNet.Instance, null);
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
                WaitText("PELRIMEXLottery(Clone)/btn1/num", "寻宝1次");
                Tap("PELRIMEXLottery(Clone)/btn1");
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
            Tap("PELRIMEXLottery(Clone)/Back");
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
        public void AnUnlockedCharactersThemeIsBoughtWithItsDiamonds()
        {
            StartGame(player: player => player.specialCurrencyCount = 150);
            Tap("mCharBtn");
            Tap("mCharacterThemeList/1");
            Tap("mCharacterThemeInfo/mPurchaseCollider");

            Assert.True(CharacterThemeData.Instance.hasCurrentTheme(7011));
            Assert.Equal(50, GameProfile.SharedInstance.Player.specialCurrencyCount);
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
    }
}
