/*
 * Drives the endless-mode result screen. OpenResultUI resets the displayed score, and
 * UpdateLevelResultUI computes the bonus-adjusted coins and score, pays them out and records best
 * scores and rank data. Update then rolls the score label up to the final value. Bonuses are in
 * hundredths of a percent, where 10000 means 100%. AddCointPrecent and AddScorePercent build them
 * from the active character, its double-coin spell, active prewar props and GamePlayer's score
 * addition. In endless non-PVP runs, a rank request one second later fills the rank-up panel
 * through onTop50 or onLocalCaculateRank.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LevelResultMainUI : MonoBehaviour
{

	// ===============================组件==========================================
	public RankUPUI rankUPPanel;
	public GameObject BackBtn;
    public GameObject ShareBtn;
	public 	UILabel		PercentLab;
	public 	UILabel		CoinCountLab;
	public 	UILabel		CoinAddLabel;
	public 	UILabel		ScoreAddLabel;
	
	
	/// <summary>
	/// Coins after the coin bonus; also handed to PVPLogic when leaving a PVP run.
	/// </summary>
	public	int 		totalCoinCount;
	public	float       RankPercent;

    /// <summary>
    /// Assigned in Awake, so Instance stays null until this object has awoken.
    /// </summary>
    static LevelResultMainUI inc;
	// ==============================================================================
	
	
	// =================================局部变量=========================================
	private int 		 scoreCountdown = 0;

    /// <summary>
    /// True while Update rolls the score label. It is set at the end of UpdateLevelResultUI and
    /// cleared once the roll passes toatalScore.
    /// </summary>
    private bool bIsGetFinalResult = false;
    private bool bIsRankEnd = false;
    /// <summary>
    /// Per-frame step: one twentieth of the total, with a minimum of 1. With a total of 1000, the
    /// step is 50; the label reaches 1000 on frame 20 and the roll clamps and stops on frame 21.
    /// </summary>
    private int nScoreAddNum;
	// ==============================================================================

    public int toatalScore
    {
        // Every read and write of the total score goes through DataLock's simple-data slot under
        // LevelResultTotalScore, not a field.
        get { return DataLock.Instance.getSimpleData("LevelResultTotalScore"); } 
		set { DataLock.Instance.setSimpleData("LevelResultTotalScore",value); }  
    }

    void Awake()
    {
        inc = this;
    }
    public static LevelResultMainUI Instance
    {
        get
        {
            return inc;
        }

    }
	// ==============================================================================

    public UILabel totalScoreLabel;
    public UILabel travelDistanceLabel;
    public UILabel comboCountLabel;
    public UILabel boxCountLabel;
    public UILabel beatDownCountLabel;
    public UILabel answerCorrectCountLabel;
	void Start () 
	{ 	
		UIEventListener.Get (BackBtn).onClick += OnClickBackBtn;
        UIEventListener.Get(ShareBtn).onClick += OnClickShareBtn;
	}
    void Update()
    {
        // The <= test lets the loop take one more step after hitting the exact total. That
        // overshoot is what triggers the clamp, stops the looping roll sound and plays the end
        // sound.
        if (bIsGetFinalResult && scoreCountdown <= toatalScore)
        {
            scoreCountdown += nScoreAddNum;
            if (scoreCountdown > toatalScore)
            {
                scoreCountdown = toatalScore;

                bIsGetFinalResult = false;
                AudioManager.SharedInstance.StopGameEffectsMusic(AudioManager.Sound_List.RollScoreA);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.RollScoreEnd,false);
            }
            // The label is written every rolling frame, including the final clamped value.
            totalScoreLabel.text = "" + scoreCountdown;               
        }
    }

	public void OpenResultUI()
	{
        // An early return when already open keeps UpdateLevelResultUI from paying coins and gems a
        // second time.
        if (gameObject.activeSelf == true)
        {
            return;
        }

		gameObject.SetActive (true);
        // The share button is hidden for operator builds or when GlobalConfig.closeShare is set.
        if (SkyNet.IsOperatorVersion() || GlobalConfig.closeShare)
        {
            NGUITools.SetActive(ShareBtn, false);
        }
        else
        {
            NGUITools.SetActive(ShareBtn, true);
        }
		// Resetting before UpdateLevelResultUI keeps Update from rolling a previous run's numbers.
		// The rolling flag stays false until the new total and step are ready.
		toatalScore = 0;
		scoreCountdown = 0;
        bIsGetFinalResult = false;
		UpdateLevelResultUI ();

        GamePlayer.SharedInstance.AddNameBrandNum();
        GamePlayer.SharedInstance.UpdataGameActiveData();
        GamePlayer.SharedInstance.UpdataDayTaskData();
        GamePlayer.SharedInstance.UpdataGameType();
        GameProfile.SharedInstance.Serialize();
        
        if (GamePlayer.SharedInstance.mIsPVP)
        {
            ISingleton<PVPLogic>.Instance.OnEndGameUIShow();
        }

        // PushGiftEnd runs as the callback of the endless-end gift push.
        ISingleton<PushGiftManager>.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_Endless_End, PushGiftEnd);
    }
    private void PushGiftEnd()
    {
        // The entity-lottery tip opens only when that function is unlocked and its tip condition
        // is met.
        LevelOpenActionData data5 = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_EntityLottery);
        if (!data5.isOpen)
        {
            return;
        }
        bool isOpen = PELRIMEXLevelOpenActionDataMgr.Instance.IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneEnitiyLottery);
        if (isOpen)
        {
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenPELRIMEXEntityTipUI();
        }
    }

	/// <summary>
	/// Reads distance-rate config entry 4 and returns nRate[i] for the first stage where min &lt;
	/// score &lt; max, both bounds exclusive. A mismatched rate/min array length, no matching stage
	/// or a missing entry all give 95. Every result gets random jitter in [-3.99, 3.99]. For
	/// example, a stage of 1000–5000 with rate 60 and score 3000 gives 56.01 to 63.99.
	/// </summary>
	float GetRankPercent()
	{
		int Score = GamePlayer.SharedInstance.Score;
		
		Dictionary<int,TrackDistanceRateConfigData> distancePercentConfig = LoadConfigMgr.Instance.mDicTrackDistanceRateConfigData;
		TrackDistanceRateConfigData tempTrackDistanceRateConfigData = null;
		float rankPercent = 0;
		
		//查找数据
		if(distancePercentConfig.TryGetValue(4, out tempTrackDistanceRateConfigData))
		{
			int rateLength = tempTrackDistanceRateConfigData.nRate.Length;
			int minTrackDistanceLength = tempTrackDistanceRateConfigData.nMinDistanceStage.Length;
			//数据异常打印信息
			if(rateLength != minTrackDistanceLength)
			{
				Debug.LogError("配置出错！！！");
				return 95 + UnityEngine.Random.Range(-3.99f,3.99f);
			}
			//查找数据
			for(int i = 0; i<rateLength;i++)
			{
				// A score exactly equal to a stage bound matches no stage and falls through to 95.
				if(Score > tempTrackDistanceRateConfigData.nMinDistanceStage[i]
				   &&Score < tempTrackDistanceRateConfigData.nMaxDistanceStage[i])
				{
					rankPercent = tempTrackDistanceRateConfigData.nRate[i];
					return rankPercent + UnityEngine.Random.Range(-3.99f,3.99f);
				}
			}

            return 95 + UnityEngine.Random.Range(-3.99f, 3.99f);
		}
		else
		{
			//查找失败！
			Debug.LogError("配置出错！！！");
			return 95 + UnityEngine.Random.Range(-3.99f,3.99f); 
		}
	}
	
	void UpdateLevelResultUI()
	{
		RankPercent = GetRankPercent();
		totalCoinCount = GamePlayer.SharedInstance.CoinCountTotal;
		
		// The "f" format uses the current culture's default decimal digits, two under the
		// invariant culture.
		PercentLab.text = "超过全宇宙" + String.Format("{0:f}",RankPercent) + "%的玩家";
		
		int CoinPercent = AddCointPrecent ();
		
		// Integer division drops the fraction: a bonus of 2550 is shown as +25%.
		CoinAddLabel.text = "+" + CoinPercent/100 + "%";
		// The product is formed in int before dividing. For example, 800 coins with a bonus of
		// 2500 gives 800 * 12500 / 10000 = 1000.
		totalCoinCount = totalCoinCount * (10000 + CoinPercent) / 10000;
		
		int ScorePercent = AddScorePercent();
		// This must run before GamePlayer.Score is overwritten further down, because GetTotalScore
		// uses that score as its base.
		toatalScore = GetTotalScore(ScorePercent);
		
		ScoreAddLabel.text = "+" + ScorePercent/100 + "%";

        // Distance and score bonus are fed to ScoreVerify here so that Verify below can check the
        // total against them.
        ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_Distance, GameController.SharedInstance.DistanceTraveled);
        ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_ScoreAddition, ScorePercent);

        PlayerStats playStat = GameProfile.SharedInstance.Player;
        if (playStat != null)
        {
            if (!GamePlayer.SharedInstance.mIsPVP)
            {
                // Coins are paid with the endless or endless-PVP statistics tag. Only non-PVP runs
                // also log the EndlessResult flow event.
                playStat.AddGameMoney(eItemType.ItemType_Coin, totalCoinCount, eStatisticsSDK.eEndless + string.Empty);

                // 无尽模式，关卡完成
                HashtableHelp data = new HashtableHelp();
                data.Add("method", "EndlessResult");
                data.Add("appkey", GameProfile.appkey);
                data.Add("Score", GamePlayer.SharedInstance.Score);
                DsTrack.mutableFlowNew(data);
            }
            else
            {
                playStat.AddGameMoney(eItemType.ItemType_Coin, totalCoinCount, eStatisticsSDK.eEndlessPvp + string.Empty);
            }
        }
        GameProfile.SharedInstance.Serialize();

        // Enabling the roll only now means Update starts counting once toatalScore and
        // nScoreAddNum are final.
        bIsGetFinalResult = true;
        nScoreAddNum = Mathf.Max(1, toatalScore / 20);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.RollScoreA,true);
        
        comboCountLabel.text = "Combo [FEEF00]"+ GamePlayer.SharedInstance.MaxComboCount + "[-]";
        travelDistanceLabel.text = "行进距离 [FEEF00]"+ Mathf.FloorToInt(GameController.SharedInstance.DistanceTraveled) + "[-]";
        CoinCountLab.text = "获得金币 [FEEF00]"+ totalCoinCount + "[-]";
        boxCountLabel.text = "神秘宝箱 [FEEF00]"+ MovingBoxMgr.ShareInstance.CatchCount + "[-]";
        beatDownCountLabel.text = "击败对手 [FEEF00]"+ GamePlayer.SharedInstance.TearDownCount + "[-]";
        answerCorrectCountLabel.text = "答题成功 [FEEF00]"+ GamePlayer.SharedInstance.QuizRightAnswerCount + "[-]";
        
        // The boosted totals replace the raw ones, so a later parameterless GetTotalScore call
        // would apply the bonus again on top.
        GamePlayer.SharedInstance.Score = toatalScore;
        GamePlayer.SharedInstance.CoinCountTotal = totalCoinCount;

        
        GameProfile.SharedInstance.Player.UpdateRunResult(toatalScore, totalCoinCount);

        int GemCount = GamePlayer.SharedInstance.GemCountTotal;
        // The gems collected in the run are added as diamonds, with no statistics text.
        GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Diamond, GemCount);

        // Verification, best-score tracking and rank upload apply only to endless runs outside
        // PVP.
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless &&
            GamePlayer.SharedInstance.mIsPVP == false)
        {
            // A failed check shows the invalid-score dialog and skips the best-score update, but
            // the rank upload below still runs.
            if (ScoreVerify.Instance.Verify(toatalScore))
            {
                if (toatalScore > GameProfile.SharedInstance.Player.endlessBestScore)
                {
                    CharacterStats tempChar = GameProfile.SharedInstance.GetActiveCharacter();
                    if (tempChar != null)
                    {
                        GameProfile.SharedInstance.EndlessHighestCharId = tempChar.characterId;
                    }

                    GameProfile.SharedInstance.Player.endlessBestScore = toatalScore;
                }
            }
            else
            {
                CommonDialogMgr.Instance.OkUI("您的数据异常，本局得分无效！");
            }
            string detailInfo = ScoreVerify.Instance.GetDetailString();
            string characterId = "1001";
            // The rank upload uses the active character's id, or the fixed "1001" when there is
            // none.
            CharacterStats tempActiveChar = GameProfile.SharedInstance.GetActiveCharacter();
            if (tempActiveChar != null)
            {
                characterId = tempActiveChar.characterId.ToString();
            }
        
            ISingleton<EndlessRankNetwork>.Instance.UpdateEndlessRankData(toatalScore, characterId, detailInfo);
            ISingleton<EndlessRankNetwork>.Instance.UpdateDropRankData();
            StartCoroutine(WaitforCaclulateRank());
        }
    }

    /// <summary>
    /// Requests the player's endless rank one second after the uploads, passing both result
    /// handlers.
    /// </summary>
    IEnumerator WaitforCaclulateRank()
    {
        yield return new WaitForSeconds(1);
        ISingleton<EndlessRankNetwork>.Instance.ReqMyEndlessRank(onTop50, onLocalCaculateRank);
    }

    /// <summary>
    /// Takes rankTop50 as the new rank when it is better than the stored MyEndlessRank; an unknown
    /// rank of 0 becomes a random 10000 to 19999. For example, stored 300 and rankTop50 40 give a
    /// rise of 260 and store 40. The panel then shows old rank 300 with the percent for rank 40.
    /// Without range data, the panel is hidden.
    /// </summary>
    void onTop50(int rankTop50)
    {
        RankRangeData rankRangeData = GameProfile.SharedInstance.Player.mGameLeveMgr.GetRankRangeData();
        int myRank = GameProfile.SharedInstance.MyEndlessRank;
        if (myRank == 0)
        {
            myRank = UnityEngine.Random.Range(10000, 20000);
        }
        
        int rankRiseNum = 0;
        float percentage = 0.58f;

        if (myRank > rankTop50)
        {
            rankRiseNum = myRank - rankTop50;
            GameProfile.SharedInstance.MyEndlessRank = rankTop50;
        }
        if (rankRangeData != null)
        {
            percentage = rankRangeData.GetCurPercent(myRank - rankRiseNum);
            rankUPPanel.UpdateRankUPPanel((int)myRank, rankRiseNum, percentage);
        }
        else
        {
            rankUPPanel.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Computes the rank locally from finalScore, and only when RankRangeData exists and is filled;
    /// otherwise the panel is hidden. An unknown stored rank becomes TotalPeopleCount, or a random
    /// value when the data is unfilled. For example, with stored 0, a total of 5000 and a
    /// calculated rank of 1200, the rise is 3800 and 1200 is stored.
    /// </summary>
    void onLocalCaculateRank(int finalScore)
    {
        RankRangeData rankRangeData = GameProfile.SharedInstance.Player.mGameLeveMgr.GetRankRangeData();

        int rankRiseNum = 0;
        int myRank = GameProfile.SharedInstance.MyEndlessRank;
        float percentage = UnityEngine.Random.Range(0.2f, 0.5f);

        if (myRank == 0)
        {
            if (rankRangeData != null && rankRangeData.HasBeenFilled)
            {
                myRank = rankRangeData.TotalPeopleCount;
            }
            else
            {
                myRank = UnityEngine.Random.Range(10000, 20000);
            }
        }

        if (rankRangeData != null && rankRangeData.HasBeenFilled)
        {
            int rank = rankRangeData.CalculateRank(finalScore);
            if (myRank > rank)
            {
                rankRiseNum = myRank - rank;
                GameProfile.SharedInstance.MyEndlessRank = rank;
                percentage = rankRangeData.GetCurPercent(rank);
            }
            else
            {
                percentage = rankRangeData.GetCurPercent(myRank);
            }
            
            rankUPPanel.UpdateRankUPPanel(myRank, rankRiseNum, percentage);
        }
        else
        {
            rankUPPanel.gameObject.SetActive(false);
        }
    }
	
	/// <summary>
	/// A basisScore of 0 means GamePlayer.Score is used. The product is taken in long, then divided
	/// as float and truncated, so 1000 with 2500 gives 1250, and 999 with 50 gives 1003.
	/// </summary>
	static public int GetTotalScore(int addScorePercent,int basisScore = 0)
	{
        int score = basisScore == 0 ? GamePlayer.SharedInstance.Score : basisScore;
		score = (int)((long)score * (10000 + addScorePercent) / 10000.0f);
		return score;
	}

    /// <summary>
    /// Parameterless form used by LevelLoseUI; it reads the current bonus and GamePlayer.Score.
    /// </summary>
    static public int GetTotalScore()
    {
        int addScorePercent = AddScorePercent();
        return GetTotalScore(addScorePercent);
    }

    /// <summary>
    /// Sums the character's addCoinPercent, the double-coin spell as (value - 1) * 10000 (value 2
    /// adds 10000, i.e. +100%), and one prop value. A null Player returns 0 and discards the
    /// character and spell parts.
    /// </summary>
    static public int AddCointPrecent()
    {
        CharacterStats TempCharacter = GameProfile.SharedInstance.GetActiveCharacter();
        int ReturnValue = TempCharacter.addCoinPercent;

        if (TempCharacter.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_DOUBLE_COIN))
        {
            CharacterSpellsData data = null;
            if (LoadConfigMgr.Instance.mDicCharacterSpellsData.TryGetValue(CHARACTER_SPELLS_TYPE.SPELLS_DOUBLE_COIN, out data))
            {
                ReturnValue += (data.spellsFunctionValue - 1) * 10000;//基础技能增加的金币数
            }
        }
        PlayerStats playStat = GameProfile.SharedInstance.Player;
        if (playStat == null)
        {
            Debug.LogError("GameProfile.SharedInstance.Player is null");
            return 0;
        }
        int PrewarPropsEffectValue = 0;
        bool value = false;
        Dictionary<PrewarPropEffectType, bool> Proptate = GamePlayer.SharedInstance.bPrewarPropsStates;
        // Tiers are checked 0, 1, 2, and each match overwrites the previous one, so only the last
        // active tier counts.
        if (Proptate.TryGetValue(PrewarPropEffectType.CoinAdd_0, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.CoinAdd_0);
        }
        if (Proptate.TryGetValue(PrewarPropEffectType.CoinAdd_1, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.CoinAdd_1);
        }
        if (Proptate.TryGetValue(PrewarPropEffectType.CoinAdd_2, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.CoinAdd_2);
        }
        
		
		
		// Prop values are whole percents scaled to hundredths: a prop value of 20 adds 2000.
		ReturnValue += PrewarPropsEffectValue*100;//基础道具金币加成
        return ReturnValue;
    }
    /* 得分加成*/
    static public int AddScorePercent()
    {
        // Same scheme as AddCointPrecent, in hundredths of a percent. Any active Super tier is
        // checked after the normal tiers and replaces them. GamePlayer.mScorAddition is added on
        // top as whole percents.
        CharacterStats TempCharacter = GameProfile.SharedInstance.GetActiveCharacter();
        Dictionary<PrewarPropEffectType, bool> Proptate = GamePlayer.SharedInstance.bPrewarPropsStates;
        int ReturnValue = TempCharacter.addScorePercent;
        PlayerStats playStat = GameProfile.SharedInstance.Player;
        if (playStat == null)
        {
            Debug.LogError("GameProfile.SharedInstance.Player is null");
            return 0;
        }

        int PrewarPropsEffectValue = 0;
        bool value = false;
        if (Proptate.TryGetValue(PrewarPropEffectType.ScoreAdd_0, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.ScoreAdd_0);
            
        }
        if (Proptate.TryGetValue(PrewarPropEffectType.ScoreAdd_1, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.ScoreAdd_1);
        }
        if (Proptate.TryGetValue(PrewarPropEffectType.ScoreAdd_2, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.ScoreAdd_2);
        }

        if (Proptate.TryGetValue(PrewarPropEffectType.Super_ScoreAdd_0, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.Super_ScoreAdd_0);
            
        }
        if (Proptate.TryGetValue(PrewarPropEffectType.Super_ScoreAdd_1, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.Super_ScoreAdd_1);
        }
        if (Proptate.TryGetValue(PrewarPropEffectType.Super_ScoreAdd_2, out value) && value)
        {
            PrewarPropsEffectValue = playStat.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.Super_ScoreAdd_2);
        }

        ReturnValue += PrewarPropsEffectValue * 100;
        ReturnValue += GamePlayer.SharedInstance.mScorAddition * 100;

        return ReturnValue;
    }

    /// <summary>
    /// Also called by LevelResultUIMgr.CloseEnLessResultUI; it only hides the object.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }

	void OnClickBackBtn (GameObject go)
	{
        // The roll sound loops, and Update may not have reached the end yet, so it is stopped
        // explicitly before hiding.
        AudioManager.SharedInstance.StopGameEffectsMusic(AudioManager.Sound_List.RollScoreA);
		Close ();
        if (GamePlayer.SharedInstance.mIsPVP)
        {
            // PVP exit hands the final totals to PVPLogic, and the shop's back callback now opens
            // PkPage.
            ISingleton<PVPLogic>.Instance.OnExitGame(toatalScore, totalCoinCount);
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PkPage.Instance.Open;
        }
        else
        {
            WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        }
	}

    void OnClickShareBtn(GameObject go)
    {
        ShareManager.Instance.Open(this.gameObject);
    }

	void OnClickLevelUpCharactorBtn (GameObject go)
	{
        PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI();
        gameObject.SetActive(false);
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
	}
	
}
