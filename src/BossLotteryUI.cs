/*
 * Runs the post-win boss lottery. Opening it takes the player's grade and looks up the number of
 * draws and the quality of each box. Each button press spends one draw. MoveLotterySelect spins
 * over the boxes not yet opened and stops on a random one. Then a prize is rolled from that box's
 * range of lottery IDs, shown on the box and granted to the player. mTempArrs holds the unopened
 * boxes, and each opened box is removed from it, so no box is drawn twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossLotteryUI : MonoBehaviour {
	public UILabel mLotteryTimeLabel;
	public GameObject mLotteryBtn;
	public List<BossLotteryItem> mItems;
	public MoveLotterySelect mSelectMaskTrans;
	/// <summary>
	/// Shown only while a draw is in progress, and hidden again when it ends.
	/// </summary>
	public GameObject mLotteryHeidi;
	public UISprite mLotterySelcetSprite;

	/// <summary>
	/// Copy of mItems that shrinks by one with each draw.
	/// </summary>
	private List<BossLotteryItem> mTempArrs;
	private int mLotteryTimes;
	private BossGrade mBossGrade;
	private BossResultConfig mBossResultConfig;

	// Use this for initialization
	void Start () {
		UIEventListener.Get (mLotteryBtn).onClick += OnLotteryBtn;
	}

	private void Lottery()
	{
		// With one box left (or none) there is nothing to spin through, so the draw resolves at
		// index 0 at once.
		if (mTempArrs.Count <= 1) {
			LottertyMoveEnd(0);
		} else {
			int rdIndex = Random.Range(0, mTempArrs.Count);
			mSelectMaskTrans.StartLottery(mTempArrs, rdIndex, LottertyMoveEnd, MoveNextCallBack);
		}
	}

	private void MoveNextCallBack(int index)
	{
		if (index >= 0 && index < mTempArrs.Count) {
			// Mirrors the mask sprite of the box under the selector into the spin display, and
			// plays a tick for each step.
			mLotterySelcetSprite.spriteName = mTempArrs[index].mMaskSprite.spriteName;
			AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.RollScoreA,false);
		}
	}

	private void LottertyMoveEnd(int endIndx)
	{
		BossLotteryItem item = mTempArrs [endIndx];
		// Removing the box here keeps later spins from landing on an opened box.
		mTempArrs.RemoveAt (endIndx);
		mLotteryBtn.SetActive (true);
		mLotteryHeidi.gameObject.SetActive (false);
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.OpenBox,false);

		var dicLottery = LoadConfigMgr.Instance.mBossLotteryConfigData;
		BossLotteryConfig data = null;
		var dicBossBox = LoadConfigMgr.Instance.mBossBoxConfigData;
		BossBoxConfigData box = null;
		if (!dicBossBox.TryGetValue (item.mQuality, out box)) {
			Debug.LogError ("Not Find BoxQuality");
			return;
		}

		// Rolls 1 to 10000 inclusive, then takes the first lottery ID from lotteryMinNum to
		// lotteryMaxNum whose [getItemMinRate, getItemMaxRate] contains the roll. For example, a
		// roll of 4200 matches an entry with 3001 to 6000.
		int rdValue = Random.Range (1, 10001);
		int index = 0;
		index = box.lotteryMinNum;
		for (; index <= box.lotteryMaxNum; index ++) {
			if (dicLottery.TryGetValue(index, out data)) {
				if (rdValue >= data.getItemMinRate && rdValue <= data.getItemMaxRate) {
					break;
				}
			}
		}

		// The loop ran past lotteryMaxNum without a break, so no entry covered the roll.
		if(index > box.lotteryMaxNum)
		{
			Debug.LogError("没有开出物品");
			return;
		}

		int num = data.getItemNum;
		if (item != null) {
			item.SetData(data, num);
			item.Play();
		}

		PlayerStats player = GameProfile.SharedInstance.Player;
		if (player != null) {
			player.CommonAddAwardItem((PrizeGoodsType)data.itemType, data.itemID, num, "");
			// Saves the profile right after each grant.
			GameProfile.SharedInstance.Serialize();
		}
	}

	private void OnLotteryBtn(GameObject go)
	{
		// Once the draws are used up, the same button closes the panel.
		if (mLotteryTimes <= 0) {
			CloseLotteryUI();
		} else {
			mLotteryTimes --;
			UpdateLotteryTimesLabel();
			mLotteryBtn.SetActive(false);
			mLotteryHeidi.gameObject.SetActive(true);
			AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Window_Open_Close,false);
			Lottery();
		}
	}

	private void ResetData()
	{
		int num = mItems.Count;
		// Makes a fresh copy, so boxes removed in an earlier session come back.
		mTempArrs = new List<BossLotteryItem> (mItems);
		for (int i = 0; i < num; i ++) {
			mTempArrs[i].ResetData();
		}
		mLotteryBtn.SetActive (true);
	}

	private void UpdateLotteryTimesLabel()
	{
		mLotteryTimeLabel.text = "" + mLotteryTimes;
	}

	private void UpdateItems()
	{
		var dicLottery = LoadConfigMgr.Instance.mBossResultConfigData;
		mBossResultConfig = null;
		// Config is keyed by the integer value of the grade.
		if (!dicLottery.TryGetValue ((int)mBossGrade, out mBossResultConfig)) {
			Debug.LogError("not find bossGrade = " + (int)mBossGrade);
			return;
		}

		mLotteryTimes = mBossResultConfig.lotteryNum;
		UpdateLotteryTimesLabel ();
		int num = mItems.Count;
		// Qualities are applied only when the config lists exactly one per box. Otherwise the
		// boxes keep their previous qualities.
		if (mBossResultConfig.boxQualityArr.Length == num) {
			for (int i = 0; i < num; i++) {
				mItems[i].SetQuality(mBossResultConfig.boxQualityArr[i]);
			}
		}
	}

	public void OpenLotteryUI(BossGrade grade)
	{
		gameObject.SetActive (true);
		mBossGrade = grade;
		// ResetData runs before UpdateItems, so the item list is rebuilt before the draw count and
		// qualities are set.
		ResetData ();
		UpdateItems ();
		mSelectMaskTrans.Close ();
		mLotteryHeidi.gameObject.SetActive (false);
	}

	private void CloseLotteryUI()
	{
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Window_Open_Close,false);
		gameObject.SetActive (false);
	}
}
