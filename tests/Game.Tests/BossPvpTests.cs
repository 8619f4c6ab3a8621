// The boss fight and the PVP match from their start to their results, through the host's scenes and the server
// stand-in.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BossPvpTests : EngineTest
    {
        readonly Store store = ServerFixture.Server.Store;

        [Fact]
        public void ABossFightFromTheChooserEndsInItsWinRecordedByTheServer()
        {
            Player me = SetUpBoss(null);   // the server's own boss: a rattler sent back (200) or a missile (500)
            int plays = me.BossPlays, level = me.BossLevel;
            PELRIMEXPrewarPropsMainUI prewar = OpenBossPrewar();
            Assert.Equal("当天剩余挑战次数:[ffff00]" + plays, prewar.mBossTipsTimeLabel.text);
            StartBossRun(prewar);

            // The boss runs ahead and throws; a missile picked up or a rattler slid into flies back at it.
            BossWinUI win = BossResultUIMgr.Instance.mBossWinUI;
            int coins = GameProfile.SharedInstance.Player.coinCount;
            Assert.True(Play(() => win.gameObject.activeSelf, 60f, fight: true), "the boss still has " + BossManager.Instance.GetBossCurrentBlood());
            Assert.True(BossManager.Instance.IsBossDead());
            Assert.False(GameController.SharedInstance.IsGameStarted);

            // The win screen: the run, the grade and coins of BossResultConfig for its score; the server opened the next level.
            GameController game = GameController.SharedInstance;
            Assert.Equal((int)game.DistanceTraveled + "m", win.mDistanceLabel.text);
            Assert.Equal((int)game.mBossPlayTime + "s", win.mRunTimeLabel.text);
            BossResultConfig prize = LoadConfigMgr.Instance.GetBossResultConfigDataByScore(int.Parse(win.mScoreLabel.text));
            Assert.True(GameProfile.SharedInstance.Player.coinCount >= coins + prize.coinNum);
            Assert.True(ServerFixture.RunUntil(() => { lock (store) return me.BossLevel == level + 1; }));
            lock (store) Assert.Equal(plays - 1, me.BossPlays);

            // A score of 5000 and more earns draws: a draw opens one of the boxes (BossResultBox) on its prize (BossResultPrize).
            BossLotteryUI draw = BossResultUIMgr.Instance.mBossLotteryUI;
            Assert.True(prize.lotteryNum > 0 && draw.gameObject.activeSelf);
            Assert.Equal(prize.lotteryNum.ToString(), draw.mLotteryTimeLabel.text);
            Run(0.1f);   // a tap comes frames after the screen opens, once its Start has hooked up the button
            Assert.True(UICamera.Tap(draw.mLotteryBtn));
            Assert.True(RunKit.Frames(() => draw.mItems.Count(i => i.mItemNum.gameObject.activeSelf) == 1, 15f));

            // Closed, it leads back to the boss's prewar screen.
            Assert.True(UICamera.Tap(win.mCloseBtn));
            Assert.True(prewar.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheBossPrewarsSuperPotionsAddTheirHpAndTakeTheirPercentMoreOffTheBossPerHit()
        {
            SetUpBoss(100000);
            PELRIMEXPrewarPropsMainUI prewar = OpenBossPrewar();
            // Props 1008 (effect 25: "Boss战体力提高#点", 500) and 1009 (effect 26: "Boss战攻击提高#%", 20), 1000 coins each.
            GameProfile.SharedInstance.Player.AddItem(1001, 2000, string.Empty);
            foreach (string name in new[] { "超级强壮药水", "超级攻击药水" })
                Assert.True(UICamera.Tap(prewar.GetComponentsInChildren<PELRIMEXPrewarPropsItem>().Single(row => row.mNameLabel.text == "[fff000]" + name + "[-]").mBuyBtn));
            StartBossRun(prewar);
            Assert.Equal(1500, GamePlayer.SharedInstance.mPlayerMaxBlood);

            // The first hit: a rattler sent back (200) or a missile (500), and 20% more (the hit floors the negative
            // blood, so 1.2's float error may add one).
            int blood = BossManager.Instance.GetBossCurrentBlood();
            Assert.True(Play(() => BossManager.Instance.GetBossCurrentBlood() < blood, 60f, fight: true));
            int taken = blood - BossManager.Instance.GetBossCurrentBlood();
            Assert.True(taken == 240 || taken == 241 || taken == 600 || taken == 601, "took " + taken);
        }

        [Fact]
        public void ARunnerWhoFallsInABossFightGetsTheLoseScreenAndTheServerKeepsTheLevel()
        {
            Player me = SetUpBoss(100000);
            int level = me.BossLevel;
            StartBossRun(OpenBossPrewar());

            GamePlayer player = GamePlayer.SharedInstance;
            Assert.True(Play(() => player.IsDead, 150f, fight: false), "still alive with " + player.mPlayerCurrentBlood + " HP");
            WndResurrectUI offer = WndResurrectUIMgr.Instance.mWndResurrectUI;
            Assert.True(RunKit.Frames(() => offer.gameObject.activeSelf, player.DeathShowTime + 0.5f));
            Run(0.1f);
            Assert.True(UICamera.Tap(offer.mCloseBtn));

            BossLoseUI lose = BossResultUIMgr.Instance.mBossLoseUI;
            Assert.True(lose.gameObject.activeSelf);
            Assert.False(BossResultUIMgr.Instance.mBossWinUI.gameObject.activeSelf);
            Assert.Equal(BossConfigData.Instance.mResidueNum.ToString(), lose.mResidueLabel.text);
            Assert.True(lose.mPlayAgainBtn.activeSelf);
            Assert.True(ServerFixture.RunUntil(() => { lock (store) return me.BossPlays == BossConfigData.Instance.mResidueNum; }));
            lock (store) Assert.Equal(level, me.BossLevel);
        }

        [Fact]
        public void APvpMatchFromThePkPageIsRunAgainstTheRivalAndItsResultRecorded()
        {
            StartGame(eFuctionAction.eFuctionAction_Pk);
            GameProfile.SharedInstance.Player.coinCount = 1000;
            PELRIMEXChallengeChooseUI chooser = OpenChooser();
            Assert.True(UICamera.Tap(chooser.pkBtn));
            Run(0.1f);
            // A new player names himself first (user/userprofile), then goes on to the rooms, each from PVPSceneConfig;
            // the first costs 600 coins.
            Assert.True(PkPage.Instance.setNamePage.activeInHierarchy);
            Assert.Contains(GameObject.Find("setNamePageCS/nameInput").GetComponent<UIInput>().value, LoadConfigMgr.Instance.mPVPRandomNames.Values);
            Assert.True(UICamera.Tap(GameObject.Find("setNamePageCS/SetName")));
            Assert.True(ServerFixture.RunUntil(() => PkPage.Instance.setNamePageCS.nameShow.activeInHierarchy));
            Assert.True(UICamera.Tap(GameObject.Find("setNamePageCS/nameShow/ToSelectRoomPageInit")));
            Run(0.1f);
            Room room = PkPage.Instance.selectRoomPageCS.romms[0];
            Assert.True(room.gameObject.activeInHierarchy);
            Assert.Equal("600", room.cost.text);
            Assert.True(UICamera.Tap(room.bnt));
            Assert.True(PkPage.Instance.searchPage.activeInHierarchy);

            // Matched (pvp/start), the run starts as a PVP run; the rival's ghost scores while the runner runs.
            GameController game = GameController.SharedInstance;
            GamePlayer player = GamePlayer.SharedInstance;
            Assert.True(ServerFixture.RunUntil(() => game.IsGameStarted && !game.IsPaused && player.mIsMoveStartPiece, 20f));
            uint pid = ISingleton<PVPLogic>.Instance.mPvpMatchData.pid;
            Assert.True(player.mIsPVP);
            Assert.True(PVPPlayUI.Instance.gameObject.activeInHierarchy);   // the rival's score beside the run
            Assert.Equal(400, GameProfile.SharedInstance.Player.coinCount);
            Assert.True(Play(() => player.IsDead, 150f, fight: false), "still alive with " + player.mPlayerCurrentBlood + " HP");
            Assert.True(ISingleton<PVPEnemyAI>.Instance.CurrentEnemyScore > 0);

            // Death, the offer refused, the result; its back button commits the score (pvp/finish) and the PK page shows it.
            WndResurrectUI offer = WndResurrectUIMgr.Instance.mWndResurrectUI;
            Assert.True(RunKit.Frames(() => offer.gameObject.activeSelf, player.DeathShowTime + 0.5f));
            int total = LevelResultMainUI.GetTotalScore(LevelResultMainUI.AddScorePercent(), player.Score);
            Run(0.1f);
            Assert.True(UICamera.Tap(offer.mCloseBtn));
            LevelResultMainUI result = LevelResultUIMgr.Instance.mLevelResultUI;
            Assert.True(RunKit.Frames(() => result.totalScoreLabel.text == total.ToString(), 3f));
            Assert.True(UICamera.Tap(result.BackBtn));

            PvpResultData record = ISingleton<PVPLocalData>.Instance.resultList.Last();
            Assert.Equal((pid, total), (record.pid, record.score));
            SearchPageCS search = PkPage.Instance.searchPageCS;
            Assert.True(search.gameObject.activeInHierarchy);
            GameObject shown = record.status == PvpResultData.RESULT_UNKNOW ? search.waitResult : record.status == (int)PvpStatus.PVPSTATUS_LOST ? search.failure : search.sucess;
            Assert.True(shown.activeSelf);
            Assert.False(player.mIsPVP);
            Assert.True(ServerFixture.RunUntil(() => { lock (store) return !store.Matches.ContainsKey(pid); }));
            Assert.True(UICamera.Tap(search.backBtn));   // back to the rooms
            Assert.True(PkPage.Instance.selectRoomPage.activeInHierarchy);

            // A new start reads the record back from the save.
            Engine.Reset();
            PvpResultData kept = ISingleton<PVPLocalData>.Instance.resultList.Last();
            Assert.Equal((record.pid, record.enemy_name, record.score, record.status, record.endTimeStamp), (kept.pid, kept.enemy_name, kept.score, kept.status, kept.endTimeStamp));
        }

        // ---- helpers

        JsonArray savedLevels;
        (int plays, int level) savedPlayer;

        /// <summary>Every boss level's blood on the server (unless null); returns this device's player there.</summary>
        Player SetUpBoss(int? blood)
        {
            lock (store)
            {
                savedLevels = (JsonArray)store.BossLevels.DeepClone();
                Player me = store.Get(PlayerInfoDataMgr.g_Udid);
                savedPlayer = (me.BossPlays, me.BossLevel);
                if (blood != null)
                    foreach (JsonNode level in store.BossLevels) level["boss_blood"] = blood;
                return me;
            }
        }

        /// <summary>The server's boss levels and this device's player serve every test of the run: they go back.</summary>
        public override void Dispose()
        {
            if (savedLevels != null)
                lock (store)
                {
                    store.BossLevels = savedLevels;
                    Player me = store.Get(PlayerInfoDataMgr.g_Udid);
                    (me.BossPlays, me.BossLevel) = savedPlayer;
                }
            base.Dispose();
        }

        /// <summary>From the first scene to the main menu, for a player who has passed the level that opens `mode`.</summary>
        static void StartGame(eFuctionAction mode)
        {
            PlayKit.ForgetProfile();   // this test's own save, not the profile the test before left loaded
            Program.RegisterScenes();
            Application.LoadLevel(Program.FirstScene);
            Assert.True(RunKit.Frames(() => Application.loadedLevelName == Program.GameScene, 30f));
            Run(0.5f);
            LevelOpenActionData gate = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(mode);
            GameProfile.SharedInstance.Player.mLevelDataMgr.UpdateLevelStats(gate.configData.openFuctionValue, false);
        }

        /// <summary>The menu's challenge button opens the chooser (boss or PK).</summary>
        static PELRIMEXChallengeChooseUI OpenChooser()
        {
            Assert.True(UICamera.Tap(WndCharacterSelectUIMgr.Instance.mWndCharacterSelectUI.mBossBtn));
            Run(0.1f);
            PELRIMEXChallengeChooseUI chooser = PELRIMEXChallengeChooseMgr.Instance.mPELRIMEXChallengeChooseUI;
            Assert.True(chooser.gameObject.activeInHierarchy);
            return chooser;
        }

        /// <summary>The chooser's boss button asks for the boss config (game/bossGameConfig); the boss's prewar screen opens.</summary>
        static PELRIMEXPrewarPropsMainUI OpenBossPrewar()
        {
            StartGame(eFuctionAction.eFuctionAction_Boss);
            Assert.True(UICamera.Tap(OpenChooser().bossBtn));
            PELRIMEXPrewarPropsMainUI prewar = PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI;
            Assert.True(ServerFixture.RunUntil(() => prewar.gameObject.activeInHierarchy));
            Run(0.1f);
            return prewar;
        }

        /// <summary>
        /// The prewar screen's start (game/bossGameStart): the boss runs out of the temple, then the runner; the start
        /// tip waits for a touch, after which the runner runs behind the boss.
        /// </summary>
        static void StartBossRun(PELRIMEXPrewarPropsMainUI prewar)
        {
            Assert.True(UICamera.Tap(prewar.mStartGameButton));
            GameController game = GameController.SharedInstance;
            Assert.True(ServerFixture.RunUntil(() => game.IsWaitBossStart, 20f));
            Assert.Equal(ePlayGameMode.ePlayGameMode_Boss, game.mPlayGameMode);
            Touch();
            Assert.True(RunKit.Frames(() => !game.IsPaused && GamePlayer.SharedInstance.mIsMoveStartPiece, 2f));
        }

        /// <summary>
        /// Runs the game until done() holds or `seconds` of game time pass, touching away the tips that pause it (the
        /// boss guide). With fight, the runner goes for the lane of a missile lying ahead or of a rattler rolling at
        /// it, and slides into the rattler.
        /// </summary>
        static bool Play(Func<bool> done, float seconds, bool fight)
        {
            GamePlayer player = GamePlayer.SharedInstance;
            for (int left = (int)(seconds / Program.Dt); !done(); left--)
            {
                if (left <= 0) return false;
                if (GameController.SharedInstance.IsPaused && !player.IsDead) Touch();
                Transform runner = player.transform;
                BossItemBase target = fight ? UnityEngine.Object.FindObjectsOfType(typeof(BossItemBase)).Cast<BossItemBase>()
                    .Where(i => i.gameObject.activeInHierarchy && (i is BossPropItem ? i.id == (int)BOSS_PROPS.Missile : i.id == (int)BossSkill.Rattler && i.transform.position.y < 0.5f))
                    .Select(i => (item: i, ahead: Vector3.Dot(i.transform.position - runner.position, runner.forward)))
                    .Where(t => t.ahead > 0f).OrderBy(t => t.ahead).Select(t => t.item).FirstOrDefault() : null;
                if (target == null)
                {
                    Engine.Step(Program.Dt);
                    continue;
                }
                Vector3 to = target.transform.position - runner.position;
                float side = Vector3.Dot(to, runner.right);
                if (Mathf.Abs(side) > 0.85f) RunKit.Swipe(new Vector2(side > 0f ? 1f : -1f, 0f));
                else if (target is BossWeaponItem && Vector3.Dot(to, runner.forward) < 8f && !player.IsSliding) RunKit.Swipe(new Vector2(0f, -1f));
                else Engine.Step(Program.Dt);
            }
            return true;
        }

        /// <summary>A touch on the screen, as the mouse (UIDialogMgr closes the waiting tips on it).</summary>
        static void Touch()
        {
            Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), true);
            Engine.Step(Program.Dt);
            Input.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), false);
            Engine.Step(Program.Dt);
        }
    }
}
