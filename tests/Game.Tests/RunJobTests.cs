using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs inside a run and around it, as a player reaches them.</summary>
    public class RunJobTests : ScreenReachTest
    {
        public override void Dispose()
        {
            TrackBuilder.DoStraightTrackPiece = false;
            base.Dispose();
        }

        [Fact]
        public void TheRunsSkillButtonsGetReadyAfterTheirCooldownAndATapPaysAndFiresTheSkill()
        {
            PlayKit.ForgetProfile();   // no prewar sprint left by the test before: the cooldown runs from the start
            GameProfile.SharedInstance.Player.coinCount = 10000;
            GamePlayer player = RunKit.StartEndlessRun(straightTrack: true);
            // A button for each skill of the endless mode (ingameSkillEffectValue); the shield is the first.
            CommonSkillBtn shield = SkillBtnMgr.Instance.mIngameBtnMainUI.mCommonSkillBtnList[0];
            Assert.True(shield.gameObject.activeInHierarchy);
            Assert.False(UICamera.Tap(shield.mSkillBtn));

            Run(11f);   // its cooldown, 10 s
            int gems = GameProfile.SharedInstance.Player.specialCurrencyCount;
            GameProfile.SharedInstance.Player.specialCurrencyCount = gems + 2;
            Assert.True(UICamera.Tap(shield.mSkillBtn));
            Run(0.2f);
            Assert.Equal(gems, GameProfile.SharedInstance.Player.specialCurrencyCount);   // its first use costs 2 gems
            Assert.True(GameController.SharedInstance.IsPowerActive());
            Assert.False(UICamera.Tap(shield.mSkillBtn));   // cooling down again
        }

        [Fact]
        public void TheBlindBoxBoughtBeforeARunGivesOneOfItsPrizes()
        {
            StartGame(passedLevels: 10, p => p.specialCurrencyCount = 100);
            Tap("mStartGameBtn");
            PELRIMEXPrewarPropsItem box = null;
            foreach (PELRIMEXPrewarPropsItem item in PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.GetComponentsInChildren<PELRIMEXPrewarPropsItem>())
                if (item.mNameLabel.text.Contains("超人宝箱")) box = item;
            PlayerStats player = GameProfile.SharedInstance.Player;
            int coins = player.coinCount, energy = player.energyCount;

            Assert.True(UICamera.Tap(box.mBuyBtn));
            Run(3f);

            // 10 gems paid; the prize (MysteryBoxProp's second row): 500 coins, 5 gems or 2 energy, or a start sprint.
            int gems = player.specialCurrencyCount - 90;
            Assert.True(player.coinCount - coins == 500 || gems == 5 || player.energyCount - energy == 2 || player.GetItemNum(1004) > 0,
                "coins " + (player.coinCount - coins) + " gems " + gems + " energy " + (player.energyCount - energy));
        }

        [Fact]
        public void AMysteryBoxComesInAnEndlessRunAndItsCatchIsCounted()
        {
            GamePlayer player = RunKit.StartEndlessRun(straightTrack: true);
            MovingBoxMgr boxes = MovingBoxMgr.ShareInstance;
            player.mPlayerMaxBlood = player.mPlayerCurrentBlood = 100000;   // no HP runs out on the way (it drains with the distance)
            RunKit.Swipe(new Vector2(-1f, 0f));   // from the left lane the box comes in the middle one

            // After BoxApearIntervalTime a box runs up beside the runner, and the HUD says so.
            Assert.True(RunKit.Frames(() => boxes.BoxInstanceCount == 1, boxes.BoxApearIntervalTime));
            GameObject shown = GameObject.Find("mEnemyShowLabel");
            Assert.True(shown.activeInHierarchy);
            Assert.Equal("mysteryBoxShow", shown.GetComponent<UISprite>().spriteName);

            // In its lane, once it has dodged twice, the runner catches it.
            RunKit.Swipe(new Vector2(1f, 0f));
            Assert.True(RunKit.Frames(() => boxes.CatchCount == 1, 20f));
            Assert.Equal(0, boxes.BoxInstanceCount);
            Assert.False(player.IsDead);
        }

        /// <summary>From the menu to the run of level 300000 + `number` (the ones before passed), its start tip touched away.</summary>
        static GamePlayer StartLevel(int number)
        {
            StartGame(passedLevels: number - 1);
            Tap("mLevelModeBtn");
            PELRIMEXLevelMapItemMgr map = PELRIMEXLevelMapMgr.Instance.mLevelMapMainUI.mMapItemMgr;
            Assert.True(UICamera.Tap(map.mDragRoot[0].GetChild(number - 1).GetComponent<PELRIMEXLevelMapItem>().mBackBtn.gameObject));
            Run(0.5f);
            Assert.Equal(300000 + number, GameLevelMgr.SharedInstance.LevelToPlay);
            Tap("NormalPassBtn");
            Assert.True(RunKit.Frames(() => GameController.SharedInstance.IsWaitLevelStart, 15f));
            RunKit.Swipe(new Vector2(0f, 1f));
            return GamePlayer.SharedInstance;
        }

        /// <summary>Runs level 300004 (stairs, the long jump 35, the zip line 44, the mine 28 1 12 1, its ledges, 1 29) to the first piece of the kind.</summary>
        static GamePlayer RunLevel300004To(TrackPiece.PieceType type)
        {
            GamePlayer player = StartLevel(4);
            player.mPlayerMaxBlood = player.mPlayerCurrentBlood = 100000;   // no HP runs out on the way
            Assert.True(RunKit.Frames(() => player.OnTrackPiece != null && player.OnTrackPiece.TrackType == type, 30f));
            return player;
        }

        /// <summary>
        /// The coins taken, with the drops: where the server's drop event is on, a piece's coin group may lay a level
        /// drop in one coin's place (TrackPiece.PackageTrackpieceData, at the level's DropRateConfig rate).
        /// </summary>
        static int CoinsAndDrops(GamePlayer player)
        {
            return player.CoinCountTotal + player.RDropCount;
        }

        [Fact]
        public void TheLongJumpPiecesSpringboardBouncesTheRunnerGlidingOverItThroughItsCoins()
        {
            GamePlayer player = RunLevel300004To(TrackPiece.PieceType.kTPJumpOverLong);
            int coins = CoinsAndDrops(player);
            Assert.True(RunKit.Frames(() => player.IsLongBounce, 0.5f));   // its springboard_three, LongBounceLenght 10
            Assert.True(RunKit.Frames(() => player.OnTrackPiece.TrackType != TrackPiece.PieceType.kTPJumpOverLong, 3f));
            Assert.True(player.IsJumping && player.transform.position.y > -0.5f, "y " + player.transform.position.y);
            Assert.True(RunKit.Frames(() => !player.IsJumping, 3f));
            Assert.False(player.IsLongBounce || player.IsDead);
            Assert.Equal(coins + 3, CoinsAndDrops(player));
        }

        [Fact]
        public void AJumpAtTheZipLinesTakeOffHangsTheRunnerFromTheWireToTheEndThroughItsHighCoins()
        {
            GamePlayer player = RunLevel300004To(TrackPiece.PieceType.kTPZipLine);
            int coins = CoinsAndDrops(player);
            Assert.True(RunKit.Frames(() => player.currentSegment >= 3, 3f));
            RunKit.Swipe(new Vector2(0f, 1f));
            Assert.True(player.IsHangingFromWire);
            Assert.True(RunKit.Frames(() => !player.OnTrackPiece.IsAZipLine, 5f));
            Assert.Equal(coins + 5, CoinsAndDrops(player));   // along the wire, 4 up
            Assert.False(player.IsHangingFromWire);
            Assert.Equal(Vector3.zero, player.CharacterModelx.transform.localPosition);

            // Off the wire the run goes on, and the next take-off can be jumped to again.
            Assert.True(player.JumpToSecondFloor());
        }

        [Fact]
        public void TheMineIsRiddenInACartLeaningToEachLedgesFloorAndACartNotLeaningToItFalls()
        {
            // Into the mine from the right lane: the cart keeps to the track's middle, where show lists its bar.
            GamePlayer player = StartLevel(4);
            player.mPlayerMaxBlood = player.mPlayerCurrentBlood = 100000;
            Assert.True(RunKit.Frames(() => player.OnTrackPiece != null && player.OnTrackPiece.NextTrackPiece.TrackType == TrackPiece.PieceType.kTPMineEntrance, 30f));
            RunKit.Swipe(new Vector2(1f, 0f));
            Assert.True(RunKit.Frames(() => player.IsOnMineCart, 3f));
            string shown = Program.Show();
            Assert.Contains("runner in a cart, leaning right;", shown);
            Assert.Contains("m  middle  obstacle pelrimex_guangc_daoju02_prefab: slide", shown);

            // Leaning left; on its slide-under piece (12) a slide in the cart is a duck that passes the bar.
            RunKit.Swipe(new Vector2(-1f, 0f));
            RunKit.Swipe(new Vector2(-1f, 0f));
            Assert.True(RunKit.Frames(() => player.OnTrackPiece.TrackType == TrackPiece.PieceType.kTPMineSlideUnder, 5f));
            int crashes = player.mCrashNum;
            RunKit.Swipe(new Vector2(0f, -1f));
            Assert.True(player.IsDucking);
            // The road's ledges (37 8 36, 39 9 38): leaning left it rides the left one, then leaning right the right one.
            Assert.True(RunKit.Frames(() => player.OnTrackPiece.TrackType == TrackPiece.PieceType.kTPMineLedgeLeftEnd, 8f));
            RunKit.Swipe(new Vector2(1f, 0f));
            RunKit.Swipe(new Vector2(1f, 0f));
            Assert.True(RunKit.Frames(() => player.OnTrackPiece.TrackType == TrackPiece.PieceType.kTPMineExit, 10f));
            Assert.Equal(crashes, player.mCrashNum);
            Assert.False(player.IsOnMineCart || player.IsDead);

            // A cart in the middle falls off the left ledge.
            player = RunLevel300004To(TrackPiece.PieceType.kTPMineLedgeLeftStart);
            Assert.True(RunKit.Frames(() => player.IsDead, 3f));
            Assert.Equal(DeathTypes.MineLedge, player.DeathType);
            Assert.False(player.IsOnMineCart);
        }

        [Fact]
        public void AJumpOnAnOpenLedgeLandsOnItsFloorSideAndFallsOnTheOther()
        {
            // Level 300005's right ledge (17 16 27, floor on the right), jumped in the right lane, then in the left one.
            foreach (bool floor in new[] { true, false })
            {
                GamePlayer player = StartLevel(5);
                player.mPlayerMaxBlood = player.mPlayerCurrentBlood = 100000;
                Assert.True(RunKit.Frames(() => player.OnTrackPiece != null && player.OnTrackPiece.NextTrackPiece.TrackType == TrackPiece.PieceType.kTPLedgeRightStart, 20f));
                RunKit.Swipe(new Vector2(floor ? 1f : -1f, 0f));
                Assert.True(RunKit.Frames(() => player.OnTrackPiece.TrackType == TrackPiece.PieceType.kTPLedgeRightStart, 5f));
                RunKit.Swipe(new Vector2(0f, 1f));
                Assert.True(RunKit.Frames(() => player.IsDead || player.OnTrackPiece.TrackType == TrackPiece.PieceType.kTPLedgeRightEnd, 4f));
                Assert.Equal(!floor, player.IsDead);
                if (floor) Assert.False(player.IsJumping);
                else Assert.Equal(DeathTypes.Ledge, player.DeathType);
            }
        }

        [Fact]
        public void Level300006PutsAGroupOfBullsOnItsRoadThatOpenTheBullGuide()
        {
            StartLevel(6);

            // Its fourth piece carries the bull obstacle (ReadlyRoadText), whose driver has BullMgr put three bulls there.
            BullGroup bulls = null;
            Assert.True(RunKit.Frames(() => (bulls = (BullGroup)Object.FindObjectOfType(typeof(BullGroup))) != null, 5f));
            Assert.Equal(3, bulls.GetComponentsInChildren<BullObstacle>().Length);
            // Once the runner comes near, they run its way.
            BullObstacle bull = bulls.GetComponentInChildren<BullObstacle>();
            Vector3 from = bull.transform.position;
            Assert.True(RunKit.Frames(() => Vector3.Distance(bull.transform.position, from) > 1f, 30f));
            Assert.Equal(eMoveForPlayer.eMoveForPlayer_Same, bull.moveType);
            Assert.True(Vector3.Dot(bull.transform.forward, GamePlayer.SharedInstance.transform.forward) > 0.99f);

            // A new player's bull guide: close behind them its picture pauses the run; a touch closes it and saves it as seen.
            Assert.True(RunKit.Frames(() => IsOpen("BullGuide"), 30f));
            Assert.True(RunKit.Frames(() => GameController.SharedInstance.IsPaused, 1f));
            RunKit.Swipe(new Vector2(0f, 1f));
            Assert.False(IsOpen("BullGuide") || GameController.SharedInstance.IsPaused);
            Assert.True(GameProfile.SharedInstance.bIsGuideJumpFromBull);
        }

        [Fact]
        public void MysteryBoxesCaughtInARunAreOpenedOneByOneBeforeTheResult()
        {
            TrackBuilder.DoStraightTrackPiece = false;
            GamePlayer player = RunKit.StartEndlessRun();
            MovingBoxMgr.ShareInstance.CatchCount = 2;   // as MovingBox counts a catch
            Assert.True(RunKit.Frames(() => player.IsDead, 150f));
            WndResurrectUI offer = WndResurrectUIMgr.Instance.mWndResurrectUI;
            Assert.True(RunKit.Frames(() => offer.gameObject.activeSelf, player.DeathShowTime + 0.5f));
            Run(0.1f);
            Assert.True(UICamera.Tap(offer.mCloseBtn));
            Run(1f);

            // Each box: a tap opens it, a tap after its prize shows brings the next; then the result.
            LevelResultMainUI result = LevelResultUIMgr.Instance.mLevelResultUI;
            GameObject finger = GameObject.Find("mFingerListener");
            Assert.True(finger.activeInHierarchy);
            for (int taps = 0; taps < 4; taps++)
            {
                Assert.False(result.gameObject.activeSelf);
                Assert.True(UICamera.Tap(finger));
                Run(2.5f);
            }
            Assert.False(finger.activeInHierarchy);
            Assert.True(result.gameObject.activeSelf);
            Assert.Equal(0, RewardManager.getPrizeCountById());
        }
    }
}
