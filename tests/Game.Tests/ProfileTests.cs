using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProfileTests : EngineTest
    {
        // The menu's requests are answered by the server stand-in.
        readonly GameServer.Store store = ServerFixture.Server.Store;

        // Each test starts as a new player of its own data folder, in "TheGame" as the host builds it.
        public ProfileTests()
        {
            // The cached profile is dropped before the scene loads, so the scene reads this test's
            // save rather than a profile another test left in memory.
            PlayKit.ForgetProfile();
            PlayKit.LoadTheGame();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The profile is dropped again on the way out, so no later test inherits this test's
            // in-memory profile.
            PlayKit.ForgetProfile();
        }

        /// <summary>
        /// This reads through SharedInstance on every use, so after ForgetProfile it returns the
        /// newly loaded profile; the save-and-reload check relies on that.
        /// </summary>
        static PlayerStats Player { get { return GameProfile.SharedInstance.Player; } }

        static WndCharacterSelectUI MainScreen { get { return WndCharacterSelectUIMgr.Instance.mWndCharacterSelectUI; } }

        // The prewar screen, as the main screen's start button opens it (for a player past the endless gate), and its
        // row of a prop.
        static PELRIMEXPrewarPropsItem OpenPrewarRow(string propName)
        {
            // Run(0.1f) gives the opened screen time to build its rows. Single fails the test when
            // no row, or more than one row, carries the name.
            PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI();
            Run(0.1f);
            return PELRIMEXPrewarPropsMgr.Instance.GetComponentsInChildren<PELRIMEXPrewarPropsItem>()
                .Single(row => row.mNameLabel.text.Contains(propName));
        }

        static int PropsOwned(PlayerStats player, int propId)
        {
            // Single also fails when the prop is missing from the list or listed twice.
            return player.mPrewarPropsDataMgr.PrewarPropsListData.Single(p => p.nPropsID == propId).nPropsNum;
        }

        [Fact]
        public void PropBoughtWithCoinsLowersTheBalanceAndSurvivesASaveAndAFreshLoad()
        {
            // A new player holds 0 coins, so 1000 coins minus the 800-coin prop leaves 200.
            Player.AddItem(1001, 1000, string.Empty);
            PELRIMEXPrewarPropsItem row = OpenPrewarRow("强壮药水");   // prop 1002, 800 coins

            Assert.True(UICamera.Tap(row.mBuyBtn));
            Assert.Equal(200, Player.coinCount);
            Assert.Equal(1, PropsOwned(Player, 1002));
            Assert.Equal("1", row.mItemNum.text);

            // Keeping the old instance lets NotSame prove that the values below come from a fresh
            // read of the save, not from the cached object.
            PlayerStats before = Player;
            PlayKit.ForgetProfile();
            Assert.NotSame(before, Player);
            Assert.Equal(200, Player.coinCount);
            Assert.Equal(1, PropsOwned(Player, 1002));
        }

        [Fact]
        public void SpendPastTheBalanceTakesNothingAndOffersCoins()
        {
            // 500 coins against the 800-coin price is a shortfall of 300, which the dialog's tip
            // starts with; the balance and the prop count stay unchanged.
            Player.AddItem(1001, 500, string.Empty);
            PELRIMEXPrewarPropsItem row = OpenPrewarRow("强壮药水");

            Assert.True(UICamera.Tap(row.mBuyBtn));
            Assert.Equal(500, Player.coinCount);
            Assert.Equal(0, PropsOwned(Player, 1002));
            CommonDialogUI dialog = CommonDialogMgr.Instance.mCommonDialogUI;
            Assert.True(dialog.gameObject.activeInHierarchy);
            Assert.StartsWith("还需300金币", dialog.mTipLabel.text);
        }

        [Fact]
        public void ACoinPackPaidForTheShortfallIsGrantedAndThePropBought()
        {
            Player.AddItem(1001, 500, string.Empty);
            PELRIMEXPrewarPropsItem row = OpenPrewarRow("强壮药水");
            Assert.True(UICamera.Tap(row.mBuyBtn));

            // The dialog offers the pack of 7000 coins (SDK id 5, 9000 on a first buy); the store answers paid this once.
            SkyNetNative.PayNextPurchaseForTest("5");
            // The dialog needs a moment to open before its yes button can be tapped.
            Run(0.1f);
            Assert.True(UICamera.Tap(CommonDialogMgr.Instance.mCommonDialogUI.mYesBtn));
            // The paid answer lands one frame later: 500 + 9000 first-buy coins - 800 for the prop
            // = 8700, and item 1009's first-buy flag is spent.
            Engine.Step(Program.Dt);
            Assert.Equal(500 + 9000 - 800, Player.coinCount);
            Assert.Equal(1, PropsOwned(Player, 1002));
            Assert.False(Player.bIsFirstBuyItem(1009));
        }

        [Fact]
        public void EnergyRefillsWithGameTimeUpToTheCap()
        {
            BackGroundUIMgr topBar = WndCharacterSelectUIMgr.Instance.mPlayBgMgr;
            // The label is refreshed before it is read, so shown() reflects the profile's current
            // energy.
            Func<string> shown = () => { WndCharacterSelectUIMgr.Instance.UpdataCharMoney(); return topBar.mHearLabel.text; };
            // Taking three from the full 10 leaves 7 and shows the refill countdown.
            for (int run = 0; run < 3; run++)
            {
                Player.AddGameMoney(eItemType.ItemType_Energy, -1);   // as each run's start takes one
            }
            Assert.Equal("7", shown());
            Assert.True(topBar.mGainEnergyLeftTimeLab.gameObject.activeSelf);

            // Five seconds short of one recovery period nothing refills. Ten more seconds cross
            // it, giving 8. Ten more periods refill only the two missing, stopping at the cap of
            // 10 and hiding the countdown.
            Engine.Run(PlayerStats.g_EnergyRecoverTime - 5, 1f);
            Assert.Equal("7", shown());
            Engine.Run(10, 1f);
            Assert.Equal("8", shown());
            Engine.Run(10 * PlayerStats.g_EnergyRecoverTime, 1f);
            Assert.Equal("10", shown());
            Assert.False(topBar.mGainEnergyLeftTimeLab.gameObject.activeSelf);
        }

        [Fact]
        public void ShopPurchaseEndsUnpaidAFrameLaterWithNothingGranted()
        {
            var failed = new List<string>();
            var paid = new List<string>();
            Action<string> onFailed = failed.Add, onPaid = paid.Add;
            // These are static events, so the handlers are removed in finally; even when an assert
            // fails, the lists do not collect later tests' purchases.
            SkyNetSDKController.PurchaseFailedEvent += onFailed;
            SkyNetSDKController.PurchaseSuccessEvent += onPaid;
            try
            {
                Assert.True(UICamera.Tap(MainScreen.mShopBtn));
                Run(0.1f);
                // The shop opens on its energy tab; every pack there is paid through the SDK.
                PELRIMEXShopItem item = PELRIMEXShopMgr.Instance.GetComponentsInChildren<PELRIMEXShopItem>().First();
                Assert.StartsWith("体力", item.mNameLabel.text);
                Assert.True(UICamera.Tap(item.mBuyBtn));
                Run(0.1f);   // the confirmation opens
                Assert.True(UICamera.Tap(CommonDialogMgr.Instance.mCommonDialogUI.mYesBtn));
                // Nothing is reported at the tap itself; the failure arrives after one more frame.
                Assert.Empty(failed);

                Engine.Step(Program.Dt);
                Assert.Single(failed);
                Assert.Empty(paid);
                Assert.Equal(PlayerStats.g_MaxEnergyCount, Player.energyCount);
                Assert.Equal(0, Player.coinCount);
                Assert.Equal(0, Player.specialCurrencyCount);
                // The failed SDK key is mapped back to its item id, whose first-buy status is left
                // untouched.
                Assert.True(Player.bIsFirstBuyItem(LoadConfigMgr.Instance.mDicItemDataSDKKey[failed[0]].nItemID));
            }
            finally
            {
                SkyNetSDKController.PurchaseFailedEvent -= onFailed;
                SkyNetSDKController.PurchaseSuccessEvent -= onPaid;
            }
        }

        [Fact]
        public void ReceivedMailGivesItsRewardsAndLeavesTheList()
        {
            GameServer.Mail mail = store.AddMail(PlayerInfoDataMgr.g_Udid, "coins", "for the test", new GameServer.Prize(1, 1001, 300));
            Assert.True(UICamera.Tap(MainScreen.mEmailBtn));
            EmailMainUI screen = EmailUIMgr.Instance.EmailUI;
            // The rows are queried again on every call, because the list's rows are replaced as
            // the server answers.
            Func<EmailItem> row = () => screen.GetComponentsInChildren<EmailItem>().FirstOrDefault(r => r.OfficialNameLab.text == mail.Title);
            Assert.True(ServerFixture.RunUntil(() => row() != null));
            Run(0.1f);

            Assert.True(UICamera.Tap(row().GetBtn));
            // Taking the mail pays out once the server answers; the row then leaves the list, and
            // the store records this device as having taken it.
            Assert.True(ServerFixture.RunUntil(() => Player.coinCount == 300));
            Assert.Equal("300", WndCharacterSelectUIMgr.Instance.mPlayBgMgr.mCoinLabel.text);
            Assert.True(ServerFixture.RunUntil(() => row() == null));
            Assert.Contains(PlayerInfoDataMgr.g_Udid, mail.Taken);
        }

        [Fact]
        public void AFeatureThatALevelPassOpensWithoutAGuideStaysOpenAfterARestart()
        {
            // A first pass of level 300002 opens the lottery with its free first draw (no guide in
            // LevelOpenAction.csv), as GameLevelMgr does.
            PELRIMEXLevelOpenActionDataMgr.Instance.PassLevelTriggerOpenAction(300002);

            // The engine is reset, the cached profile dropped and the scene loaded again, so the
            // lottery flags below can only come from the save.
            Engine.Reset();
            PlayKit.ForgetProfile();
            PlayKit.LoadTheGame();
            LevelOpenActionData lottery = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Lottery);
            Assert.True(lottery.isOpen);
            Assert.True(lottery.isFristOpen);
        }

        [Fact]
        public void SoundAndEffectsSwitchedOffInSettingsStayOffAfterARestart()
        {
            Assert.True(UICamera.Tap(MainScreen.mSettingBtn));
            Run(0.1f);
            SwitchControl sound = PELRIMEXSettingMgr.Instance.mPELRIMEXSettingMainUI.mSoundControl;
            Assert.True(UICamera.Tap(sound.gameObject));
            Assert.False(AudioManager.SharedInstance.GetSoundEffectState());
            SwitchControl effects = PELRIMEXSettingMgr.Instance.mPELRIMEXSettingMainUI.mEffectsControl;
            Assert.True(UICamera.Tap(effects.gameObject));
            Assert.False(GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect);

            // After the same restart, both settings must read as off from the save, and the
            // settings screen must draw each switch in its off state.
            Engine.Reset();
            PlayKit.ForgetProfile();
            PlayKit.LoadTheGame();
            Assert.False(AudioManager.SharedInstance.GetSoundEffectState());
            Assert.False(GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect);
            Assert.True(UICamera.Tap(MainScreen.mSettingBtn));
            Run(0.1f);
            // The control is looked up again because the reload rebuilt the settings screen, so
            // the control tapped before the restart is not reused.
            sound = PELRIMEXSettingMgr.Instance.mPELRIMEXSettingMainUI.mSoundControl;
            Assert.False(sound.mOnState.activeSelf);
            Assert.True(sound.mOffState.activeSelf);
            effects = PELRIMEXSettingMgr.Instance.mPELRIMEXSettingMainUI.mEffectsControl;
            Assert.False(effects.mOnState.activeSelf);
        }
    }
}
