using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RunTests : EngineTest
    {
        const string Coin = "NonPathModels/NewPickItem/Coin";
        static readonly Vector2 Left = new Vector2(-1f, 0f), Right = new Vector2(1f, 0f), Up = new Vector2(0f, 1f), Down = new Vector2(0f, -1f);

        public override void Dispose()
        {
            TrackBuilder.DoStraightTrackPiece = false;
            base.Dispose();
        }

        [Fact]
        public void AnEndlessRunFromTheMenuRunsOnTheTrackAndEndsThroughTheResurrectOfferInItsResultAndBackAtTheMenu()
        {
            GamePlayer player = RunKit.StartEndlessRun();
            GameController game = GameController.SharedInstance;

            // The start piece's coins lie in the runner's lane; then a swipe changes lane and one jumps.
            Run(0.5f);
            Assert.True(player.CoinCountTotal > 0);
            RunKit.Swipe(Left);
            Assert.Equal(GameModeSubwayRoad.Left, game.CurrentPlayerAimLocation);
            RunKit.Swipe(Up);
            Assert.True(player.IsJumping);

            // Distance and score grow while the track is kept built ahead of the runner and cleared behind it.
            Run(2f);
            Assert.True(game.DistanceTraveled > 40f, "distance " + game.DistanceTraveled);
            Assert.True(player.Score > 0);
            int ahead = 0, behind = 0;
            for (TrackPiece piece = player.OnTrackPiece.NextTrackPiece; piece != null; piece = piece.NextTrackPiece) ahead++;
            for (TrackPiece piece = player.OnTrackPiece.PreviousTrackPiece; piece != null; piece = piece.PreviousTrackPiece) behind++;
            Assert.Equal(TrackBuilder.SharedInstance.PiecesAhead, ahead);
            Assert.InRange(behind, 0, TrackBuilder.SharedInstance.PiecesBehind);

            // HP runs out as the runner runs and hits what is in its way; death brings the resurrect offer.
            Assert.True(player.mPlayerCurrentBlood < player.mPlayerMaxBlood);
            Assert.True(RunKit.Frames(() => player.IsDead, 150f), "still alive with " + player.mPlayerCurrentBlood + " HP");
            WndResurrectUI offer = WndResurrectUIMgr.Instance.mWndResurrectUI;
            Assert.True(RunKit.Frames(() => offer.gameObject.activeSelf, player.DeathShowTime + 0.5f));

            // Refused, it leads to the result: the run's score with the character's bonus, the new best score.
            int score = player.Score;
            int total = LevelResultMainUI.GetTotalScore(LevelResultMainUI.AddScorePercent(), score);
            Assert.True(total > score);
            Assert.Equal(360000, LevelResultMainUI.GetTotalScore(2000, 300000));   // a long run's score with a 20% bonus
            Run(0.1f);
            Assert.True(UICamera.Tap(offer.mCloseBtn));
            LevelResultMainUI result = LevelResultUIMgr.Instance.mLevelResultUI;
            Assert.True(RunKit.Frames(() => result.totalScoreLabel.text == total.ToString(), 3f), "result shows " + result.totalScoreLabel.text);
            Assert.False(offer.gameObject.activeSelf);
            Assert.False(game.IsGameStarted);
            Assert.Equal(total, GameProfile.SharedInstance.Player.endlessBestScore);

            // Back at the menu, which shows it.
            Assert.True(UICamera.Tap(result.BackBtn));
            Run(0.5f);
            WndCharacterSelectUI menu = WndCharacterSelectUIMgr.Instance.mWndCharacterSelectUI;
            Assert.True(menu.gameObject.activeInHierarchy);
            Assert.False(result.gameObject.activeSelf);
            Assert.Equal(total.ToString(), menu.transform.Find("mHighScore").GetComponent<UILabel>().text);
        }

        [Fact]
        public void SwipesMoveTheRunnerOneLaneAtATimeAndNotPastTheOuterLanes()
        {
            GamePlayer player = RunKit.StartEndlessRun(straightTrack: true);
            GameController game = GameController.SharedInstance;
            // Lanes lie along the runner's right.
            Vector3 right = player.transform.right;
            float middle = Vector3.Dot(player.transform.position, right);

            RunKit.Swipe(Left);
            RunKit.Swipe(Left);
            Assert.Equal(GameModeSubwayRoad.Left, game.CurrentPlayerAimLocation);
            Run(0.5f);
            Assert.Equal(middle - TrackPiece.MaxHorzOffset, Vector3.Dot(player.transform.position, right), 1);

            RunKit.Swipe(Right);
            Assert.Equal(GameModeSubwayRoad.Middle, game.CurrentPlayerAimLocation);
            RunKit.Swipe(Right);
            RunKit.Swipe(Right);
            Assert.Equal(GameModeSubwayRoad.Right, game.CurrentPlayerAimLocation);
            Run(0.5f);
            Assert.Equal(middle + TrackPiece.MaxHorzOffset, Vector3.Dot(player.transform.position, right), 1);
        }

        [Fact]
        public void ACoinInTheRunnersWayCountsOneCoinAndItsValueInTheScore()
        {
            GamePlayer player = RunKit.StartEndlessRun(straightTrack: true);
            RunKit.Swipe(Left);   // off the middle lane, where the straight pieces' coins lie
            Run(0.5f);
            int coins = player.CoinCountTotal, score = player.Score;

            GameObject coin = RunKit.PutAhead(Coin, 4f, 0.5f);
            Assert.True(RunKit.Frames(() => !coin.activeSelf, 1f));
            Assert.Equal(coins + 1, player.CoinCountTotal);
            int value = PropDataMgr.Instance.GetPropBaseData(coin.GetComponent<MyBonusItem>().nPropID).nPropFunctionValue;
            Assert.Equal(10, value);
            Assert.InRange(player.Score - score, value, value + 10);   // and the few metres run meanwhile
        }

        [Fact]
        public void AnObstacleHitCostsHPAndPushesTheRunnerAsideAndAHitWithTheLastHPEndsTheRunInTheResurrectOffer()
        {
            GamePlayer player = RunKit.StartEndlessRun(straightTrack: true);
            GameController game = GameController.SharedInstance;
            int hp = player.mPlayerCurrentBlood, crashes = player.mCrashNum;

            RunKit.ObstacleAhead(ObstacleTypeItem.pelrimex_tong_prefab, 4f);
            Assert.True(RunKit.Frames(() => player.mCrashNum == crashes + 1, 1f));
            Assert.InRange(hp - player.mPlayerCurrentBlood, player.ObstacleHurtBase, player.ObstacleHurtBase + 10);
            Assert.Equal(GameModeSubwayRoad.Left, game.CurrentPlayerAimLocation);
            Assert.False(player.IsDead);

            // Past the short invincibility after a hit, a runner with less HP than a hit costs dies of the next.
            Run(2f);
            player.mPlayerCurrentBlood = player.ObstacleHurtBase / 2;
            RunKit.ObstacleAhead(ObstacleTypeItem.pelrimex_tong_prefab, 4f);
            Assert.True(RunKit.Frames(() => player.IsDead, 1f));
            Assert.Equal(crashes + 2, player.mCrashNum);
            Assert.Equal(0, player.mPlayerCurrentBlood);
            Assert.True(RunKit.Frames(() => WndResurrectUIMgr.Instance.GetIsActive(), player.DeathShowTime + 0.5f));

            // A drink brings the runner back with a refill of its missing HP, paid as it runs: 5 a
            // metre, less the fraction that each payout drops (a drop picked up meanwhile adds its own).
            GameProfile.SharedInstance.Player.resurgenceEnergy = 1;
            Run(0.1f);
            Assert.True(UICamera.Tap(WndResurrectUIMgr.Instance.mWndResurrectUI.mResurrectBtn));
            float revived = game.DistanceTraveled;
            Run(1f);
            int refill = (int)(5 * (game.DistanceTraveled - revived));
            Assert.InRange(player.mPlayerMaxBlood - player.mResurrectAddBlood, refill * 3 / 4, refill);
        }

        [Fact]
        public void AJumpClearsALowBarrierASlidePassesUnderAHighBarAndRunningOnHitsIt()
        {
            GamePlayer player = RunKit.StartEndlessRun(straightTrack: true);
            int crashes = player.mCrashNum;

            RunKit.ObstacleAhead(ObstacleTypeItem.pelrimex_guangc_daoju01_prefab, 6f);
            RunKit.Swipe(Up);
            Run(1f);
            Assert.Equal(crashes, player.mCrashNum);

            RunKit.ObstacleAhead(ObstacleTypeItem.pelrimex_guangc_daoju02_prefab, 6f);
            RunKit.Swipe(Down);
            Assert.True(player.IsSliding);
            Run(0.5f);
            Assert.Equal(crashes, player.mCrashNum);

            Run(1f);
            RunKit.ObstacleAhead(ObstacleTypeItem.pelrimex_guangc_daoju02_prefab, 6f);
            Run(0.5f);
            Assert.Equal(crashes + 1, player.mCrashNum);
        }

        [Fact]
        public void AStrengthPotionBoughtBeforeAnEndlessRunAddsItsPointsToTheHpCap()
        {
            // 强壮药水 (prop 1002, effect 3: "体力上限提高#点", 300), bought on the prewar screen for 800 coins.
            GameProfile.SharedInstance.Player.AddItem(1001, 800, string.Empty);
            GamePlayer player = RunKit.StartEndlessRun(prewar: screen =>
            {
                Engine.Run(0.1f, Program.Dt);
                PELRIMEXPrewarPropsItem potion = System.Array.Find(screen.GetComponentsInChildren<PELRIMEXPrewarPropsItem>(), row => row.mNameLabel.text == "[fff000]强壮药水[-]");
                Assert.True(UICamera.Tap(potion.mBuyBtn));
            });

            Assert.Equal(1300, player.mPlayerMaxBlood);
            Assert.Equal(1, player.mScorAddition);   // one prop used, counted once
            Assert.Equal("1300/1300", GameObject.Find("mHeadHpLabel").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ABridgesNpcThrowsItsWatermelonOntoTheBridgeAsTheRunnerComesNear()
        {
            GamePlayer player = RunKit.StartEndlessRun(straightTrack: true);
            Transform runner = player.transform;

            // A bridge piece as the track builder spawns one, ahead of the runner: it places its NPC and the NPC's
            // watermelon (ReadlyRoadText), to land at the bridge's (0, 0, 18).
            TrackPiece bridge = TrackPiece.InstantiateTrackPiece(TrackPiece.PieceType.kTPBridge);
            bridge.transform.position = runner.position + runner.forward * 25f;
            bridge.transform.rotation = runner.rotation;
            ObstacleThrow watermelon = bridge.GetComponentInChildren<ObstacleThrow>();
            Assert.StartsWith("ThrowXigua", watermelon.name);
            Run(0.1f);
            Transform lobbed = watermelon.transform.Find("MyChild");
            Assert.False(lobbed.gameObject.activeSelf);

            // Within 30 m the NPC throws; the watermelon flies from its hand and lands.
            Assert.True(RunKit.Frames(() => lobbed.gameObject.activeSelf, 3f));
            Vector3 landing = bridge.transform.TransformPoint(new Vector3(0f, 0f, 18f));
            Assert.True(Vector3.Distance(watermelon.transform.position, landing) > 1f);
            Assert.True(RunKit.Frames(() => Vector3.Distance(watermelon.transform.position, landing) < 0.01f, 2f));
            // It lies in the runner's lane, to jump: running on, the runner hits it.
            int crashes = player.mCrashNum;
            Assert.True(RunKit.Frames(() => player.mCrashNum > crashes, 3f));

            // The piece goes back to its pool with its NPC; the next bridge takes the same NPC, which throws again.
            ObstacleFire npc = bridge.GetComponentInChildren<ObstacleFire>();
            bridge.Despawn();
            TrackPiece next = TrackPiece.InstantiateTrackPiece(TrackPiece.PieceType.kTPBridge);
            next.transform.position = runner.position + runner.forward * 25f;
            next.transform.rotation = runner.rotation;
            Assert.Same(npc, next.GetComponentInChildren<ObstacleFire>());
            Run(0.1f);
            lobbed = next.GetComponentInChildren<ObstacleThrow>().transform.Find("MyChild");
            Assert.True(RunKit.Frames(() => lobbed.gameObject.activeSelf, 3f));
        }

        [Fact]
        public void ARoadblockThatMovesAlongTheTrackTakesEachPathSegmentInTurnAndGoesOnToTheNextPiece()
        {
            TrackPiece first = new GameObject("first").AddComponent<TrackPiece>();
            TrackPiece second = new GameObject("second").AddComponent<TrackPiece>();
            first.GeneratedPath = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 5f), new Vector3(5f, 0f, 10f) };
            second.GeneratedPath = new List<Vector3> { new Vector3(5f, 0f, 10f), new Vector3(10f, 0f, 10f) };
            first.NextTrackPiece = second;
            second.PreviousTrackPiece = first;
            RoadblockAinmationControl block = new GameObject("block").AddComponent<RoadblockAinmationControl>();
            FieldInfo dir = typeof(RoadblockAinmationControl).GetField("mMoveDir", BindingFlags.NonPublic | BindingFlags.Instance);

            // The player's way: the first piece's two segments, then the next piece's.
            block.mOnTrackPiece = first;
            block.mMoveForPlayer = eMoveForPlayer.eMoveForPlayer_Same;
            Vector3[] ahead = { Vector3.forward, new Vector3(1f, 0f, 1f).normalized, Vector3.right };
            foreach (Vector3 expected in ahead)
            {
                block.CalculateMove();
                Assert.Equal(expected, (Vector3)dir.GetValue(block));
            }
            Assert.Same(second, block.mOnTrackPiece);

            // Against it: back along the second piece's segment, then the first piece's last segment and its first.
            block.mMoveForPlayer = eMoveForPlayer.eMoveForPlayer_Reverse;
            Vector3[] back = { Vector3.left, new Vector3(-1f, 0f, -1f).normalized, Vector3.back };
            foreach (Vector3 expected in back)
            {
                block.CalculateMove();
                Assert.Equal(expected, (Vector3)dir.GetValue(block));
            }
            Assert.Same(first, block.mOnTrackPiece);
        }
    }
}
