/*
 * Fills and runs the level chooser for the level in GameLevelMgr's LevelToPlay. UpdateLevelUI
 * reads that level's task, cost and reward config into the labels and item slots before the window
 * is shown. The normal start button spends one energy and hands off to the cull panel. When energy
 * is short, an energy purchase goes through SkyNet and OnSkyNetNoamlSuccess starts the level
 * itself. The one-key pass path compares the special currency count with the first one-key cost in
 * the same way. Each purchase subscribes a success and failure handler as a pair before buying,
 * and whichever handler runs removes both.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseLevelUI : MonoBehaviour {
	public GameObject CloseBtn;
	public GameObject NormalPassBtn;

	public UILabel AwardNameLabel;
	public UILabel LevelNameLabel;

	/// <summary>
	/// One label per level task, filled in the task dictionary's order; unused labels are hidden.
	/// </summary>
	public UILabel[] TargetLabelLst;
	public ChooseLevelCommItem LevelConsumeItem;
	/// <summary>
	/// Reward slots are indexed from 0 and placed from prizeItemPos, whose row is chosen by the
	/// number of rewards, so the table covers one to four rewards.
	/// </summary>
	public ChooseLevelCommItem[] LevelAwardItemLst;

	// 奖励道具位置
	Vector3[][] prizeItemPos = {
		new Vector3[]{
			new Vector3(-165f,-60f, 0),
		},
		new Vector3[]{
			new Vector3(-165f,-60f, 0),
			new Vector3(-40.6f,-60.1f, 0),
		},
		new Vector3[]{
			new Vector3(-165f,-60f, 0),
			new Vector3(-40.6f,-60.1f,0),
			new Vector3(90.7f,-60.1f,0),
		},
		new Vector3[]{
			new Vector3(-165f,-60f, 0),
			new Vector3(-40.6f,-60.1f, 0),
			new Vector3(90.7f,-60.1f,0),
			new Vector3(225.6f,-60.1f,0),
		},
	};

	/// <summary>
	/// Click handlers are attached once; the normal pass button runs the energy check.
	/// </summary>
	void Start () {
		UIEventListener.Get(CloseBtn).onClick += OnClickCloseBtn;
		UIEventListener.Get(NormalPassBtn).onClick += OnClickNormalPassBtn;
	}

	public void OpenChooseLevelUI()
	{
		// Returning while already active skips both the refresh and the open sound, so repeated
		// calls do nothing.
		if( gameObject.activeSelf )		return;
		// Content is refreshed before activation, so the window appears with the current level's
		// data already in place.
		UpdateLevelUI();
		this.gameObject.SetActive(true);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false);
	}

    public void RealUpdateLevelRankUI()
    {
    }
    private void tryUpdateLevelRankUI()
    {
    }

	/// <summary>
	/// The task lookup and the name lookup at the end use the indexer and throw if the level has no
	/// entry. The letter and level-data lookups log and return early, so later sections keep
	/// whatever they showed before.
	/// </summary>
	public void UpdateLevelUI(){

		tryUpdateLevelRankUI();
		
		int LevelId = GameLevelMgr.SharedInstance.LevelToPlay;
        
		// 更新升级条件
		bool bIsLastLevel = GameLevelMgr.SharedInstance.IsLastLevel (LevelId);
		int LabelIdx = 0;
        Dictionary<int, LevelTaskConfigData> _dicLevelTaskConfigData = LoadConfigMgr.Instance.mDicLevelTaskConfigData[LevelId];
        foreach (KeyValuePair<int, LevelTaskConfigData> pair in _dicLevelTaskConfigData)
        {
			// Tasks beyond the label count are skipped; the loop keeps iterating but writes
			// nothing.
			if(LabelIdx < TargetLabelLst.Length) {
                if (pair.Value.taskType == (int)eLevelTaskConditionType.eLevelTaskConditionType_Words)
                {
					// For word tasks, completeCondition holds a numeric id into the letter-name
					// table, and the letter string found there is what gets highlighted; int.Parse
					// throws if the field is not an integer.
					int fubenTaskTypeID = int.Parse(pair.Value.completeCondition);

					LetterNameConfigData difficultyData = null;
					if (!LoadConfigMgr.Instance.mDicLetterNameConfigData.TryGetValue(fubenTaskTypeID, out difficultyData))
					{
						Debug.LogError("not find fubenTaskTypeID = " + fubenTaskTypeID);
						return;
					}
					string completeLetter = difficultyData.strLetterName;
                    // NGUI color markup wraps every occurrence of the target text in lastWord in
                    // yellow, padded by a space on each side; if the text does not occur, lastWord
                    // is shown unchanged.
                    string tip = pair.Value.lastWord.Replace(completeLetter, "[ffff00] " + completeLetter + " [-]");
					TargetLabelLst[LabelIdx].text = "·" + tip;
                } else {
                    // Other task types highlight the completeCondition text itself.
                    string tip = pair.Value.lastWord.Replace(pair.Value.completeCondition, "[ffff00] " + pair.Value.completeCondition + " [-]");
					TargetLabelLst[LabelIdx].text = "·" + tip;
                    if (pair.Value.taskType == (int)eLevelTaskConditionType.eLevelTaskConditionType_Time)
                    {
                        GameController.SharedInstance.LevelLimitedTime = 0f;
                    }
                }

				// Activating only when hidden leaves already visible labels alone.
				if(!TargetLabelLst[LabelIdx].gameObject.activeSelf) {
					TargetLabelLst[LabelIdx].gameObject.SetActive(true);
				}
				LabelIdx += 1;
            }
        }

		// Labels from LabelIdx onward have no task for this level; with three labels and one task,
		// labels 1 and 2 are hidden.
		for(int i = LabelIdx; i < TargetLabelLst.Length; ++i) {
			TargetLabelLst[i].gameObject.SetActive(false);
		}

		// 更新消耗
		FubenConfigData levelData = null;
		LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(LevelId, out levelData);
		// Returning here leaves the cost slot, reward slots and level name as they were.
		if (levelData == null)
		{
			Debug.LogError("Can not find LevelData ! LevelId : " +  LevelId);
			return;
		}

		// Every entry writes into the single LevelConsumeItem, so after the loop it shows the last
		// entry's number and icon; an empty array leaves it unchanged.
		for(int i=0; i<levelData.NormalCompConsumeNumbers.Length ; i++) {
			LevelConsumeItem.SetNumber(levelData.NormalCompConsumeNumbers[i]);
			LevelConsumeItem.SetIconSprite(levelData.NormalCompConsumePelrimex[i]);
		}

		// 更新奖励
		LevelStats levelStat = 
			GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId (LevelId);
		// claimAwardNum is the slot index during the loop and, afterward, the count of slots used,
		// which is where the hide loop starts.
		int claimAwardNum = 0;
		// A first-pass level shows the nFristPassAwardID prize list, otherwise the nPassAwardID3
		// list; both branches lay out slots the same way.
		if( levelStat.bIsFirstPass ) {
			AwardNameLabel.text = "首胜奖励：";
			
			List<PrizeShowData> firstpassAwards = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelData.nFristPassAwardID);
			int awardsCount = firstpassAwards.Count;
			// With three rewards PosIndex is 2, so slots go to x = -165, -40.6 and 90.7 at y about
			// -60. An empty list never indexes the table because the loop body does not run.
			int PosIndex = awardsCount - 1;
                foreach (PrizeShowData oneData in firstpassAwards)
                {
                    LevelAwardItemLst[claimAwardNum].SetIconSprite(oneData.eGoodsType, oneData.nGoodsId);
                    LevelAwardItemLst[claimAwardNum].SetNumber(oneData.nGoodsNum);

                    LevelAwardItemLst[claimAwardNum].transform.localPosition = prizeItemPos[PosIndex][claimAwardNum];

                    if (!LevelAwardItemLst[claimAwardNum].gameObject.activeSelf)
                    {
                        LevelAwardItemLst[claimAwardNum].gameObject.SetActive(true);
                    }
                    claimAwardNum++;

                }
        }else {
			AwardNameLabel.text = "三星奖励：";

			List<PrizeShowData> firstpassAwards = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelData.nPassAwardID3);
			int awardsCount = firstpassAwards.Count;
			int PosIndex = awardsCount - 1;

                foreach (PrizeShowData oneData in firstpassAwards)
                {
                    LevelAwardItemLst[claimAwardNum].SetIconSprite(oneData.eGoodsType, oneData.nGoodsId);
                    LevelAwardItemLst[claimAwardNum].SetNumber(oneData.nGoodsNum);

                    LevelAwardItemLst[claimAwardNum].transform.localPosition = prizeItemPos[PosIndex][claimAwardNum];

                    if (!LevelAwardItemLst[claimAwardNum].gameObject.activeSelf)
                    {
                        LevelAwardItemLst[claimAwardNum].gameObject.SetActive(true);
                    }
                    claimAwardNum++;

                }
        }

		// Slots past the used count are hidden, so rewards from a previously shown level do not
		// remain visible.
		for (int i= claimAwardNum; i<LevelAwardItemLst.Length; i++)
		{
			if( LevelAwardItemLst[i].gameObject.activeSelf) {
				LevelAwardItemLst[i].gameObject.SetActive( false );
			}
		}

		LevelNameLabel.text = "" + LoadConfigMgr.Instance.mDicFbConfigData[LevelId].strFbName;
	}
	
	/// <summary>
	/// Mirrors OpenChooseLevelUI: it does nothing when already hidden, otherwise it hides the
	/// window and plays the same window sound.
	/// </summary>
	public void CloseChooseLevelUI()
	{
		if( !this.gameObject.activeSelf )		return;
		this.gameObject.SetActive(false);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false);
	}
	
	void OnClickCloseBtn(GameObject go)
	{
		CloseChooseLevelUI();
	}

	/// <summary>
	/// Only the first entry of OneKeyCompConsumeNumbers is the price. When the special currency is
	/// short, a diamond shop item is bought for the difference: a price of 50 with 30 held asks
	/// GetShopItemIDByCount for 20. With enough, the price is passed to AddGameMoney as a negative
	/// diamond amount, the current level is recorded, the level state is updated, the level map
	/// opens and the chooser closes.
	/// </summary>
	void OnClickOneKeyPassBtn(GameObject go)
	{
		FubenConfigData levelData = null;
		int nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;
		LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue( nLevelId, out levelData );
		if (levelData == null)
		{
			Debug.LogError("NOT find Level Info Level : " +  nLevelId);
			return;
		}

		LevelStats levelStat = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId (nLevelId);

        if (GameProfile.SharedInstance.Player.specialCurrencyCount < levelData.OneKeyCompConsumeNumbers[0])
        {
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetOneKeyLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetOneKeyLeveFailed;
            PlayerStats player = GameProfile.SharedInstance.Player;
            int differNum = levelData.OneKeyCompConsumeNumbers[0] - player.specialCurrencyCount;
            string currentDiamondShopItemID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond, differNum);
            SkyNet.PurchaseProduct(currentDiamondShopItemID);
            
        }
        else
        {
            GameProfile.SharedInstance.Player.UpdateTollgateTaskData();

            string reason = DsTrack.GetMoneySDKText(eStatisticsSDK.UseDiamondConsumeOneKeyPassLevel);
            GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Diamond, -levelData.OneKeyCompConsumeNumbers[0], reason);
            
            GameProfile.SharedInstance.CurrentLevelID = nLevelId;

            GameLevelMgr.SharedInstance.UpdateLevelState();

            PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();

            // Serialize comes after every state change above, so the saved profile includes the
            // spent currency and the updated level state.
            GameProfile.SharedInstance.Serialize();
            
            CloseChooseLevelUI();
        }
	}
    
    /// <summary>
    /// The product is credited through AddSDKSuccessItem and the price check is repeated. Only if
    /// the credited amount now covers the price does the same pass sequence as the click handler
    /// run; otherwise nothing more happens.
    /// </summary>
    private void OnSkyNetOneKeyLeveSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetOneKeyLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetOneKeyLeveFailed;
        PlayerStats player = GameProfile.SharedInstance.Player;
        player.AddSDKSuccessItem(productsId);

        FubenConfigData levelData = null;
        int nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;
        LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out levelData);
        if (levelData == null)
        {
            Debug.LogError("NOT find Level Info Level : " + nLevelId);
            return;
        }

        if (player != null && player.specialCurrencyCount >= levelData.OneKeyCompConsumeNumbers[0])
        {
            LevelStats levelStat = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(nLevelId);

            GameProfile.SharedInstance.Player.UpdateTollgateTaskData();

            string reason = DsTrack.GetMoneySDKText(eStatisticsSDK.UseDiamondConsumeOneKeyPassLevel);
            GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Diamond, -levelData.OneKeyCompConsumeNumbers[0], reason);
            
            GameProfile.SharedInstance.CurrentLevelID = nLevelId;

            GameLevelMgr.SharedInstance.UpdateLevelState();

            PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
            
            GameProfile.SharedInstance.Serialize();
            
            CloseChooseLevelUI();
        }
        
    }

    /// <summary>
    /// Nothing is spent and the chooser stays open; the failure is logged to analytics.
    /// </summary>
    private void OnSkyNetOneKeyLeveFailed(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetOneKeyLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetOneKeyLeveFailed;
    }
    
	public void OnClickNormalPassBtn(GameObject go) {
		// A start costs one energy, so this branch runs when energyCount is 0 or lower.
		if( GameProfile.SharedInstance.Player.energyCount - 1 < 0 ) {
            PlayerStats player = GameProfile.SharedInstance.Player; 
            // differNum is the shortfall to one energy: 0 energy gives 1, and -2 gives 3.
            int differNum = 1 - player.energyCount;
            // When the push gift manager returns true for this start-game energy case, the
            // purchase starts at once with no prompt, and -1 is passed to the shop lookup instead
            // of the shortfall.
            bool isShowPigMsg = ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction( Accounting_Prop_Action.StartGame, Accounting_Prop_Type.Energy );
            if (isShowPigMsg)
            {
                SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetNoamlSuccess;
                SkyNetSDKController.PurchaseFailedEvent += OnSkyNetNomalLeveFailed;
                differNum = -1;
                string targetEnergyShopItemID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Energy, differNum);
                SkyNet.PurchaseProduct(targetEnergyShopItemID);
            }
            else
            {
                // The callback resets the dialog's delegate to null first, so it runs once and
                // does not fire for later dialogs. Confirming subscribes the purchase handlers and
                // buys the energy item for differNum; cancelling does nothing.
                CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (bool isOk) => {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
                
                    if(isOk)
                    {
                        SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetNoamlSuccess;
                        SkyNetSDKController.PurchaseFailedEvent += OnSkyNetNomalLeveFailed; 
                        string targetEnergyShopItemID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Energy, differNum);
                        SkyNet.PurchaseProduct(targetEnergyShopItemID);
                    }
                };
                // The dialog opens only after the callback is attached, with the shortfall and the
                // shop's tip text formatted into the message.
                CommonDialogMgr.Instance.OpenCommonDialogUI(string.Format("还需{0}能量才能开始关卡游戏,{1}？", differNum, 
                                                           PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(eItemType.ItemType_Energy, differNum)));
            }
            
            // Every short-energy path returns here; in those cases the level can only start later,
            // from OnSkyNetNoamlSuccess.
            return;
		}
		// The play mode is set before the cull panel opens, and StartLeveGame sets it again.
		GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Fuben;

		GameController.SharedInstance.CurrentGameMode = GameMode.Subway;
        string reason = DsTrack.GetMoneySDKText(eStatisticsSDK.FubenStartConsumeEnergy);
        GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Energy, -1, reason);

        // The chooser stays open at this point; WaitCullPanelSuccess is what closes it, along with
        // the result window, the tutorial hand and the character-select background.
        PELRIMEXCullPanelMgr.Instance.OpenPELRIMEXCullPanelUI(new PELRIMEXCullPanelUI.IntoOutFunction(StartLeveGame),
                                                    new PELRIMEXCullPanelUI.WaitFunction(WaitCullPanelSuccess));

	}

    void WaitCullPanelSuccess()
    {
        LevelResultUIMgr.Instance.CloseLevelResultUI();

        PELRIMEXTutorialHandClick.Instance.Close();

        WndCharacterSelectUIMgr.Instance.CloseBg();

        CloseChooseLevelUI();
    }

    /// <summary>
    /// Grants every entry of the nFristPassAwardID list on a first pass, otherwise the
    /// nPassAwardID3 list, through CommonAddAwardItem under one shared statistics reason; an empty
    /// list grants nothing.
    /// </summary>
    void levelWinGainAward(FubenConfigData levelConfigData, bool bIsFirstPass)
    {
        List<PrizeShowData> firstpassAwards = null;
        if (bIsFirstPass)
        {
            firstpassAwards = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nFristPassAwardID);         
        }
        else
        {
            firstpassAwards = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nPassAwardID3);
        }
        int rwardNum = firstpassAwards.Count;
        PrizeShowData oneAward = null;

        string reason = DsTrack.GetMoneySDKText(eStatisticsSDK.ClearanceGetAward);
        for (int i = 0; i < rwardNum; i++)
        {
            oneAward = firstpassAwards[i];

            GameProfile.SharedInstance.Player.CommonAddAwardItem(oneAward.eGoodsType, oneAward.nGoodsId, oneAward.nGoodsNum, reason);
        }
    }

    /// <summary>
    /// realStartLevel runs first, and only afterward are the Fuben and Subway modes and the in-game
    /// music applied.
    /// </summary>
    void StartLeveGame()
    {
        realStartLevel();

        GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Fuben;

        GameController.SharedInstance.CurrentGameMode = GameMode.Subway;

        AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_InGame, 0.3f);
    }
	
	/// <summary>
	/// Drops both subscriptions and credits the product. If energy is now at least one, it runs the
	/// same steps as StartLeveGame without the cull panel. One energy is then deducted with the
	/// start-game reason.
	/// </summary>
	private void OnSkyNetNoamlSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetNoamlSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetNomalLeveFailed;
        PlayerStats player = GameProfile.SharedInstance.Player;
        player.AddSDKSuccessItem(productsId);
		if( GameProfile.SharedInstance.Player.energyCount - 1 >= 0 ) {
			realStartLevel();
			GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Fuben;
			GameController.SharedInstance.CurrentGameMode = GameMode.Subway;
			AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_InGame, 0.3f);
		}

        string reason = DsTrack.GetMoneySDKText(eStatisticsSDK.FubenStartConsumeEnergy);
        GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Energy, -1, reason);
    }

    /// <summary>
    /// Nothing is spent and no level starts; the failure is logged to analytics.
    /// </summary>
    private void OnSkyNetNomalLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetNoamlSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetNomalLeveFailed;
    }
    
	/// <summary>
	/// Level state is started before the world map background closes and a new normal-type run
	/// begins.
	/// </summary>
	void realStartLevel()
    {
		GameLevelMgr.SharedInstance.StartLevel ();
        WorldMapUIMgr.Instance.backGroundUI.CloseUI();
        GameController.SharedInstance.NewStartGame( GameType.GameType_Nomal, true );
    }

	/// <summary>
	/// The button must carry its own UIPanel. For the tutorial, that panel gets an explicit render
	/// queue starting at 6000 and depth 28. Otherwise it returns to automatic queueing at depth 22.
	/// </summary>
	public void UpdateNormalPassBtn(bool isShowTutorial)
	{
        if (isShowTutorial)
        {
            NormalPassBtn.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
            NormalPassBtn.GetComponent<UIPanel>().startingRenderQueue = 6000;
            NormalPassBtn.GetComponent<UIPanel>().depth = 28;
        }
        else
        {
            NormalPassBtn.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
            NormalPassBtn.GetComponent<UIPanel>().depth = 22;
        }
	}
}
