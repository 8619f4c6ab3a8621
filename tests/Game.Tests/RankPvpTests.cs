using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The endless board as the menu's rank button opens it, with the server stand-in's rows.</summary>
    public class RankPvpTests : EngineTest
    {
        readonly Store store = ServerFixture.Server.Store;

        [Fact]
        public void EndlessBoardShowsTheRowsInRankOrderWithTheOwnRowMarked()
        {
            int mine;
            // The store is edited under its own lock, so these edits happen as one step for any
            // code that takes the same lock.
            lock (store)
            {
                Player me = store.Get(PlayerInfoDataMgr.g_Udid);
                // The score is at least 5000 and keeps any higher saved score. For example, 5000
                // puts the rivals at 5100 and 4900, and their Guid names make each one a new row.
                me.Endless = mine = Math.Max(me.Endless, 5000);
                me.Name = "Me";
                store.Get("above-" + Guid.NewGuid()).Endless = mine + 100;
                store.Get("below-" + Guid.NewGuid()).Endless = mine - 100;
            }
            PlayKit.LoadTheGame();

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
            // With one rival above and one below, the own row can be neither first nor last.
            Assert.InRange(Array.IndexOf(rows, own), 1, rows.Length - 2);
            Assert.Equal("无尽模式排行榜", board.title.text);
        }
    }
}
