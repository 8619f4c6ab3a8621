/*
 * Runs the pre-battle window in two states: endless mode, which costs one energy, and a boss
 * stage, which needs a remaining daily attempt. OpenPELRIMEXPrewarPropsMainUI stores the state and
 * redraws the lower half, blessing text and boss tips. OpenPELRIMEXPropsMainUI shows the upper
 * half without a start button. Starting spends energy or checks attempts with the server, then
 * opens the cull panel, whose callbacks close this window and start play in the mode stored on
 * GameController. Missing energy or attempt currency is bought through SkyNet, with purchase
 * handlers that detach themselves.
 */
using UnityEngine;

public class PELRIMEXPrewarPropsMainUI : UIBase
{
    public GameObject mCloseButton;
    public GameObject mStartGameButton;
    public GameObject mStartGameButtonEffect;
    public GameObject mStartGameFont;
    /// <summary>
    /// Both halves use the PELRIMEXLowerHalfUI type; the upper one is filled by UpdataUpperHalfUI
    /// and the lower one by UpdataLowerHalfUI.
    /// </summary>
    public PELRIMEXLowerHalfUI mUpperHalfUI;
    public PELRIMEXLowerHalfUI mLowerHalfUI;
    public UILabel mMysteriousBlessings;
    public PELRIMEXPrewarBoxHandle mMysteryBox;

    private bool bAboutUsShow = false;
    /// <summary>
    /// Set only by OpenPELRIMEXPrewarPropsMainUI. It decides what the start button does, whether
    /// boss tips show, and which prop supplies the blessing text.
    /// </summary>
    private PrewarProps_State mPrewarProps_State;

    //Boss关
    public UILabel mBossTipsLabel;
    public UILabel mBossTipsTimeLabel;
    public GameObject mAddPlayBossTime;
    public UISprite mCostSprite;
    public UILabel mCostLabel;
    public GameObject mBossTipObj;

    void Start()
    {
        addUIEventListener();
    }

    private void addUIEventListener()
    {
        UIEventListener.Get(mCloseButton).onClick += OnClickCloseButton;
        UIEventListener.Get(mStartGameButton).onClick += OnClickStartGameButton;
        UIEventListener.Get(mAddPlayBossTime).onClick += OnClickAddPlayBossTimeButton;
    }

    /// <summary>
    /// After closing, this points the shop's PreWindowCallBack at OpenWndCharacterSelectUI.
    /// </summary>
    private void OnClickCloseButton(GameObject go)
    {
        CloseWindow();
        ClosePELRIMEXPrewarPropsMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
    }

    /// <summary>
    /// In endless mode with energyCount below 1, the shortfall is 1 - energyCount (1 for an empty
    /// bar), and the method returns after starting or offering a purchase. With energy available,
    /// it sets endless mode and spends one. In boss mode it shows the wait UI and continues in
    /// EnterBossFighting after the server replies.
    /// </summary>
    private void OnClickStartGameButton(GameObject go)
    {
        if (mPrewarProps_State == PrewarProps_State.PrewarProps_State_EndLess)//无尽关
        {
            if (GameProfile.SharedInstance.Player.energyCount - 1 < 0)
            {
                PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
                int differNum = 1 - tPlayerStatsData.energyCount;

                // When PushGiftManager reports true, the purchase starts at once with -1 as the
                // count. Otherwise a confirm dialog is shown, and the purchase starts only on OK.
                if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.StartGame, Accounting_Prop_Type.Energy))
                {
                    SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetStartGameSuccess;
                    SkyNetSDKController.PurchaseFailedEvent += OnSkyNetStartGameFailed;

                    differNum = -1;
                    string tShopItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Energy, differNum);
                    SkyNet.PurchaseProduct(tShopItemId);
                }
                else
                {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate (bool isOk)
                    {
                        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                        if (isOk)
                        {
                            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetStartGameSuccess;
                            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetStartGameFailed;

                            string tShopItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Energy, differNum);
                            SkyNet.PurchaseProduct(tShopItemId);
                        }
                    };

                    CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + "能量才能开始无尽游戏," + PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(eItemType.ItemType_Energy, differNum) + "？");
                }
                return;
            }

            // The mode is stored before ReduceEnergy because CullPanelSuccess reads it back from
            // GameController.
            GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Endless;
            AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_InGame, 0.3f, 1f);
            ReduceEnergy();

        }
        else if (mPrewarProps_State == PrewarProps_State.PrewarProps_State_Boss)
        {
            CommonDialogMgr.Instance.WaitUI(true);
            ISingleton<BossNetWork>.Instance.RequestToEnterBoss(EnterBossFighting);
        }
    }

    /// <summary>
    /// The add button skips the cost prompt and acts as if the player had confirmed.
    /// </summary>
    private void OnClickAddPlayBossTimeButton(GameObject go)
    {
        OnClickBuyPlayTime(true);
    }

    //是否使用资源购买Boss挑战次数
    private void TipBossPlayTimeCost()
    {
        // Cost type 2 is labelled diamonds, type 3 coins, and any other type gets no unit.
        // OnClickBuyPlayTime is added to the dialog delegate and handles the answer.
        string tTipStr = string.Empty;
        if (BossConfigData.Instance.mCostType == 2)
        {
            tTipStr = "钻石";
        }
        else if (BossConfigData.Instance.mCostType == 3)
        {
            tTipStr = "金币";
        }

        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += OnClickBuyPlayTime;
        CommonDialogMgr.Instance.OpenCommonDialogUI("挑战次数不足,购买一次需消耗" + BossConfigData.Instance.mCostCount + tTipStr + "\n是否继续？");
    }

    //Boss关挑战次数购买回调
    private void OnClickBuyPlayTime(bool isOk)
    {
        // On OK, this pays mCostCount from specialCurrencyCount (type 2) or coinCount (type 3)
        // when the player holds at least that much; 100 coins against a cost of 30 leaves 70.
        // After paying, it refreshes money, asks the server for an extra attempt with
        // UpdateBossTip as the callback, and saves.
        if (isOk)
        {
            PlayerStats tPlayer = GameProfile.SharedInstance.Player;
            if(tPlayer == null)
            { return; }
            string tResource = string.Empty;
            bool tIsCanUse = false;
            eItemType tBossCostType = eItemType.ItemType_Nor;

            if (BossConfigData.Instance.mCostType == 2)
            {
                if (tPlayer.specialCurrencyCount >= BossConfigData.Instance.mCostCount)
                {
                    tIsCanUse = true;
                    tPlayer.specialCurrencyCount -= BossConfigData.Instance.mCostCount;
                }
                tResource = "钻石";
                tBossCostType = eItemType.ItemType_Diamond;
            }
            else if (BossConfigData.Instance.mCostType == 3)
            {
                if (tPlayer.coinCount >= BossConfigData.Instance.mCostCount)
                {
                    tIsCanUse = true;
                    tPlayer.coinCount -= BossConfigData.Instance.mCostCount;
                }
                tResource = "金币";
                tBossCostType = eItemType.ItemType_Coin;
            }

            if (tIsCanUse)
            {
                WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
                ISingleton<BossNetWork>.Instance.AskBossBuyPlayTime(UpdateBossTip);
                GameProfile.SharedInstance.Serialize();
            }
            else if(BossConfigData.Instance.mCostType == 1)
            {
                CommonDialogMgr.Instance.OkUI(tResource + "不足！");
            }
            else
            {
                SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetBuyPlayBossTimeSuccess;
                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetBuyPlayBossTimeFailed;

                string tShopItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(tBossCostType, BossConfigData.Instance.mCostCount);
                SkyNet.PurchaseProduct(tShopItemId);
            }
        }
    }

    /// <summary>
    /// After recording the product, this reruns OnClickBuyPlayTime(true) to pay for the attempt; if
    /// the player is still short, that starts another purchase.
    /// </summary>
    private void OnSkyNetBuyPlayBossTimeSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuyPlayBossTimeSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyPlayBossTimeFailed;

        PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
        tPlayerStatsData.AddSDKSuccessItem(productsId);

        OnClickBuyPlayTime(true);
    }

    /// <summary>
    /// Only detaches both handlers; nothing is bought.
    /// </summary>
    private void OnSkyNetBuyPlayBossTimeFailed(string productsId)
    {
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetBuyPlayBossTimeSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetBuyPlayBossTimeFailed;
    }

    //点击Boss关挑战
    void EnterBossFighting()
    {
        // Called when RequestToEnterBoss replies. With no attempts left it offers to buy one;
        // otherwise it sets boss mode, resets BossManager and opens the cull panel.
        if (BossConfigData.Instance.mResidueNum <= 0)
        {
            TipBossPlayTimeCost();
        }
        else
        {
            GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Boss;
            BossManager.Instance.Reset();
            AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_InGame, 0.3f, 1f);

            PELRIMEXCullPanelMgr.Instance.OpenPELRIMEXCullPanelUI(CullPanelSuccess, WaitCullPanelSuccess);
        }
    }
    
    void ReduceEnergy()
    {
        // Spends one energy through AddGameMoney with the DsTrack key, saves, then opens the cull
        // panel with the two callbacks below.
        string keyStr = DsTrack.GetMoneySDKText(DsTrack.eStatisticsSDK.ConsumeEnergy);
        GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Energy, -1, keyStr);
        GameProfile.SharedInstance.Serialize();

        PELRIMEXCullPanelMgr.Instance.OpenPELRIMEXCullPanelUI(CullPanelSuccess, WaitCullPanelSuccess);
    }

    /// <summary>
    /// Passed to the cull panel as its second callback; it hides this window and the
    /// character-select background.
    /// </summary>
    void WaitCullPanelSuccess()
    {
        ClosePELRIMEXPrewarPropsMainUI();
        WndCharacterSelectUIMgr.Instance.CloseBg();
    }

    /// <summary>
    /// Starts play in whichever mode was stored on GameController before the cull panel opened.
    /// </summary>
    void CullPanelSuccess()
    {
        GameController.SharedInstance.OneOnePressStartGame(GameController.SharedInstance.mPlayGameMode);
    }

    /// <summary>
    /// Records the purchase, then spends the energy and moves on to the cull panel, so a successful
    /// purchase starts the run without another tap.
    /// </summary>
    private void OnSkyNetStartGameSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetStartGameSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetStartGameFailed;


        PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
        tPlayerStatsData.AddSDKSuccessItem(productsId);

        ReduceEnergy();
    }

    private void OnSkyNetStartGameFailed(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetStartGameSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetStartGameFailed;
    }

    /// <summary>
    /// The state defaults to endless. The previous state is kept so the lower half is rebuilt
    /// (true) only when the state changed, and only refreshed otherwise. The start label's tween is
    /// stopped and its rotation reset before a new looping shake begins, so reopening does not
    /// stack shakes.
    /// </summary>
    public void OpenPELRIMEXPrewarPropsMainUI(PrewarProps_State state = PrewarProps_State.PrewarProps_State_EndLess)
    {
        PrewarProps_State tmpState = mPrewarProps_State;
        mPrewarProps_State = state;
        NGUITools.SetActive(mStartGameButton, true);

        NGUITools.SetActive(this.gameObject, true);
        iTween.Stop(mStartGameFont);
        mStartGameFont.transform.localRotation = Quaternion.identity;
        iTween.ShakeRotation(mStartGameFont, iTween.Hash("z", 3f, "time", 2f, "delay", 2f, "speed", 10, "loopType", iTween.LoopType.loop));

        NGUITools.SetActive(mUpperHalfUI.gameObject, false);

        if (tmpState == mPrewarProps_State)
        {
            mLowerHalfUI.UpdataLowerHalfUI(false, mPrewarProps_State);
        }
        else
        {
            mLowerHalfUI.UpdataLowerHalfUI(true, mPrewarProps_State);
        }
        UpdateMysteriousBlessings();
        NGUITools.SetActive(mMysteryBox.gameObject, false);
        WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f);

        UpdateBossTip();
    }

    /// <summary>
    /// Endless mode hides every boss tip. Boss mode shows remaining attempts, the add button and
    /// the per-attempt cost, with icon "1002" for type 2 and "1001" for type 3; other types keep
    /// the previous icon.
    /// </summary>
    void UpdateBossTip()
    {
        if (mPrewarProps_State == PrewarProps_State.PrewarProps_State_EndLess)
        {
            mBossTipObj.SetActive(false);
            mBossTipsLabel.text = string.Empty;
            mBossTipsTimeLabel.text = string.Empty;
            mAddPlayBossTime.SetActive(false);
        }
        else if (mPrewarProps_State == PrewarProps_State.PrewarProps_State_Boss)
        {
            mBossTipObj.SetActive(true);
            mBossTipsLabel.text = "提示：战前道具有助于你更快打倒Boss！";
            mBossTipsTimeLabel.text = "当天剩余挑战次数:[ffff00]" + BossConfigData.Instance.mResidueNum;
            mAddPlayBossTime.SetActive(true);

            if (BossConfigData.Instance.mCostType == 2)
            {
                //钻石
                mCostSprite.spriteName = "1002";
            }
            else if (BossConfigData.Instance.mCostType == 3)
            {
                //金币
                mCostSprite.spriteName = "1001";
            }

            mCostLabel.text = string.Empty + BossConfigData.Instance.mCostCount;
        }
    }


    /// <summary>
    /// Shows the props-only view: no start button, upper half filled, lower half and boss tips
    /// hidden. mPrewarProps_State is left as it was, so the blessing search uses the last state.
    /// </summary>
    public void OpenPELRIMEXPropsMainUI()
    {

        NGUITools.SetActive(mStartGameButton, false);
        NGUITools.SetActive(this.gameObject, true);
        mUpperHalfUI.UpdataUpperHalfUI();
        NGUITools.SetActive(mLowerHalfUI.gameObject, false);
        UpdateMysteriousBlessings();
        NGUITools.SetActive(mMysteryBox.gameObject, false);
        WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f);

        mBossTipObj.SetActive(false);
    }

    public void ClosePELRIMEXPrewarPropsMainUI()
    {
        NGUITools.SetActive(this.gameObject, false);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f);
    }

    /// <summary>
    /// With the default argument, this finds the first owned prop 1001 or 1007 whose show seat is 3
    /// or equals the current state cast to a seat number, and uses its effect type. If the effect
    /// config has that type, its name with '#' replaced by the percentage becomes the blessing
    /// text. Otherwise the label stays as set above. The start-button effect is then updated from
    /// that text.
    /// </summary>
    public void UpdateMysteriousBlessings(PrewarPropEffectType eType = PrewarPropEffectType.PrewarPropEffectType_Max)
    {
        if (eType == PrewarPropEffectType.PrewarPropEffectType_Max)
        {
            mMysteriousBlessings.text = string.Empty;
            PlayerStats tPlayerStatsData = GameProfile.SharedInstance.Player;
            if (tPlayerStatsData != null)
            {
                System.Collections.Generic.List<PrewarPropsData> tPrewarPropsDataList = tPlayerStatsData.mPrewarPropsDataMgr.PrewarPropsListData;
                PrewarPropsData tPrewarPropsData = tPrewarPropsDataList.Find((PrewarPropsData data) => {
                    return (data.nPropsID == 1001 || data.nPropsID == 1007)
                    && (data.configData.mShowSeat == 3 || mPrewarProps_State == (PrewarProps_State)data.configData.mShowSeat);
                });

                if (tPrewarPropsData != null)
                {
                    eType = tPrewarPropsData.ePrewarPropEffectType;
                }
            }
        }
        LoadConfigMgr.Instance.LoadPropEffectsConfigData();
        PropEffectsConfigData tPropEffectsConfigData = null;
        if (LoadConfigMgr.Instance.mDicPropEffectsConfigData.TryGetValue((int)eType, out tPropEffectsConfigData))
        {
            mMysteriousBlessings.text = (tPropEffectsConfigData.strEffectsName.Replace("#", tPropEffectsConfigData.nPercentage + ""));
        }
        SetStartGameButtonEffectShow();
    }

    public void UpdataAfterSelectItem(int itemIndex)
    {
    }

    /// <summary>
    /// Resets the bought-box rewards to a single CelebrationReward before showing the box and
    /// playing its opening.
    /// </summary>
    public void OpenMysteryBox()
    {
        RewardManager.ClearReward(Mystery_Box_Prop.MYSTERY_BOX_TYPE.bought_box);
        RewardManager.AddReward(new CelebrationReward(), Mystery_Box_Prop.MYSTERY_BOX_TYPE.bought_box);

        NGUITools.SetActive(mMysteryBox.gameObject, true);        //打开买盲盒的窗口
        mMysteryBox.PlayOpenBox();
    }

    /// <summary>
    /// The effect is switched off first and comes back only when the blessing label has text and
    /// isShow is true. Turning it off and on again re-activates the object even if it was already
    /// showing.
    /// </summary>
    public void SetStartGameButtonEffectShow(bool isShow = true)
    {
        if (mStartGameButtonEffect == null || mMysteriousBlessings == null)
        {
            return;
        }

        if (mMysteriousBlessings.text == string.Empty)
        {
            NGUITools.SetActive(mStartGameButtonEffect, false);
        }
        else
        {
            NGUITools.SetActive(mStartGameButtonEffect, false);
            NGUITools.SetActive(mStartGameButtonEffect, isShow);
        }
    }
}
