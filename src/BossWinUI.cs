/*
 * Shows the boss victory screen: distance, boss time, total score and grade. Opening it also
 * grants the rewards. The score selects a BossResultConfig, which supplies the grade, the coin
 * count, the number of random award items and whether to open the lottery panel on top. Coins and
 * every displayed award are added to the player, and the profile is saved once after all grants.
 * Close returns to the boss props screen and sets up the same back chain as the defeat panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossWinUI : MonoBehaviour {
	public GameObject mCloseBtn;
	public GameObject mShareBtn;
	public UILabel mDistanceLabel;
	public UILabel mRunTimeLabel;
	public UISprite mGradeSprite;
	public UILabel mScoreLabel;
	public ChooseLevelCommItem mCoinItem;
	public List<ChooseLevelCommItem> mItems;

	private int mTotleScore;
 
	// Use this for initialization
	void Start () {
		UIEventListener.Get (mCloseBtn).onClick += OnCloseBtn;
		UIEventListener.Get (mShareBtn).onClick += OnShareBtn;
	}
	
	private void OnCloseBtn(GameObject go)
	{
		// Stops the RollScoreA effect, which the lottery ticks also use, before leaving.
		AudioManager.SharedInstance.StopGameEffectsMusic (AudioManager.Sound_List.RollScoreA);
		CloseBossWinUI ();
		WndCharacterSelectUIMgr.Instance.OpenBg (true);
		PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI ();
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI;
		PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
	}
	
	private void OnShareBtn(GameObject go)
	{
		ShareManager.Instance.Open (this.gameObject);
	}
	
	public void OpenBossWinUI()
	{
		gameObject.SetActive (true);
		UpdateUI ();
		// The share button is hidden after every update, so it is never visible when this panel
		// opens.
		mShareBtn.SetActive (false);
	}
	
	private void CloseBossWinUI()
	{
		gameObject.SetActive (false);
	}

	private void UpdateUI()
	{
		mDistanceLabel.text = "" + (int)GameController.SharedInstance.DistanceTraveled +"m";
		mRunTimeLabel.text = "" + (int)GameController.SharedInstance.mBossPlayTime + "s";
		int i_addScorePercent = LevelResultMainUI.AddScorePercent ();
		int playTime = (int)GameController.SharedInstance.mBossPlayTime;
		// Total = GetTotalScore(bonus percent, 5000) + 30% of remaining blood, truncated + a time
		// bonus from the profile. For example, 120 blood adds 36.
		mTotleScore = LevelResultMainUI.GetTotalScore (i_addScorePercent, 5000) + (int)(GamePlayer.SharedInstance.PlayerCurrentBlood * 0.3f) + GameProfile.SharedInstance.GetPlayBossAddScore(playTime);
		mScoreLabel.text = "" + mTotleScore;
		BossResultConfig data = LoadConfigMgr.Instance.GetBossResultConfigDataByScore (mTotleScore);
		BossGrade grade = (BossGrade)data.grade;
		UpdateGradeScore (grade);
		// The lottery opens only for grades whose config grants at least one draw.
		if (data.lotteryNum > 0) {
			BossResultUIMgr.Instance.OpenBossLotteryUI (grade);
		}

		// Item ID 1001 is used both for the icon and for the coin grant.
		mCoinItem.SetIconSprite (1001, false);
		mCoinItem.SetNumber (data.coinNum);
		PlayerStats player = GameProfile.SharedInstance.Player;
		player.CommonAddAwardItem (PrizeGoodsType.PrizeGoods_Item, 1001, data.coinNum);

		UpdateGetItem (data);
		GameProfile.SharedInstance.Serialize ();
	}

	private void UpdateGetItem(BossResultConfig data)
	{
		int num = data.awardNum;
		var dicItems = LoadConfigMgr.Instance.mBossLotteryConfigData;
		// Keeps only lottery pelrimex within the common range. The index steps back after each removal
		// so the next key is not skipped.
		List<int> keys = new List<int> (dicItems.Keys);
		for (int i = 0; i < keys.Count; i++) {
			if (keys [i] < data.commonMinRange || keys [i] > data.commonMaxRange) {
				keys.RemoveAt (i);
				i--;
			}
		}
		int index = 0;
		int rdIndex = 0;
		BossLotteryConfig lotteryConfig = null;
		PlayerStats player = GameProfile.SharedInstance.Player;
		// Draws awardNum distinct keys at random. Each drawn key is removed, so the same prize
		// cannot repeat.
		for ( ; num > 0; num--) {
			rdIndex = Random.Range(0, keys.Count);
			lotteryConfig = dicItems[keys[rdIndex]];
			keys.RemoveAt(rdIndex);
			// Draws beyond the number of slots still use up a key, but they are neither shown nor
			// granted.
			if(index < mItems.Count)
			{
				mItems[index].Open();
				mItems[index].SetIconSprite((PrizeGoodsType)lotteryConfig.itemType, lotteryConfig.itemID, false);
				// The label shows the getItemNum amount that the player is granted.
				mItems[index].SetNumber(lotteryConfig.getItemNum, "");
				index++;
				player.CommonAddAwardItem((PrizeGoodsType)lotteryConfig.itemType, lotteryConfig.itemID, lotteryConfig.getItemNum);
			}
		}

		// Hides the slots that received no prize.
		for (; index < mItems.Count; index ++) {
			mItems[index].Close();
		}
	}

	private void UpdateGradeScore(BossGrade grade)
	{
		// Any grade not listed here keeps the previous sprite. MakePixelPerfect still resizes the
		// sprite to its native size.
		switch (grade) {
		case BossGrade.BossGrade_SS:
			mGradeSprite.spriteName = "SS";
			break;
		case BossGrade.BossGrade_S:
			mGradeSprite.spriteName = "S";
			break;
		case BossGrade.BossGrade_AA:
			mGradeSprite.spriteName = "A+";
			break;
		case BossGrade.BossGrade_A:
			mGradeSprite.spriteName = "A";
			break;
		case BossGrade.BossGrade_B:
			mGradeSprite.spriteName = "B";
			break;
		}
		mGradeSprite.MakePixelPerfect ();
	}
}
