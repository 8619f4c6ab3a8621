/*
 * Shows the rewards after a level is won and decides what happens next. OpenLevelRewardUI fills
 * the reward slots from the level's config and star count, saves progress and rank data, and
 * spreads the slots across the background. It may then chain a push-gift step or a guide popup.
 * The upgrade, skill and shop buttons hide this panel and set myOpenRewardUI as the opened
 * window's return callback, so closing that window brings the rewards back. The next-level button
 * spends one energy, buying any shortfall first through the purchase events, and the continue
 * button goes back to the level map.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelRewardUI : MonoBehaviour {
	public GameObject CharLevelUpBtn;
	public GameObject UpdateSkillBtn;
	public GameObject StarHelpRunBtn;
	public RankUPUI rankUPPanel;
	public GameObject ContinueBtn;
	public GameObject nextLevelBtn;
	public UILabel TipLabel;
	/// <summary>
	/// Reward slots, filled from index 0 upward; slots past the last one used are hidden.
	/// </summary>
	public ChooseLevelCommItem[] mAwardItemLst;
    public Transform mItemRoot;
    public UISprite mBg;
    /// <summary>
    /// Width of mBg, cached by UpdateItemPos; the slots are spread evenly across it.
    /// </summary>
    private float mTotleWidth;
	private int[][] itemPos = new int[][]{new int[4],new int[]{-50,50,0},new int[]{-80,0,80,0}, new int[]{-40,-120,40,120}};
    /// <summary>
    /// Rank before this pass's score is recorded, compared with the new rank in
    /// onCaculateLacolRank. UpdateLevelRewardUI overwrites the starting value before it is read.
    /// </summary>
    private int mOrigRank = 10000;
	public FingerTip mFingerTip;
	void Start()
	{
		UIEventListener.Get(ContinueBtn).onClick+=OnClickContinueBtn;
		UIEventListener.Get(nextLevelBtn).onClick+=OnClickNextLevelBtn;
		UIEventListener.Get(CharLevelUpBtn).onClick+=OnClickCharLevelUpBtn;
		UIEventListener.Get(UpdateSkillBtn).onClick+=OnClickUpdateSkillBtn;
		UIEventListener.Get(StarHelpRunBtn).onClick+=OnClickStarHelpRunBtn;
	}
	
	private void OnClickCharLevelUpBtn(GameObject go)
	{
		// Closing the upgrade panel reopens this panel. The shop's return callback points at the
		// upgrade panel, so leaving the shop goes back there rather than here.
		PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = myOpenRewardUI;
		PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI();
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;
		WndCharacterSelectUIMgr.Instance.OpenBg(true);
		gameObject.SetActive(false);
	}
	
	private void OnClickUpdateSkillBtn(GameObject go)
	{
		// Same chain as the upgrade button, with the prewar props panel in the middle.
		PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = myOpenRewardUI;
		PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI();
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI;
		WndCharacterSelectUIMgr.Instance.OpenBg(true);
		gameObject.SetActive(false);
	}
	
	private void OnClickStarHelpRunBtn(GameObject go)
	{
		// The shop returns straight to this panel.
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = myOpenRewardUI;
		PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift, 0);
		WndCharacterSelectUIMgr.Instance.OpenBg(true);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Return callback for the windows opened above. It reactivates the panel only if it is still
	/// hidden, so a repeat call does not restart the finger tip. It closes the shared background
	/// every time.
	/// </summary>
	private void myOpenRewardUI()
	{
		if(!gameObject.activeSelf)
		{
			mFingerTip.Open();
			gameObject.SetActive(true);
		}
		WndCharacterSelectUIMgr.Instance.CloseBg();
	}
	
    private void PushGiftEnd()
    {
		// Runs after the push-gift step or directly. It shows the lottery tip only when the
		// lottery function is open and its tip condition is met.
		LevelOpenActionData data = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_EntityLottery);
		if(!data.isOpen)
		{
			return;
		}
        bool isMeetTip = PELRIMEXLevelOpenActionDataMgr.Instance.IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneEnitiyLottery );  
        if (isMeetTip)
        {
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenPELRIMEXEntityTipUI();
        }
    }
	
    /// <summary>
    /// Order matters: UpdateLevelRewardUI records the old rank before saving the new score.
    /// IsShowNextLevelBtn reads LevelToPlay before the next-level button can advance it.
    /// </summary>
    public void OpenLevelRewardUI(int nLevelId, bool bIsFirstPass)
    {
        gameObject.SetActive(true);
        mFingerTip.Open();
        // Replays the pop-in scale tween from its start each time the panel opens.
        TweenScale tween = gameObject.GetComponent<TweenScale>();
        tween.ResetToBeginning();
        tween.PlayForward();
        UpdateLevelRewardUI(nLevelId, bIsFirstPass);
        GamePlayer.SharedInstance.AddNameBrandNum();
        PlayerStats currPlayer = GameProfile.SharedInstance.Player;
        if (null != currPlayer)
        {
            // Passes the star total across all levels, not only this level's stars.
            int totleLevelStar = currPlayer.mGameLeveMgr.GetTotleLevelStar();
            currPlayer.AddAchieveCount(eAchievementType.eAchievementType_GameLevelStarCount, totleLevelStar);
        }
        // 更新无底深渊排行数据
        ISingleton<EndlessRankNetwork>.Instance.UpdateDropRankData();
        //关卡排行数据
        int score = GamePlayer.SharedInstance.Score;
		LeveRankInfoNetwork.Instance.UpdateLevelRankData(score);  
        GamePlayer.SharedInstance.UpdataGameActiveData();      //每日体验数据累加
		GamePlayer.SharedInstance.UpdataDayTaskData();
		GamePlayer.SharedInstance.UpdataGameType();
        // One-way flag: it is set once level 300006 is played and is never cleared here.
        if (!GameProfile.SharedInstance.bIsGuideJumpFromBull && GameLevelMgr.SharedInstance.LevelToPlay == 300006)
        {
            GameProfile.SharedInstance.bIsGuideJumpFromBull = true;
        }
		GameProfile.SharedInstance.Serialize();
        IsShowNextLevelBtn();
		FubenConfigData data = null;
		// Levels whose strFbName parses above 5 run the push-gift action first, with PushGiftEnd
		// as its completion callback. Lower levels call PushGiftEnd at once. A level missing from
		// the config skips both, and int.Parse throws if strFbName is not numeric.
		if(LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(GameLevelMgr.SharedInstance.LevelToPlay,out data))
		{
			if(int.Parse(data.strFbName)>5)
			{
				ISingleton<PushGiftManager>.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_GameLevel_Win,PushGiftEnd);
			}
			else
			{
				PushGiftEnd();
			}
		}
		FuncOpenPopUI.GuideMode mode = PELRIMEXLevelOpenActionDataMgr.Instance.GetSkipGuideMode();
		// default(GuideMode) means no guide popup is pending.
		if(mode != default(FuncOpenPopUI.GuideMode))
		{
			if(mode != FuncOpenPopUI.GuideMode.eDeblockingNv)
			{
				WorldMapUIMgr.Instance.OpenFuncOpenUI(mode);
			}
			else
			{
				// For this mode the popup opens only when character 1002 is neither limited nor
				// unlocked and owns at least the name-brand count it needs.
				CharacterStats mCharactor = GameProfile.SharedInstance.GetActiveCharacterForID(1002);
				if(!mCharactor.limited && !mCharactor.unlocked)
				if(mCharactor.ownNameBrandNum>=mCharactor.nameBrandNum)
				WorldMapUIMgr.Instance.OpenFuncOpenUI(mode);
			}
		}
    }
  
    /// <summary>
    /// Spreads nToltleIndex slots evenly over mBg's width, centred on mItemRoot. Example: width 600
    /// and 3 slots give a step of 200 and x = -200, 0, 200. The dashed lines of slots 1 and 2 sit
    /// at each slot's left edge, x = -100 and 100, 10 units lower. Slot 0 gets no dashed line, and
    /// with 0 slots the loop does nothing.
    /// </summary>
    void UpdateItemPos(int nToltleIndex)
    {
        mTotleWidth = mBg.width;
        float startX = mTotleWidth * 0.5f;
        float iAvgWith = mTotleWidth / nToltleIndex;
        float x = 0;
        float y = 0;
        for (int n = 0; n < nToltleIndex; ++n)
        {
            x = iAvgWith * n + iAvgWith * 0.5f - startX;
            // Positions are computed in mItemRoot's local space, then converted to world space.
            mAwardItemLst[n].transform.position = mItemRoot.TransformPoint(new Vector3(x, 0, 0));
            if (n == 0)
            {
                continue;
            }
            //刷新虚线位置
            y = (x - iAvgWith * 0.5f);
            Vector3 loacalPos = mItemRoot.TransformPoint(new Vector3(y, -10, 0));
            mAwardItemLst[n].UpdateDiaoPos(loacalPos);
        }
    }
    
    /// <summary>
    /// Chooses the prize list: the first-pass award, or on later passes the award for 1, 2 or 3
    /// stars. Any other star value leaves the list null, which logs an error and fills no prize
    /// slots.
    /// </summary>
    private void UpdateLevelRewardUI(int nLevelId, bool bIsFirstPass)
    {
        FubenConfigData Fdata = null;
        if(LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out Fdata))
        {
            if (null != Fdata)
            {
                int nAwardCount = 0;
                List<PrizeShowData> prizeListInfo = null;
                if (bIsFirstPass)
                {
                    prizeListInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(Fdata.nFristPassAwardID);
                    TipLabel.text = "首次通关，获得丰厚奖励！";
                }
                else
                {
                    int iLevStar = GameLevelMgr.SharedInstance.LevelStar;
                    int score = GamePlayer.SharedInstance.Score;

                    switch (iLevStar)
                    { 
                        case 1:    //通关
                            {
                                prizeListInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(Fdata.nPassAwardID1);
                            }
                            break;
                        case 2:
                            {
                                prizeListInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(Fdata.nPassAwardID2);
                            }
                            break;
                        case 3:
                            {
                                prizeListInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(Fdata.nPassAwardID3);
                            }
                            break;
                    }
                    TipLabel.text = "恭喜！您获得了以下物";
                }
                if (null != prizeListInfo)
                {
                    nAwardCount = prizeListInfo.Count;
                }
                else
                {
                    Debug.LogError("获取奖励数据失败！！");
                }
                PrizeShowData prizeData = null;
                int index = 0;
                int coin = 0; //铜钱
                int nCoinAddPos = nAwardCount;
                // Precondition: mAwardItemLst needs a slot for every prize, plus one for the extra
                // coin entry.
                for (int i = 0; i < nAwardCount; i++)
                {
                    if (!mAwardItemLst[i].gameObject.activeSelf)
                    {
                        mAwardItemLst[i].gameObject.SetActive(true);
                    }
                    prizeData = prizeListInfo[i];
                    string strName = string.Empty;
                    int nAddCoin = 0;
                    // Item prizes take their name from the item table; other goods types get their
                    // name from UIDialogMgr.
                    if (prizeData.eGoodsType == PrizeGoodsType.PrizeGoods_Item)
                    {
                        ItemData config = null;
                        if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(prizeData.nGoodsId, out config))
                        {
                            // Item type 1 adds GamePlayer's CoinCountTotal to this slot's count
                            // and sets coin, which suppresses the separate coin slot below.
                            // Example: a prize of 50 with 120 coins shows 170.
                            if (config.nItemType == 1)
                            {
                                coin = GamePlayer.SharedInstance.CoinCountTotal;
                                nAddCoin = coin;
                                nCoinAddPos = nAwardCount - 1;
                            }
                        }
                        strName=config.strItemName;
                    }
                    else
					{
						strName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(prizeData.eGoodsType, prizeData.nGoodsId);
                    }
                    
                    mAwardItemLst[i].SetIconSprite(prizeData.eGoodsType, prizeData.nGoodsId, false);
                    mAwardItemLst[i].SetNumber(prizeData.nGoodsNum + nAddCoin, strName);
                    ++index;
                }
                //显示铜钱
                if (0 == coin && GamePlayer.SharedInstance.CoinCountTotal > 0)
                {
                    // Reached only when no item-type-1 prize took the coins and some were
                    // collected. It uses one more slot showing CoinCountTotal, with item 1001's
                    // icon and name.
                    if (!mAwardItemLst[index].gameObject.activeSelf)
                    {
                        mAwardItemLst[index].gameObject.SetActive(true);
                    }

                    ItemData config = null;
                    if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(1001, out config))
                    {
                        mAwardItemLst[index].SetIconSprite(PrizeGoodsType.PrizeGoods_Item, 1001, false);
                    }
                    mAwardItemLst[index].SetNumber(GamePlayer.SharedInstance.CoinCountTotal,config.strItemName);
                    ++index;
                }
                //上传Mutable Flow统计
		        HashtableHelp hashTable = new HashtableHelp();
		        hashTable.Add("method", "OnCalCculateLevelEnd");
		        hashTable.Add("appkey", GameProfile.appkey);
		        hashTable.Add("LevelId", nLevelId);
		        hashTable.Add("LevelPassStat", true);
		        hashTable.Add("LevelStars", GameLevelMgr.SharedInstance.LevelStar);
		        DsTrack.mutableFlowNew(hashTable);

                // Must be read before UpdateMyRankData below; otherwise the old and new rank would
                // be the same and no rise would show.
                mOrigRank = GameProfile.SharedInstance.Player.mGameLeveMgr.GetMyLevelRank(nLevelId);      //过关前排名
                //过关后更新本关信息
                GameProfile.SharedInstance.Player.mGameLeveMgr.UpdateMyRankData(nLevelId, GamePlayer.SharedInstance.Score, GameLevelMgr.SharedInstance.LevelStar);
				
				// CurrentLevelID only moves forward; replaying an earlier level leaves it
				// unchanged.
				if(GameLevelMgr.SharedInstance.LevelToPlay > GameProfile.SharedInstance.CurrentLevelID)
				{
					GameProfile.SharedInstance.CurrentLevelID = GameLevelMgr.SharedInstance.LevelToPlay;
				}            
                //通关数据保存
                GameLevelMgr.SharedInstance.UpdateLevelState();
                GameProfile.SharedInstance.Serialize();

                // Hides every slot past the ones just filled, so slots left from an earlier
                // opening with more rewards do not stay visible.
                for (int i = index; i < mAwardItemLst.Length; ++i)
                {
                    if (mAwardItemLst[i].gameObject.activeSelf)
                    {
                        mAwardItemLst[i].gameObject.SetActive(false);
                    }
                }
                // Runs after UpdateMyRankData, so GetMyLevelRank returns the new rank.
                onCaculateLacolRank(nLevelId, GamePlayer.SharedInstance.Score);
                // index counts the prize slots plus the optional coin slot.
                UpdateItemPos(index);
                GameProfile.SharedInstance.SerializeGameLeveRank();
            }
            else
            {
                Debug.LogError("Can not find LevelAwardConfigData ! LevelId : " + nLevelId);
            }
        }
    }

    /// <summary>
    /// Maps a rank to a fraction. Ranks 1 to 5 get fixed values; any other rank gets a random value
    /// between 0.2 and 0.8 from Unity's Random, so repeated calls differ.
    /// </summary>
    public static float getRandomRange(int rank)
    {
        float percent = 0.1f;
        switch (rank)
        {
            case 1:
                percent = 0.99f;
                break;
            case 2:
                percent = 0.98f;
                break;
            case 3:
                percent = 0.988f;
                break;
            case 4:
                percent = 0.968f;
                break;
            case 5:
                percent = 0.95f;
                break;
            default:
                percent = Random.Range(0.2f, 0.8f);
                break;
        }
        return percent;
    }

    /// <summary>
    /// upRank is how many places the rank number dropped, and zero when it stayed or grew. Example:
    /// 120 before and 100 after gives 20. The rank panel is updated only when the level's rank
    /// range data is filled; otherwise it is hidden and the 0.58 default goes unused.
    /// </summary>
    private void onCaculateLacolRank(int nLevelID, int finalScore)
    {
        GameLeveDataMgr gameLevelMgr = GameProfile.SharedInstance.Player.mGameLeveMgr;
        LevelRankRangeData ranData = gameLevelMgr.GetLevelRankRangeData(nLevelID);
        int curRank = gameLevelMgr.GetMyLevelRank(nLevelID);

        float percent = 0.58f;
        int upRank = 0;
        if (curRank < mOrigRank)
        {
            upRank = mOrigRank - curRank;
        }
        if (ranData != null && ranData.HasBeenFilled)
        {
            percent = ranData.GetCurPercent(curRank);
            rankUPPanel.UpdateRankUPPanel(mOrigRank, upRank, percent);
        }
        else
        {
            rankUPPanel.gameObject.SetActive(false);
        }
    }


	public void CloseLevelRewardUI() {
		gameObject.SetActive(false);
	}

    private void OnClickContinueBtn(GameObject go)
    {
        gameObject.SetActive(false);
		GameLevelMgr.SharedInstance.UpdateLevelState();          //通关下一关 对上一关的数据进行修正
		// Leaving the shop reopens the level map.
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;
		WndCharacterSelectUIMgr.Instance.OpenBg(true);
		PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
    }

    private void OnClickNextLevelBtn(GameObject go)
    {
		
		// True when energy is zero or less. The purchase covers the shortfall up to one: 0 energy
		// buys 1, and -2 buys 3. Both handlers are added just before the purchase, and either
		// handler removes both.
		if(GameProfile.SharedInstance.Player.energyCount - 1 <0 ) {
			
			SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetNoamlSuccess;
			SkyNetSDKController.PurchaseFailedEvent  += OnSkyNetNomalLeveFailed;
			
			PlayerStats player = GameProfile.SharedInstance.Player;
			int nEnergyNum = 1 - player.energyCount;
			string shopID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Energy,nEnergyNum);
			SkyNet.PurchaseProduct(shopID);
            return;
		}
		
		ReadyStartNextGame();
		
	}
	
	void OnSkyNetNoamlSuccess(string productsId){
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetNoamlSuccess;
		SkyNetSDKController.PurchaseFailedEvent  -= OnSkyNetNomalLeveFailed;
		ReadyStartNextGame();
	}
	
	void OnSkyNetNomalLeveFailed(string productsId){
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetNoamlSuccess;
		SkyNetSDKController.PurchaseFailedEvent  -= OnSkyNetNomalLeveFailed;
	}
	
	/// <summary>
	/// Advances to the next level and spends the one energy. It then opens the cull panel with
	/// StartLeveGame and WaitCullPanelSuccess as its two callbacks; this panel is closed through
	/// the latter.
	/// </summary>
	void ReadyStartNextGame(){
		GameLevelMgr.SharedInstance.LevelToPlay ++;
	
		string strMoneyType = DsTrack.GetMoneySDKText(eStatisticsSDK.statePlayCost);

		GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Energy, -1, strMoneyType);	

		GameLevelMgr.SharedInstance.StartLevel();
		PELRIMEXCullPanelMgr.Instance.OpenPELRIMEXCullPanelUI(StartLeveGame,WaitCullPanelSuccess);

	}
	private void WaitCullPanelSuccess()
	{
		CloseLevelRewardUI();
	}
	
	private void StartLeveGame()
	{
		// Play mode and game mode are set before NewStartGame, so the new run starts in Fuben play
		// mode on the Subway game mode.
		GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Fuben;
		GameController.SharedInstance.CurrentGameMode = GameMode.Subway;
		GameController.SharedInstance.NewStartGame(GameType.GameType_Nomal, true);
		AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_InGame, 0.3f, 1.0f);
		
	}
	
    /// <summary>
    /// Hides the next-level button when the current level's strFbName parses to a number at least
    /// the count of configured levels, e.g. 20 levels and a name of "20". A non-numeric name keeps
    /// the button shown, and the indexer throws if LevelToPlay has no config entry.
    /// </summary>
    public void IsShowNextLevelBtn()
    {
        int iLevel = GameLevelMgr.SharedInstance.LevelToPlay;
        Dictionary<int, FubenConfigData> iDic = LoadConfigMgr.Instance.mDicFbConfigData;
        FubenConfigData data = iDic[iLevel];
        int iCount = iDic.Count;
        int iFbname = -1;
        bool bValue = int.TryParse(data.strFbName, out iFbname);
        if (bValue && iFbname >= iCount)
        {
            nextLevelBtn.SetActive(false);
        }
        else nextLevelBtn.SetActive(true);
    }
}
