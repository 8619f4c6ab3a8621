using System;
using System.Collections.Generic;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's network classes (server time, endless board, CD key) against the server stand-in.</summary>
    public class NetworkTests : EngineTest
    {
        readonly Store store = ServerFixture.Server.Store;

        /// <summary>Drops a plain singleton of the game (a static field of its own type), as a new process would have it.</summary>
        static void Forget<T>()
        {
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if (f.FieldType == typeof(T)) f.SetValue(null, null);
        }

        [Fact]
        public void ServerTimeSyncsAndAFailedSyncIsRetried()
        {
            Forget<PlayerInfoNetwork>();
            Forget<PlayerInfoDataMgr>();
            int before = Store.Now;
            PlayKit.LoadTheGame();
            GameController game = GameController.SharedInstance;

            // The scene's own request (NetworkDataDriver); one more sent now could answer after the failed one below.
            Assert.True(ServerFixture.RunUntil(() => PlayerInfoDataMgr.Instance.mIsSynSeverData));
            Assert.InRange(PlayerInfoDataMgr.Instance.SynchroServerTime, before, Store.Now + 30);
            Assert.True(game.IsRefreshDayTime);
            Assert.InRange(game.refreshDayTastTime, 1, 86400);

            // Next start, server down: the time goes back to unsynced and the daily refresh stops.
            Forget<PlayerInfoNetwork>();
            using (ServerFixture.Offline())
            {
                PlayerInfoNetwork.Instance.LoadServerTimeData();
                Assert.True(ServerFixture.RunUntil(() => PlayerInfoDataMgr.Instance.SynchroServerTime == 0));
            }
            Assert.False(game.IsRefreshDayTime);

            // The failed load did not mark the time loaded: the next call syncs.
            PlayerInfoNetwork.Instance.LoadServerTimeData();
            Assert.True(ServerFixture.RunUntil(() => PlayerInfoDataMgr.Instance.SynchroServerTime != 0));
            Assert.True(game.IsRefreshDayTime);
        }

        [Fact]
        public void UploadedEndlessScoreShowsInTheBoardFetchedAfter()
        {
            PlayKit.LoadTheGame();
            Player me;
            lock (store) me = store.Get(PlayerInfoDataMgr.g_Udid);
            int score = me.Endless + 1234;
            EndlessRankNetwork net = ISingleton<EndlessRankNetwork>.Instance;

            net.UpdateEndlessRankData(score, "1004", "run details");
            Assert.True(ServerFixture.RunUntil(() => { lock (store) return me.Endless == score; }));
            List<EndlessRankData> board = null;
            net.ReqEndlessRank(list => board = list);
            // (The menu's own request may answer first, with the board before the upload.)
            Assert.True(ServerFixture.RunUntil(() => board != null && board.Exists(r => r.score == score)));

            EndlessRankData mine = board.Find(r => r.score == score);
            Assert.Equal("1004", mine.roleid);
            Assert.Equal(mine.rank, net.MyRankData.rank);
            Assert.Equal(mine.rank, GameProfile.SharedInstance.MyEndlessRank);
            Assert.Equal(1004, GameProfile.SharedInstance.EndlessHighestCharId);
        }

        [Fact]
        public void CdKeyIsAcceptedOnceAndRefusedTheSecondTime()
        {
            PlayKit.LoadTheGame();
            string key;
            lock (store) key = store.AddCdKey(null);
            PlayerStats player = GameProfile.SharedInstance.Player;
            Prize coins = store.CdKeyPrizes.Find(p => p.Type == 1 && p.Id == 1001), prop = store.CdKeyPrizes.Find(p => p.Type == 2);
            Func<int> props = () => player.mPrewarPropsDataMgr.PrewarPropsListData.Find(d => d.nPropsID == prop.Id)?.nPropsNum ?? -1;
            int coinsBefore = player.coinCount, propsBefore = props();
            CDKeyRedeemMgr cdKey = CDKeyRedeemMgr.Instance;

            // As the settings screen opens it; the player types the key and taps submit.
            cdKey.Open();
            Run(0.1f);
            cdKey.mKeyInput.value = key;
            Assert.True(UICamera.Tap(cdKey.mSubmitBtn));
            Assert.True(ServerFixture.RunUntil(() => !cdKey.gameObject.activeSelf));
            Assert.Equal((coinsBefore + coins.Count, propsBefore + prop.Count), (player.coinCount, props()));

            cdKey.Open();
            Assert.True(UICamera.Tap(cdKey.mSubmitBtn));
            CommonDialogUI ok = CommonDialogMgr.Instance.okUI;
            Assert.True(ServerFixture.RunUntil(() => ok.mTipLabel.text == StringZh.Txt("errorCode_" + Routes.ErrCdKeyUsed)));
            Assert.True(cdKey.gameObject.activeSelf);
            Assert.Equal(coinsBefore + coins.Count, player.coinCount);
        }

        [Fact]
        public void WithTheServerDownTheStartIsQuietAndTheLotteryTellsOfTheNetwork()
        {
            using (ServerFixture.Offline())
            {
                PlayKit.LoadTheGame();
                // The start's lottery data (LotteryMgr.FillLotteryData) fails without the lottery's tip.
                CommonDialogUI ok = CommonDialogMgr.Instance.okUI;
                Assert.False(ServerFixture.RunUntil(() => ok.gameObject.activeInHierarchy && ok.mTipLabel.text == "请先联网，再来抽奖！", 2f));

                LotteryMgr.Instance.Open();
                Assert.True(ServerFixture.RunUntil(() => ok.gameObject.activeInHierarchy && ok.mTipLabel.text == "请先联网，再来抽奖！"));
            }
        }

        [Fact]
        public void WithTheServerDownTheBoardAndTheCdKeyTakeTheirFailurePaths()
        {
            string key;
            lock (store) key = store.AddCdKey(null);
            using (ServerFixture.Offline())
            {
                PlayKit.LoadTheGame();
                int coins = GameProfile.SharedInstance.Player.coinCount;
                CommonDialogUI ok = CommonDialogMgr.Instance.okUI;
                // Opened from the menu's rank button: the board gets no list and the player a network tip.
                EndlessRankNetwork.bIsClickOpenRankUI = true;
                List<EndlessRankData> board = new List<EndlessRankData>();
                ISingleton<EndlessRankNetwork>.Instance.ReqEndlessRank(list => board = list);
                Assert.True(ServerFixture.RunUntil(() => board == null));
                Assert.Null(ISingleton<EndlessRankNetwork>.Instance.MyRankData);
                Assert.Equal("网络异常，请稍后重试！", ok.mTipLabel.text);

                CDKeyRedeemMgr cdKey = CDKeyRedeemMgr.Instance;
                cdKey.Open();
                Run(0.1f);
                cdKey.mKeyInput.value = key;
                Assert.True(UICamera.Tap(cdKey.mSubmitBtn));
                Assert.True(ServerFixture.RunUntil(() => ok.mTipLabel.text == "请先联网，再来兑换激活码！"));
                Assert.True(cdKey.gameObject.activeSelf);
                Assert.Equal(coins, GameProfile.SharedInstance.Player.coinCount);
            }
            lock (store) Assert.False(store.CdKeys[key]);
        }
    }
}
