/*
 * Runs the main lobby screen where the player picks a character and opens the other game screens.
 * Awake binds each serialized button to a click handler. Most handlers log a statistics count,
 * check whether a configured level has been cleared, and then either open the target feature or
 * show an unlock message that can lead to the world map. OpenWndCharacterSelectUI is the refresh
 * entry point: it settles the current character id, then updates badges, button sprites, the prize
 * banner and the package carousel. Handlers also set PreWindowCallBack on the shop and other
 * windows so they know which window to reopen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WndCharacterSelectUI : UIBase
{
    // Start button
    public GameObject mStartGameBtn;

    // World map button
    public GameObject mLevelModeBtn;

    // Pk button
    public GameObject pkBtn;

    /// <summary>
    /// Lottery entry; its click handler opens the lottery only after the level configured for
    /// eFuctionAction_Lottery has been cleared.
    /// </summary>
    public GameObject lotteryBtn;

    // Character select button
    public GameObject mCharBtn;

    // Shop button
    public GameObject mShopBtn;

    // Goodybag button
    public GameObject mGoodyBagBtn;

    // Setting button
    public GameObject mSettingBtn;

    /// <summary>
    /// Mail entry; its unread-count badge is driven separately by UpdateEmailTips.
    /// </summary>
    public GameObject mEmailBtn;

    public GameObject mNoticeButton;

    public GameObject mSkillButton;
    public GameObject mSignInButtonEffect;

    /// <summary>
    /// Collider over the displayed character; clicking it does the same as the character button.
    /// </summary>
    public GameObject mCharacterBoxCollider;

    /// <summary>
    /// Rank entry for the eDropRank board; UpdateRankBtnState shows or hides it from outside.
    /// </summary>
    public GameObject mDynamicRankBtn;

    /// <summary>
    /// Energy entry; opens the welfare panel on page 2.
    /// </summary>
    [SerializeField]
    private GameObject mEnergyBtn;
    /// <summary>
    /// Third-party login entry; shown only under the SDK conditions checked in
    /// OpenWndCharacterSelectUI and only while mIsLoading360 is 0.
    /// </summary>
    [SerializeField]
    private GameObject m360LoginBtn;
    [SerializeField]
    private GameObject mCustomServiceBtn;
    [SerializeField]
    private GameObject mEndlessRankBtn;
    //商品包
    [SerializeField]
    private CarouselPackageManager mCarouselItem;
    /// <summary>
    /// Grid holding the bottom-right buttons; repositioned when the carousel item is hidden so the
    /// remaining buttons close the gap.
    /// </summary>
    [SerializeField]
    private UIGrid mBottomRightBtnGrid;

    public GameObject mBossBtn;
    //限时抽奖活动按钮
    public GameObject mPrizeActivityBtn;
    //实体狂欢夜按钮
    public GameObject mEntityLotteryBtn;

    /// <summary>
    /// Shows the player's endless best score, written by UpdateEndlessRankUI.
    /// </summary>
    [SerializeField]
    private UILabel mHighScore;
    /// <summary>
    /// Reward badge; hidden when the summed claimable count is 0.
    /// </summary>
    [SerializeField]
    private GameObject mAwardTip;
    [SerializeField]
    private UILabel mAwardTipsNum;

    /// <summary>
    /// Mail badge root and count label, both managed by UpdateEmailTips.
    /// </summary>
    [SerializeField]
    private GameObject mEmailTipGo;
    [SerializeField]
    private UILabel mEmailTip;
    /// <summary>
    /// Character badge; shown while CharacterNameTagMgr.CurrentCanExchangeNum is above zero.
    /// </summary>
    [SerializeField]
    private GameObject mCharacterTips;
    [SerializeField]
    private UILabel mCharacterTipsNum;

    /// <summary>
    /// Owns the displayed character; the start and world-map checks read its current CharacterStats
    /// to decide whether a purchase prompt is needed.
    /// </summary>
    [SerializeField]
    private CharacterRootHandle mCharacterRootHandle;

    /// <summary>
    /// Optional button that grants currency; bound only when assigned, and deactivated on every
    /// full refresh.
    /// </summary>
    public GameObject mTestAddMoneyButton;
    //红点表现
    public List<GameObject> mCircleTips;

    /// <summary>
    /// Id of the character the screen shows and the one setActiveCharacter makes active. It starts
    /// at 1 and is replaced in OpenWndCharacterSelectUI by a legal requested id, or by the
    /// profile's active character when the stored id is not legal.
    /// </summary>
    private int mCurrentCharId = 1;

    /// <summary>
    /// Registers every click handler once. Unity calls Awake before the object is first used, so
    /// the handlers exist before any refresh. All buttons except mTestAddMoneyButton are passed to
    /// UIEventListener.Get unchecked, so each must be assigned in the inspector.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(mStartGameBtn).onClick += OnClickStartGameBtn;
        UIEventListener.Get(mLevelModeBtn).onClick += OnClickOpenWorldMap;
        UIEventListener.Get(pkBtn).onClick += OnClickPkBtn;
        UIEventListener.Get(lotteryBtn).onClick += OnClickLotteryBtn;
        UIEventListener.Get(mCharBtn).onClick += OnClickCharBtn;
        UIEventListener.Get(mShopBtn).onClick += OnClickShopBtn;
        UIEventListener.Get(mGoodyBagBtn).onClick += OnClickGoodyBagBtn;
        UIEventListener.Get(mSettingBtn).onClick += OnClickSettingBtn;
        UIEventListener.Get(mNoticeButton).onClick += OnClickNoticeButton;
        UIEventListener.Get(mSkillButton).onClick += OnClickSkillButton;

        UIEventListener.Get(mCharacterBoxCollider).onClick += OnClickCharacterCollider;

        UIEventListener.Get(mEnergyBtn).onClick += OnClickEnergyBtn;
        UIEventListener.Get(m360LoginBtn).onClick += OnClick360Login;
        UIEventListener.Get(mCustomServiceBtn).onClick += OnClickCustomService;
        UIEventListener.Get(mEmailBtn).onClick += OnClickEmailBtn;
        UIEventListener.Get(mEndlessRankBtn).onClick += OnClickEndlessRankBtn;
        UIEventListener.Get(mBossBtn).onClick += OnClickBossBtn;
        UIEventListener.Get(mPrizeActivityBtn).onClick += OnClickPrizeActivityBtn;
        UIEventListener.Get(mDynamicRankBtn).onClick += OnClickDropRankBtn;
        UIEventListener.Get(mEntityLotteryBtn).onClick += OnClickEntityLotteryBtn;

        if(mTestAddMoneyButton!=null)
            UIEventListener.Get(mTestAddMoneyButton).onClick += OnClickTestAddMoneyButton;
    }

    //不显示商品按钮
    public void DisableCarouselPackageBtn()
    {
        // Hides the carousel object, then repositions the grid so the other bottom-right buttons
        // are laid out again without it.
        NGUITools.SetActive(mCarouselItem.gameObject,false);
        mBottomRightBtnGrid.Reposition();
    }

    //更新动态排行榜按钮状态
    public void UpdateRankBtnState(bool bIsShow)
    {
        mDynamicRankBtn.SetActive(bIsShow);
    }

    /// <summary>
    /// Sets EndlessRankNetwork.bIsClickOpenRankUI before asking EndlessRankMgr to open the
    /// eDropRank board, so the flag is already set when the open call runs; the endless-rank
    /// handler below uses the same sequence.
    /// </summary>
    private void OnClickDropRankBtn(GameObject go)
    {
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        EndlessRankNetwork.bIsClickOpenRankUI = true;
        EndlessRankMgr.Instance.OpenEndlessRankUI(RankType.eDropRank);
    }

    private void OnClickEndlessRankBtn(GameObject go)
    {
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        EndlessRankNetwork.bIsClickOpenRankUI = true;
        EndlessRankMgr.Instance.OpenEndlessRankUI(RankType.eEndlessRank);
    }

    /// <summary>
    /// Sets MailMgr.bIsClickOpenMailUI before opening the mail UI, and counts the click after the
    /// open call.
    /// </summary>
    private void OnClickEmailBtn(GameObject go)
    {
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        MailMgr.bIsClickOpenMailUI = true;
        EmailUIMgr.Instance.OpenEmailMainUI();

        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_MailBtn);
    }

    private void OnClickCustomService(GameObject go)
    {
        CustomServiceController.Instance.Open();
    }

    private void OnClick360Login(GameObject go)
    {
        SkyNet.showLoginView();
    }

    private void OnClickEnergyBtn(GameObject go)
    {
        SuperWelfarePanelController.Instance.Open(2, null);
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_ReviveGift);
    }

    /// <summary>
    /// Gate for the entity lottery. It looks up the level configured for
    /// eFuctionAction_EntityLottery and, while that level's bIsFirstPass is still true, shows a
    /// guide dialog naming the level whose callback is GotoWorldMap. A missing config entry logs an
    /// error and opens nothing.
    /// </summary>
    private void OnClickEntityLotteryBtn(GameObject go)
    {
        LevelDataMgr tmpDataMg = GameProfile.SharedInstance.Player.mLevelDataMgr;
        LevelOpenActionData tmpActionData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_EntityLottery);
        if (tmpActionData == null)
        {
            Debug.LogError("goto EntityLottery is error");
            return;
        }
        int tmpLevelId = tmpActionData.configData.openFuctionValue;
        LevelStats tmpState = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId);
        // bIsFirstPass true means the required level is not yet cleared; every gate in this screen
        // treats it that way.
        if (tmpState.bIsFirstPass)
        {
            string tmpString = "通关第" + tmpDataMg.GetLevelNameByLevelID(tmpLevelId) + "关后解锁！";
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenGuideCommonDilalog(tmpString, GotoWorldMap);
        }
        else
        {
            LotteryMgr.Instance.OpenEntityLottery(null);
        }
        
    }

    /// <summary>
    /// Counts the click, then goes to the world map directly if the shown character is unlocked or
    /// limited. Otherwise it shows the purchase dialog with GotoWorldMap(true) as the continuation.
    /// </summary>
    private void OnClickOpenWorldMap(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_LevelBtn);
        // if the character is not unlocked or limited unlocked, remind user to upgrade...
        if (mCharacterRootHandle.getCurrentCharacterStas().unlocked || mCharacterRootHandle.getCurrentCharacterStas().limited)
        {
            GotoWorldMap(true);
        }
        else
        {
            ShowDialogToBuyCharacter(mCharacterRootHandle.getCurrentCharacterStas(), () => GotoWorldMap(true));
        }
    }

    /// <summary>
    /// Does nothing when isOpen is false. Otherwise it refreshes level state before opening the map
    /// UI, opens the background, and deactivates this screen. Last it points the shop's
    /// PreWindowCallBack at the level map opener so the shop returns to the map.
    /// </summary>
    void GotoWorldMap(bool isOpen = true)
    {
        if (isOpen)
        {
            GameLevelMgr.SharedInstance.UpdateLevelState();
            PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
            WndCharacterSelectUIMgr.Instance.OpenBg();
            NGUITools.SetActive(gameObject, false);

            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;
        }
    }

    /// <summary>
    /// Endless-mode entry. It is gated first on the level configured for eFuctionAction_Endless,
    /// then on whether the shown character may be used; if not, the purchase dialog runs with
    /// SureToPrewarView as its continuation. The game itself is not started here, only the pre-war
    /// props window.
    /// </summary>
    public void OnClickStartGameBtn(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_EndlessBtn);

        LevelDataMgr tmpDataMg = GameProfile.SharedInstance.Player.mLevelDataMgr;
        LevelOpenActionData tmpActionData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Endless);
        if (tmpActionData == null)
        {
            Debug.LogError("goto endless is error");
            return;
        }
        int tmpLevelId = tmpActionData.configData.openFuctionValue;
        LevelStats tmpState = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId);
        if (tmpState.bIsFirstPass)
        {
            string tmpString = "通关第" + tmpDataMg.GetLevelNameByLevelID(tmpLevelId) + "关后解锁！";
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenGuideCommonDilalog(tmpString, GotoWorldMap);
        }
        else
        {
            if (mCharacterRootHandle.getCurrentCharacterStas().unlocked || mCharacterRootHandle.getCurrentCharacterStas().limited)
            {
                SureToPrewarView();
            }
            else
            {
                ShowDialogToBuyCharacter(mCharacterRootHandle.getCurrentCharacterStas(), SureToPrewarView);
            }
        }

    }

    /// <summary>
    /// Opens a dialog with the character's face image built as "Face" plus profileImageId; for
    /// example, profileImageId 3 gives "Face3". callBack is the dialog's first action. The purchase
    /// action calls RolePurchaseUtil.unlockCharacter. On its success path the character becomes
    /// active, the name-tag list is updated and the profile is serialized before callBack. The
    /// other two callbacks passed to unlockCharacter are also callBack, so each of those paths ends
    /// by continuing the original flow.
    /// </summary>
    void ShowDialogToBuyCharacter(CharacterStats charStas, System.Action callBack)
    {
        string imageName = "Face" + charStas.profileImageId;
        ImageCommonDialog.Instance.Open("未购买的角色!", "一起跑吧!", "购买"+charStas.displayName+"来开始游戏?", imageName, callBack, () =>
        {
            RolePurchaseUtil.Instance.unlockCharacter(charStas, () =>
            {
                GameProfile.SharedInstance.Player.activePlayerCharacter = charStas.characterId;
                ISingleton<CharacterListNetWork>.Instance.UpdateCharacterListWithNameTag();
                GameProfile.SharedInstance.Serialize();
                callBack();
            }, callBack, callBack);
        });
    }

    /// <summary>
    /// Opens the pre-war props window. It then links the return path both ways: the shop goes back
    /// to the props window, and the props window goes back to this screen.
    /// </summary>
    public void SureToPrewarView()
    {
        WndCharacterSelectUIMgr.Instance.OpenBg();
        PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI;
        PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
    }


    /// <summary>
    /// Opens the reward window. Besides counting the click and setting the shop's
    /// PreWindowCallBack, it fires the OpenReward push action.
    /// </summary>
    private void OnClickGoodyBagBtn(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_AwardBtn);
        WndCharacterSelectUIMgr.Instance.OpenBg();
        PELRIMEXGoodyBagMgr.Instance.OpenGoodyBagMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXGoodyBagMgr.Instance.OpenGoodyBagMainUI;
        PushGiftManager.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_OpenReward);
    }

    /// <summary>
    /// Requests character price config from the server, counts the click, then opens the upgrade
    /// panel. The shop is pointed back at the upgrade panel, the character info window back at this
    /// screen, and the OpenCharacterSelect push action is fired.
    /// </summary>
    private void OnClickCharBtn(GameObject go)
    {
        LoadServerConfig.Instance.ReqCharacterServerPriceConfig();

        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_CharacterBtn);
        WndCharacterSelectUIMgr.Instance.OpenBg();

        PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;

        PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;

        PushGiftManager.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_OpenCharacterSelect);
    }

    /// <summary>
    /// Opens the shop at the ePELRIMEXShopMainUIState_Phy page with index 0, then fires the
    /// OpenShop push action; unlike the other handlers it sets no PreWindowCallBack.
    /// </summary>
    private void OnClickShopBtn(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_ShopBtn);
        WndCharacterSelectUIMgr.Instance.OpenBg();
        PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Phy,0);
        PushGiftManager.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_OpenShop);
    }

    public void OnClickSettingBtn(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_SettingBtn);
        WndCharacterSelectUIMgr.Instance.OpenBg();
        PELRIMEXSettingMgr.Instance.OpenPELRIMEXSettingMainUI();
    }

    /// <summary>
    /// showAnnouncementWindow returning false means no window was shown, so an OK dialog reports
    /// that no announcement data is available.
    /// </summary>
    void OnClickNoticeButton(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_NoticeBtn);

        if (!AnnouncementManager.Instance.showAnnouncementWindow())
        {

            CommonDialogMgr.Instance.OkUI("网络异常，当前没有公告数据！");
        }
    }

    /// <summary>
    /// Opens the props window in its plain mode, with the same two-way return links as
    /// SureToPrewarView, and fires the SkillUp push action.
    /// </summary>
    private void OnClickSkillButton(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_SkillBtn);
        WndCharacterSelectUIMgr.Instance.OpenBg();
        PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI;
        PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
        PushGiftManager.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_OpenSkillUp);
    }

    void OnClickSignInButton(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_SignIn);

        PELRIMEXSignInMgr.Instance.Open();
    }

    /// <summary>
    /// Boss entry, gated on both the Boss and Pk feature levels. It takes the lower of the two
    /// configured level ids and checks only that level. For example, with Boss at 300010 and Pk at
    /// 300005, level 300005's stats and name are used. Both config entries must exist or it logs an
    /// error and stops.
    /// </summary>
    private void OnClickBossBtn(GameObject go)
    {
        LevelDataMgr tmpDataMg = GameProfile.SharedInstance.Player.mLevelDataMgr;
        LevelOpenActionData tmpActionData1 = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Boss);
        LevelOpenActionData tmpActionData2 = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Pk);
        if (tmpActionData1 == null || tmpActionData2 == null)
        {
            Debug.LogError("goto boss is error");
            return;
        }
        int tmpLevelId1 = tmpActionData1.configData.openFuctionValue;
        LevelStats tmpState1 = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId1);
        int tmpLevelId2 = tmpActionData2.configData.openFuctionValue;
        LevelStats tmpState2 = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId2);

        LevelStats tmpState = tmpLevelId1 <= tmpLevelId2 ? tmpState1 : tmpState2;
        int tmpLevelId = tmpLevelId1 <= tmpLevelId2 ? tmpLevelId1 : tmpLevelId2;
        if (tmpState.bIsFirstPass)
        {
            string tmpString = "通关第" + tmpDataMg.GetLevelNameByLevelID(tmpLevelId) + "关后解锁！";
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenGuideCommonDilalog(tmpString, GotoWorldMap);
        }
        else
        {
            PELRIMEXChallengeChooseMgr.Instance.OpenPELRIMEXChallengeChooseUI();
        }
    }

    private void AskBossInfoSuccess(bool isSuccess)
    {
        CommonDialogMgr.Instance.WaitUI(false);
        if (isSuccess)
        {
            WndCharacterSelectUIMgr.Instance.OpenBg();
            PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI();
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI;
            PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
        }
    }

    //点击限时抽奖活动按钮
    private void OnClickPrizeActivityBtn(GameObject go)
    {
        // No current prize data means nothing happens on click.
        PrizeActivityBaseData tmpBase = PlayerInfoDataMgr.Instance.GetCurrentPrizeData();
        if (tmpBase != null)
        {
            // The panel receives SuccessBuyPrizeActivity as its completion callback, which removes
            // the current prize and refreshes the button.
            CharacterPackageInfoPanelController.Instance.showByAwardId(tmpBase.prize_id, SuccessBuyPrizeActivity);
        }
    }

    /// <summary>
    /// Drops the prize just bought, then refreshes the banner; the button shows the next prize if
    /// there is one and otherwise stays hidden.
    /// </summary>
    private void SuccessBuyPrizeActivity()
    {
        PlayerInfoDataMgr.Instance.RemoveCurrentPrizeData();
        UpdatePrizeActivityTex();
    }


    //更新限时抽奖活动按钮
    public void UpdatePrizeActivityTex()
    {
        // Skipped while this screen is inactive, which also keeps StartCoroutine from being called
        // on an inactive object.
        if (!gameObject.activeSelf)
        {
            //目前抽奖按钮在角色选择界面，如果角色选择界面没打开就不更新
            return;
        }

        // The button is hidden first and only turned back on by downLoadPicture once a texture is
        // available, so a failed download leaves it hidden.
        mPrizeActivityBtn.SetActive(false);
        PrizeActivityBaseData tmpBase = PlayerInfoDataMgr.Instance.GetCurrentPrizeData();
        if (tmpBase != null)
        {
            //检查贴图管理器中有没有贴图，有的话直接调用，没得话下载
            Texture2D tmpTex = PlayerInfoDataMgr.Instance.GetPrizeTexture(tmpBase.prize_id);
            StartCoroutine(downLoadPicture(tmpBase.img, tmpBase.prize_id, tmpTex));
        }
    }

    /// <summary>
    /// Uses tex2D when given. Otherwise it downloads url with WWW and takes the texture only when
    /// error is empty. With a texture, it puts it on the UITexture found on the button's
    /// tweenTarget, stores it in PlayerInfoDataMgr under prizeID for later reuse, and shows the
    /// button. With none, the button stays as UpdatePrizeActivityTex left it.
    /// </summary>
    private IEnumerator downLoadPicture(string url, int prizeID, Texture2D tex2D = null)
    {
        if (tex2D == null)
        {
            WWW tmpWWW = new WWW(url);
            yield return tmpWWW;//等待数据，下载完成才会跳出这里执行后面代码

            if (string.IsNullOrEmpty(tmpWWW.error))
            {
                tex2D = tmpWWW.texture;
                tmpWWW.Dispose();
            }
        }

        if (tex2D != null)
        {
            UIButton tmpButton = mPrizeActivityBtn.GetComponent<UIButton>();
            UITexture tmpUIText = tmpButton.tweenTarget.GetComponent<UITexture>();
            if (tmpUIText != null)
            {
                tmpUIText.mainTexture = tex2D;
            }

            PlayerInfoDataMgr.Instance.AddPrizeActivityData(prizeID, tex2D);
            mPrizeActivityBtn.SetActive(true);
        }

        yield return 0;
    }

    /// <summary>
    /// Starts a normal run. The character must be usable first. Level state is reset before
    /// StartGame, and the game mode is set to Subway after it. This screen and the background are
    /// then closed, the starting temple is started and marked open, and the in-game music begins.
    /// If the character is not usable, only an error is logged.
    /// </summary>
    public void StartGameActual()
    {
        if (setActiveCharacter())
        {
            GameLevelMgr.SharedInstance.ResetState();

            StartGame(GameType.GameType_Nomal, GameController.SharedInstance.mPlayGameMode);

            GameController.SharedInstance.CurrentGameMode = GameMode.Subway;

            CloseWndCharacterSelectUI();
            WndCharacterSelectUIMgr.Instance.CloseBg();
            GameController.SharedInstance.mStartingTemple.StartTemple();
            GameController.SharedInstance.mStartingTemple.SetOpenGameTemple(true);

            AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_InGame, 0.3f, 1);
        }
        else
        {
            Debug.LogError("Error in setActiveCharacter of WndCharacterSelectUI...");
        }
    }

    private void shakeBtn(GameObject button)
    {
        iTween tmpITween = button.GetComponent<iTween>();
        if (tmpITween == null)
        {
            iTween.ShakeRotation(button, iTween.Hash("z", 1.0f, "time", 0.5f, "delay", 2.0f, "looptype", "loop"));
        }
        else
        {
            tmpITween.isRunning = true;
        }
    }

    /// <summary>
    /// Refreshes only while the screen is active in the hierarchy, asking for the profile's active
    /// character.
    /// </summary>
    public void UpdateCharacterSelectUI()
    {
        if (gameObject.activeInHierarchy)
            // re-update character grid and UI
            OpenWndCharacterSelectUI(GameProfile.SharedInstance.Player.activePlayerCharacter);
    }

    //成功通过360登陆获得的奖励的callback
    private void CallBack360LoadingAward()
    {
        GameProfile.SharedInstance.Player.Add360LoadingAward();
        WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

        if (GameProfile.SharedInstance.Player.mIsLoading360 == 1)
        {
            NGUITools.SetActive(m360LoginBtn, false);
        }
        SkyNetSDKController.ThirdPartyLoginSuccessEvent -= CallBack360LoadingAward;
    }

    /// <summary>
    /// Main refresh. It opens the background without the flag the handlers pass, activates the
    /// screen, and decides login button visibility. Then it picks the character id: a legal
    /// activeCharID wins; otherwise an illegal stored id is replaced by the profile's active
    /// character. When activeCharID is not legal and the stored id is legal, the method returns at
    /// that point and the updates below it do not run.
    /// </summary>
    public void OpenWndCharacterSelectUI(int activeCharID = 0)
    {
        WndCharacterSelectUIMgr.Instance.OpenBg(false);
        gameObject.SetActive(true);

        if (m360LoginBtn != null)
        {
            // The login button is hidden on the operator build and on any build that is not
            // 360-only; otherwise it depends on whether the login award was already received.
            if (SkyNet.IsOperatorVersion() || !SkyNet.Is360Only())
            {
                NGUITools.SetActive(m360LoginBtn, false);
            }
            else
            {
                if (GameProfile.SharedInstance.Player.mIsLoading360 == 0)
                {
                    NGUITools.SetActive(m360LoginBtn, true);
                    SkyNetSDKController.ThirdPartyLoginSuccessEvent += CallBack360LoadingAward;

                }
                else
                {
                    NGUITools.SetActive(m360LoginBtn, false);
                }
            }
        }

        if (LevelInfoMgr.ShareInstance != null)
        {
            LevelInfoMgr.ShareInstance.CloseLevelInfoMgr();
        }

        if (GameProfile.SharedInstance.IsCharacterIDLegal(activeCharID))
            mCurrentCharId = activeCharID;
        else if (!GameProfile.SharedInstance.IsCharacterIDLegal(mCurrentCharId))
        {
            CharacterStats tmpActiveCharacter = GameProfile.SharedInstance.GetActiveCharacter();
            mCurrentCharId = tmpActiveCharacter.characterId;
        }
        else
            return;

        AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_UI, 0.3f, 1);

        // Clears the pre-war prop selections each time the screen refreshes past the id check.
        GamePlayer.SharedInstance.bPrewarPropsStates.Clear();

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f, false);

        CharacterStats tmpCharacter = GameProfile.SharedInstance.GetActiveCharacterForID(mCurrentCharId);
        mCharacterRootHandle.OpenCharacterRootUI(tmpCharacter);

        UpdateEndlessRankUI();
        UpdateBtnLockUI();
        UpdateAwardTipsNum();
        UpdateCharacterTipsNum();
        SetSignInButtonEffectState();
        if (mTestAddMoneyButton != null)
            mTestAddMoneyButton.SetActive(false);

        // UpdatePrizeActivityTex needs the screen active, which SetActive(true) above guarantees.
        UpdatePrizeActivityTex();//更新限时抽奖活动按钮

        // Passing true hides all three red-dot tips on every full refresh; UpdataCircleTip without
        // the flag shows them from guide state.
        UpdataCircleTip(true);

        //商品包按钮是否打开
        bool tmpState = mCarouselItem.Open();
        if (!tmpState)
        {
            DisableCarouselPackageBtn();
        }

    }

    //更新无尽排行榜上面的每个关卡的最佳剩余时间
    public void UpdateEndlessRankUI()
    {
        mHighScore.text = GameProfile.SharedInstance.Player.endlessBestScore.ToString();
    }

    //无尽，Boss ,pk挑战是否打开标识
    public void UpdateBtnLockUI()
    {
        LevelDataMgr tmpDataMg = GameProfile.SharedInstance.Player.mLevelDataMgr;
        LevelOpenActionData tmpActionData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Endless);
        if (tmpActionData == null)
        {
            Debug.LogError("goto endless is error");
            return;
        }
        int tmpLevelId = tmpActionData.configData.openFuctionValue;
        LevelStats tmpState = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId);
        bool tmpIsLock = (true&&tmpState.bIsFirstPass) ? false : true;
        UIButton tmpEndlessBtn = mStartGameBtn.GetComponent<UIButton>();
        if (tmpEndlessBtn != null)
        {
            // The button is reset to Normal before its sprite names change, so the new sprite
            // applies right away.
            tmpEndlessBtn.SetState(UIButtonColor.State.Normal, false);
            if (tmpIsLock)
            {
                tmpEndlessBtn.normalSprite = tmpEndlessBtn.hoverSprite = tmpEndlessBtn.pressedSprite = "Btn_Red";
            }
            else
            {
                tmpEndlessBtn.normalSprite = tmpEndlessBtn.hoverSprite = tmpEndlessBtn.pressedSprite = "Btn_Gray";
            }
        }

        LevelOpenActionData tmpActionData1 = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Boss);
        LevelOpenActionData tmpActionData2 = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Pk);
        if (tmpActionData1 == null || tmpActionData2 == null)
        {
            Debug.LogError("goto boss is error");
            return;
        }
        int tmpLevelId1 = tmpActionData1.configData.openFuctionValue;
        LevelStats tmpState1 = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId1);
        int tmpLevelId2 = tmpActionData2.configData.openFuctionValue;
        LevelStats tmpState2 = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId2);

        LevelStats tmpState3 = tmpLevelId1 <= tmpLevelId2 ? tmpState1 : tmpState2;
        bool tmpIsLock1 = (true && tmpState3.bIsFirstPass) ? false : true;
        tmpEndlessBtn = mBossBtn.GetComponent<UIButton>();
        if (tmpEndlessBtn != null)
        {
            tmpEndlessBtn.SetState(UIButtonColor.State.Normal, false);
            if (tmpIsLock1)
            {
                tmpEndlessBtn.normalSprite = tmpEndlessBtn.hoverSprite = tmpEndlessBtn.pressedSprite = "Btn_Orange";
            }
            else
            {
                tmpEndlessBtn.normalSprite = tmpEndlessBtn.hoverSprite = tmpEndlessBtn.pressedSprite = "Btn_Gray";
            }
        }
    }

    /// <summary>
    /// Shows the badge only for a positive exchangeable count; the label is written even when the
    /// badge is hidden.
    /// </summary>
    public void UpdateCharacterTipsNum()
    {
        NGUITools.SetActive(mCharacterTips, CharacterNameTagMgr.CurrentCanExchangeNum > 0);
        mCharacterTipsNum.text = string.Empty + CharacterNameTagMgr.CurrentCanExchangeNum;
    }

    /// <summary>
    /// Sums claimable tollgate, daily and achievement rewards into one badge and picks which reward
    /// tab the reward window should favour. The daily and achievement counts are each compared with
    /// the tollgate count, and a later match overwrites an earlier one. For example, tollgate 2,
    /// daily 5 and achievement 3 gives Achievement, and the total of 10 shows as "9+". With no
    /// player, count stays 0, the badge is hidden and the tab stays on tollgate tasks.
    /// </summary>
    public void UpdateAwardTipsNum()
    {
        int count = 0;
        GetRewardType rewardType = GetRewardType.eGetRewardType_TollgateTask;
        PlayerStats tmpPlayer = GameProfile.SharedInstance.Player;
        if (tmpPlayer != null)
        {
            count = tmpPlayer.GetReceiveTollgateTaskNum();
            int dayTaskCount = tmpPlayer.GetReceiveDayTaskNum();
            int achieveCount = tmpPlayer.GetReceiveAchieveNum();

            if (count < dayTaskCount)
            {
                rewardType = GetRewardType.eGetRewardType_DayTask;
            }
            if (count < achieveCount)
            {
                rewardType = GetRewardType.eGetRewardType_Achievement;
            }
            count = dayTaskCount + achieveCount + count;
        }
        if (count > 9)
        {
            mAwardTipsNum.text = "9+";
        }
        else
        {
            mAwardTipsNum.text = string.Empty + count;
        }

        if (count == 0)
        {
            NGUITools.SetActive(mAwardTip, false);
        }
        else
        {
            NGUITools.SetActive(mAwardTip, true);
        }

        PELRIMEXGoodyBagMgr.Instance.SetGetRewardType(rewardType);
    }

    /// <summary>
    /// Closes through the UIBase window close and plays the same sound used on opening.
    /// </summary>
    public void CloseWndCharacterSelectUI()
    {
        CloseWindow();
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f, false);
    }

    /// <summary>
    /// Finds mCurrentCharId in the profile's character list. Only an unlocked or limited entry is
    /// made the active player character and returns true. An unknown id or a locked character
    /// returns false without changing anything.
    /// </summary>
    bool setActiveCharacter()
    {
        CharacterStats tmpCharacterState = GameProfile.SharedInstance.Characters.Find((CharacterStats charState) =>
        {
            return charState.characterId == mCurrentCharId;
        });
        if (tmpCharacterState != null)
        {
            if (tmpCharacterState.unlocked || tmpCharacterState.limited)
            {
                GameProfile.SharedInstance.Player.activePlayerCharacter = mCurrentCharId;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs setActiveCharacter again before starting, and stores the play mode on GameController
    /// before NewStartGame so the new game can read it.
    /// </summary>
    void StartGame(GameType gameType, ePlayGameMode playerMode)
    {
        if (!setActiveCharacter())
        {
            Debug.LogError("not find charId = " + mCurrentCharId);
            return;
        }
        GameController.SharedInstance.mPlayGameMode = playerMode;
        GameController.SharedInstance.NewStartGame(gameType, false);
    }

    /// <summary>
    /// The Pk gate uses fixed level 300005 and a fixed message, not the configured open-function
    /// level the other gates read.
    /// </summary>
    private void OnClickPkBtn(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PkBtn);

        LevelStats tmpState = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300005);
        if (tmpState.bIsFirstPass)
        {
            CommonDialogMgr.Instance.OkUI("通关第5关后解锁！");
        }
        else
        {
            PkPage.Instance.Open();
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PkPage.Instance.Open;
        }
    }

    /// <summary>
    /// Gated on the eFuctionAction_Lottery level. When open, it points the shop's return path at
    /// this screen rather than at the lottery.
    /// </summary>
    private void OnClickLotteryBtn(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_Lottery);

        LevelDataMgr tmpDataMg = GameProfile.SharedInstance.Player.mLevelDataMgr;
        LevelOpenActionData tmpActionData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Lottery);
        if (tmpActionData == null)
        {
            Debug.LogError("goto lottery is error");
            return;
        }
        int tmpLevelId = tmpActionData.configData.openFuctionValue;
        LevelStats tmpState = tmpDataMg.GetLevelStatsByLevelId(tmpLevelId);
        if (tmpState.bIsFirstPass)
        {
            string tmpString = "通关第" + tmpDataMg.GetLevelNameByLevelID(tmpLevelId) + "关后解锁！";
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenGuideCommonDilalog(tmpString, GotoWorldMap);
        }
        else
        {
            LotteryMgr.Instance.Open();
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
        }
    }
    /// <summary>
    /// Adds fixed amounts of four item types (1, 3, 1000 and 100) to the player, then refreshes the
    /// money display even when there is no player.
    /// </summary>
    private void OnClickTestAddMoneyButton(GameObject go)
    {
        PlayerStats tmpPlayer = GameProfile.SharedInstance.Player;
        if(tmpPlayer!=null)
        {
            tmpPlayer.AddGameMoney(eItemType.ItemType_Resurgence, 1);
            tmpPlayer.AddGameMoney(eItemType.ItemType_Energy, 3);
            tmpPlayer.AddGameMoney(eItemType.ItemType_Coin, 1000);
            tmpPlayer.AddGameMoney(eItemType.ItemType_Diamond, 100);
        }
        WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
    }

    /// <summary>
    /// Ignored while the screen is inactive. themeId is not used; only charID picks the character
    /// shown.
    /// </summary>
    public void UpdateCharacterGrid(int charID, int themeId)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        // update the selected item's display
        CharacterStats tmpTartgetChar = GameProfile.SharedInstance.GetActiveCharacterForID(charID);
        mCharacterRootHandle.OpenCharacterRootUI(tmpTartgetChar);
    }

    /// <summary>
    /// Passes null because OnClickCharBtn does not use its argument.
    /// </summary>
    private void OnClickCharacterCollider(GameObject go)
    {
        OnClickCharBtn(null);
    }

    public bool IsActive()
    {
        return gameObject.activeInHierarchy;
    }

    /// <summary>
    /// In tutorial mode the world-map panel's render queue is set to start at 6000 and its depth
    /// raised to 28 so it draws above the normal UI. Otherwise it goes back to automatic ordering
    /// at depth 5.
    /// </summary>
    public void UpdateLevelModeBtn(bool isShowTutorial)
    {
        if (isShowTutorial)
        {
            mLevelModeBtn.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
            mLevelModeBtn.GetComponent<UIPanel>().startingRenderQueue = 6000;
            mLevelModeBtn.GetComponent<UIPanel>().depth = 28;
        }
        else
        {
            mLevelModeBtn.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
            mLevelModeBtn.GetComponent<UIPanel>().depth = 5;
        }
    }

    /// <summary>
    /// Can only hide the sign-in effect, never show it. A false argument hides it at once.
    /// Otherwise it is hidden only when today's entry, matched by nSignInID equal to nCurrentDay,
    /// exists and is already signed. A missing effect object makes the call do nothing.
    /// </summary>
    public void SetSignInButtonEffectState(bool isshow = true)
    {
        if (mSignInButtonEffect == null)
        {
            return;
        }
        if (!isshow)
        {
            mSignInButtonEffect.SetActive(false);
            return;

        }

        PlayerStats tmpPlayer = GameProfile.SharedInstance.Player;
        if (tmpPlayer != null)
        {
            PELRIMEXSignInDataMgr tmpPELRIMEXSignInDataMgr = tmpPlayer.mPELRIMEXSignInDataMgr;
            List<SignInData> tmpList = tmpPELRIMEXSignInDataMgr.SignInDataListData;
            SignInData tmpData = tmpList.Find((SignInData data) =>
            {
                return data.nSignInID == tmpPELRIMEXSignInDataMgr.nCurrentDay;
            });

            if (tmpData != null && tmpData.bIsDoneSignIn)
                mSignInButtonEffect.SetActive(false);
        }
    }

    /// <summary>
    /// A count of zero or less hides the mail badge and leaves the label unchanged; a positive
    /// count shows the badge and writes the number. The activeSelf checks avoid setting an object
    /// to the state it already has.
    /// </summary>
    public void UpdateEmailTips(int nNumber)
    {
        if (nNumber <= 0)
        {
            if (mEmailTipGo.activeSelf)
            {
                mEmailTipGo.SetActive(false);
            }
            return;
        }
        if (!mEmailTipGo.activeSelf)
        {
            mEmailTipGo.SetActive(true);
        }
        mEmailTip.text = string.Empty + nNumber;
    }

    /// <summary>
    /// Returns null when no character root handle is assigned, otherwise whatever the handle
    /// reports.
    /// </summary>
    public CharacterStats getCurrentCharacterStas()
    {
        if (mCharacterRootHandle != null)
        {
            return mCharacterRootHandle.getCurrentCharacterStas();
        }

        return null;
    }




    /// <summary>
    /// Forwards to the character root handle and does nothing when it is not assigned.
    /// </summary>
    public void AddCharId2TotalList(int charid)
    {
        if (mCharacterRootHandle != null)
        {
            mCharacterRootHandle.AddCharId2TotalList(charid);
        }
    }

    //更新红点状态
    //is ForceNotActive:是否强制不显示
    public void UpdataCircleTip(bool isForceNotActive=false)
    {
        // Walks the three red dots in fixed order: 0 Boss, 1 Lottery, 2 entity lottery.
        // mCircleTips must hold at least three entries. Each dot starts hidden and takes its guide
        // state only when not forced off, so a true argument hides all three.
        bool tmpBool = false;
        for(int index = 0 ;index < 3 ;index ++)
        {
            tmpBool = false;   //默认不显示
            if(!isForceNotActive)//强制不显示，则直接隐藏
            {
                if(index == 0)
                {
                    tmpBool = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_Boss);
                }
                else if(index == 1)
                {
                    tmpBool = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_Lottery);
                }
                else if(index == 2)
                {
                    tmpBool = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_EnitiyLottery);
                }
            }
            mCircleTips[index].SetActive(tmpBool);
        }
    }

}
