/*
 * Runs the level-failed panel. OpenLevelLoseUI shows it with the bonus-adjusted total score, then
 * pushes rank, activity and task updates, saves the profile and may trigger a gift push. The
 * button handlers then pass control to the level map, a replay, or the upgrade, props and shop
 * screens. The upgrade, props and shop paths hide this panel and register myOpenLoseUI as the
 * target window's PreWindowCallBack, so coming back from those screens reopens it. The one-key
 * pass path charges diamonds for GameLevelMgr.LevelToPlay. When the balance is short, it first
 * buys the missing amount through SkyNet, and both purchase handlers unsubscribe both events.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelLoseUI : MonoBehaviour 
{

	// ===============================组件==========================================
	public GameObject		BackBtn;
	public GameObject       PlayAgainBtn;
	public GameObject 		CharLevelUpBtn;
	public GameObject 		UpdateSkillBtn;
	public GameObject 		StarHelpRunBtn;
	public UILabel			EncourageLab;
	public UILabel 			scoreLabel;
	public FingerTip mFingerTip;
	// ==============================================================================

	
	void Start () 
	{ 	
		// Handlers are added with += in Start, which Unity runs once per component, so reopening
		// the panel does not stack duplicate subscriptions.
		UIEventListener.Get (BackBtn).onClick +=OnClickBackBtn;
		UIEventListener.Get (CharLevelUpBtn).onClick += OnClickCharLevelUpBtn;
		UIEventListener.Get (UpdateSkillBtn).onClick += OnClickUpdateSkillBtn;
		UIEventListener.Get (StarHelpRunBtn).onClick += OnClickStarHelpRunBtn;
		UIEventListener.Get (PlayAgainBtn).onClick+=OnClickPlayAgainBtn;
	}

	/// <summary>
	/// nLevelId only feeds IsLastLevel here; the gift-push check below looks up
	/// GameLevelMgr.LevelToPlay instead.
	/// </summary>
	public void OpenLevelLoseUI(int nLevelId)
	{
		gameObject.SetActive (true);
		mFingerTip.Open ();

        bool bIsLastLevel = GameLevelMgr.SharedInstance.IsLastLevel(nLevelId);

        // The shown value is the run score raised by the character, prop and GamePlayer score
        // bonuses through LevelResultMainUI.GetTotalScore. For example, a score of 1000 with a
        // bonus of 2500 (25%) shows 1250.
        int nTotalScore = LevelResultMainUI.GetTotalScore();

		scoreLabel.text = nTotalScore.ToString();

        ISingleton<EndlessRankNetwork>.Instance.UpdateDropRankData();

        GamePlayer.SharedInstance.AddNameBrandNum();
        GamePlayer.SharedInstance.UpdataGameActiveData();
        GamePlayer.SharedInstance.UpdataDayTaskData();
        GamePlayer.SharedInstance.UpdataGameType();
        // The profile is saved once, after all four GamePlayer updates above have run.
        GameProfile.SharedInstance.Serialize();

        //推送礼包
        FubenConfigData tempFubenConfigData = null;
        // The gift push fires only when a config exists for the level and its strFbName parses to
        // an integer above 5. A name of "6" pushes and "5" does not; int.Parse throws if the name
        // is not numeric.
        if (LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(GameLevelMgr.SharedInstance.LevelToPlay, out tempFubenConfigData))
        {
            if (int.Parse(tempFubenConfigData.strFbName) > 5)
            {
                ISingleton<PushGiftManager>.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_GameLevel_Lose, null);
            }
        }
	}
	/// <summary>
	/// The shop's PreWindowCallBack is pointed at the level map before the map opens. This
	/// overwrites any myOpenLoseUI set by the shop button, so leaving the shop later returns to the
	/// map.
	/// </summary>
	void OnClickBackBtn(GameObject go)
	{
		gameObject.SetActive (false);
		GameLevelMgr.SharedInstance.UpdateLevelState ();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
	}

    /// <summary>
    /// Replay is handed to the choose-level UI as if its normal-pass button were clicked with no
    /// sender; this panel is not hidden here.
    /// </summary>
    void OnClickPlayAgainBtn(GameObject go)
    {
        WorldMapUIMgr.Instance.mChooseLevelUI.OnClickNormalPassBtn (null);
    }
    /// <summary>
    /// Compares specialCurrencyCount with the first entry of OneKeyCompConsumeNumbers. If short, it
    /// buys a diamond shop item sized to the shortfall; otherwise it completes the pass at once.
    /// For example, a cost of 30 with a balance of 12 requests an item for 18.
    /// </summary>
    void OnClickOneKeyPassBtn(GameObject go)
    {
        FubenConfigData levelConfigData = null;
        int nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;
        LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out levelConfigData);
        if (levelConfigData == null)
        {
            Debug.LogError("NOT find Level Info Level : "+nLevelId);
            return;
        }
        LevelStats ThisLevelData = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(nLevelId);
        if (GameProfile.SharedInstance.Player.specialCurrencyCount < levelConfigData.OneKeyCompConsumeNumbers[0])
        {
            Debug.LogError("+++++++++++++ coin i own: " + GameProfile.SharedInstance.Player.specialCurrencyCount + "++++++++++++++");
            // Both events are subscribed together, and each handler removes both, so a single
            // purchase outcome leaves neither handler attached.
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetOneKeyLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetOneKeyLeveFailed;
            PlayerStats playStat = GameProfile.SharedInstance.Player;
            int nNumber = levelConfigData.OneKeyCompConsumeNumbers[0] - playStat.specialCurrencyCount;
            string strItemId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond, nNumber);
            SkyNet.PurchaseProduct(strItemId);
        }
        else
        {
            OneKeyPassSuccess();
        }        
    }

    /// <summary>
    /// Deducts the one-key cost as diamonds and records the level as CurrentLevelID. It then
    /// updates level state, saves, hides this panel and returns to the level map with moving boxes
    /// reset and the level list refreshed.
    /// </summary>
    void OneKeyPassSuccess()
    {
        FubenConfigData levelConfigData = null;
        int nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;
        LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out levelConfigData);
        if (levelConfigData == null)
        {
            Debug.LogError("NOT find Level Info Level : " + nLevelId);
            return;
        }
        LevelStats ThisLevelData = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(nLevelId);

        string strConsumeSDKMoneyText = DsTrack.GetMoneySDKText(eStatisticsSDK.ePassLevelByPayConsume);
        GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Diamond, -levelConfigData.OneKeyCompConsumeNumbers[0], strConsumeSDKMoneyText);

        GameProfile.SharedInstance.CurrentLevelID = nLevelId;
        GameLevelMgr.SharedInstance.UpdateLevelState();        
        // Saving after the deduction and the level update keeps both in the same stored profile.
        GameProfile.SharedInstance.Serialize();
        gameObject.SetActive(false);

        MovingBoxMgr.ShareInstance.Reset();
        WorldMapUIMgr.Instance.mChooseLevelUI.UpdateLevelUI();
        PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
    }

    /// <summary>
    /// After a successful purchase, records the product and grants the level's pass awards, then
    /// opens the win panel. It also deducts the one-key cost and updates level state. Unlike
    /// OneKeyPassSuccess, it leads to the win panel rather than the level map.
    /// </summary>
    void OnSkyNetOneKeyLeveSuccess(string productsId)
    {
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetOneKeyLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetOneKeyLeveFailed;
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
        PlayerStats player = GameProfile.SharedInstance.Player;
        player.AddSDKSuccessItem(productsId);
        FubenConfigData levelConfigData = null;
        int nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;
        LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out levelConfigData);
        if (levelConfigData == null)
        {
            Debug.LogError("NOT find Level Info Level : " + nLevelId);
            return;
        }
        LevelStats ThisLevelData = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(nLevelId);
        // The award list and the win panel both use bIsFirstPass as read here, before
        // UpdateLevelState is called below.
        levelWinGainAward(levelConfigData, ThisLevelData.bIsFirstPass);

        LevelResultUIMgr.Instance.OpenLevelWinUI(nLevelId, ThisLevelData.bIsFirstPass);

        string strConsumeSDKMoneyText = DsTrack.GetMoneySDKText(eStatisticsSDK.ePassLevelByPayConsume);
        GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Diamond, -levelConfigData.OneKeyCompConsumeNumbers[0], strConsumeSDKMoneyText);
        GameProfile.SharedInstance.CurrentLevelID = nLevelId;
        GameLevelMgr.SharedInstance.UpdateLevelState();

        GameProfile.SharedInstance.Serialize();
        gameObject.SetActive(false);        
    }

    /// <summary>
    /// A failed purchase only logs and unsubscribes; no currency or level state changes.
    /// </summary>
    void OnSkyNetOneKeyLeveFailed(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed");
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetOneKeyLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetOneKeyLeveFailed;
    }       



    /// <summary>
    /// Uses the first-pass prize list when bIsFirstPass is true, otherwise the nPassAwardID3 list.
    /// Each entry is added through CommonAddAwardItem, tagged with the pass-level award statistics
    /// text; an empty list grants nothing.
    /// </summary>
    void levelWinGainAward(FubenConfigData levelConfigData, bool bIsFirstPass)
    {
        List<PrizeShowData> listGainAwardInfo = null;
        if (bIsFirstPass)
        {            
            listGainAwardInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nFristPassAwardID);
        }
        else
        {            
            listGainAwardInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(levelConfigData.nPassAwardID3);
        }
        int nGainItemKindCount = listGainAwardInfo.Count;
        PrizeShowData gainItemInfo = null;

        string strConsumeSDKMoneyText = DsTrack.GetMoneySDKText(eStatisticsSDK.ePassLevelAward);

        for (int i = 0; i < nGainItemKindCount; i++)
        {
            gainItemInfo = listGainAwardInfo[i];            
            GameProfile.SharedInstance.Player.CommonAddAwardItem(gainItemInfo.eGoodsType, gainItemInfo.nGoodsId, gainItemInfo.nGoodsNum, strConsumeSDKMoneyText);
        }
    }

	/// <summary>
	/// The upgrade panel's back callback reopens this panel, while the shop's back callback reopens
	/// the upgrade panel. A trip to the shop from the upgrade screen therefore returns to the
	/// upgrade screen first.
	/// </summary>
	void OnClickCharLevelUpBtn(GameObject go)
	{
        PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = myOpenLoseUI;
        PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        gameObject.SetActive(false);
	}

	/// <summary>
	/// Same chain as the upgrade button: shop back returns to the props screen, and props back
	/// returns to this panel.
	/// </summary>
	void OnClickUpdateSkillBtn(GameObject go)
	{
        PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = myOpenLoseUI;
        PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI;
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the shop straight on its SuperGift state; leaving the shop calls myOpenLoseUI.
	/// </summary>
	void OnClickStarHelpRunBtn(GameObject go)
	{
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = myOpenLoseUI;
        PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift, 0);
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        gameObject.SetActive(false);
	}

    /// <summary>
    /// Used as a PreWindowCallBack. The finger tip and panel are reopened only when hidden, so a
    /// repeated call does not restart the tip. The shared background opened by the button handlers
    /// is always closed.
    /// </summary>
    void myOpenLoseUI()
    {
        if (!gameObject.activeSelf)
        {
            mFingerTip.Open();
            gameObject.SetActive(true);
        }
        WndCharacterSelectUIMgr.Instance.CloseBg();
    }

	/// <summary>
	/// Called from LevelResultUIMgr.CloseLevelResultUI. It only hides the panel and leaves any
	/// registered callbacks in place.
	/// </summary>
	public void CloseLevelLoseUI()
	{
		gameObject.SetActive (false);
	}
}
