using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rank board and a PVP result, through the game's callers (issue 11).</summary>
    public class RankPvpTests : EngineTest
    {
        readonly Store store = ServerFixture.Server.Store;

        static void LoadTheGame()
        {
            Program.RegisterScenes();
            Application.LoadLevel(Program.GameScene);
            Run(0.1f);
        }

        [Fact]
        public void EndlessBoardShowsTheRowsInRankOrderWithTheOwnRowMarked()
        {
            int mine;
            lock (store)
            {
                Player me = store.Get(PlayerInfoDataMgr.g_Udid);
                me.Endless = mine = Math.Max(me.Endless, 5000);
                me.Name = "Me";
                store.Get("above-" + Guid.NewGuid()).Endless = mine + 100;
                store.Get("below-" + Guid.NewGuid()).Endless = mine - 100;
            }
            LoadTheGame();

            Assert.True(UICamera.Tap(GameObject.Find("mEndlessRankBtn")));
            EndlessRankUI board = EndlessRankMgr.Instance.mEndlessRankUI;
            EndlessRankItem[] rows = null;
            Assert.True(ServerFixture.RunUntil(() => (rows = board.root.GetComponentsInChildren<EndlessRankItem>()).Any(r => r.mNameLab.text == "Me")));

            int[] scores = rows.Select(r => int.Parse(r.mScoreLab.text)).ToArray();
            Assert.Equal(scores.OrderByDescending(x => x), scores);
            Assert.Equal("No1", rows[0].mRankSprite.spriteName);
            EndlessRankItem own = Assert.Single(rows, r => r.mBackground.spriteName == "ItemBg2");
            Assert.Equal(("Me", mine.ToString()), (own.mNameLab.text, own.mScoreLab.text));
            Assert.Equal((Array.IndexOf(rows, own) + 1).ToString(), board.mMyRankLab.text);
            Assert.InRange(Array.IndexOf(rows, own), 1, rows.Length - 2);
        }

        [Fact]
        public void PvpResultIsRecordedAndKeptAcrossAReload()
        {
            LoadTheGame();
            new GameObject("Player").AddComponent<GamePlayer>();
            // The search page's tips, as its prefab holds them.
            PkPage.Instance.searchPageCS.tipStr = new[] { "matching", "waiting for the result", "matched" };
            GameProfile.SharedInstance.Player.coinCount = 600;

            // As the search page asks for a rival in room 1 (600 coins), then, with no run in between, as the result
            // screen's back button leaves the run.
            PvpMatchData match = null;
            ISingleton<PVPLogic>.Instance.MatchGame(1, m => match = m);
            Assert.True(ServerFixture.RunUntil(() => match != null));
            Assert.Equal(0, GameProfile.SharedInstance.Player.coinCount);
            Assert.Equal((int)match.pid, PlayerPrefs.GetInt("pvp_pid"));
            int score = match.enemy_score + 100;
            ISingleton<PVPLogic>.Instance.OnExitGame(score, 30);

            // The rival's run had not reached its score yet: the result waits. The server took the commit (the
            // match's pid is cleared only then).
            PvpResultData result = ISingleton<PVPLocalData>.Instance.resultList.Last();
            Assert.Equal(PvpResultData.RESULT_UNKNOW, result.status);
            Assert.True(ServerFixture.RunUntil(() => PlayerPrefs.GetInt("pvp_pid") == 0));

            // A new start reads the record back from the save.
            Engine.Reset();
            PVPLocalData reloaded = ISingleton<PVPLocalData>.Instance;
            PvpResultData kept = reloaded.resultList.Last();
            Assert.Equal((match.pid, match.enemy_name, score, result.status, result.endTimeStamp), (kept.pid, kept.enemy_name, kept.score, kept.status, kept.endTimeStamp));
            Assert.Equal(score, reloaded.getLastScore(1));
        }
    }
}
