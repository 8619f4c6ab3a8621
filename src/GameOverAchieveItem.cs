/*
 * Shows one achievement's progress after a run and handles claiming its reward. setData fills the
 * row from a before/after pair of records and starts a bar animation that Update advances each
 * frame until it reaches the after value. When the achievement is complete, the button appears. On
 * platforms where sharing is enabled, the first click claims the reward, flattens the row and
 * restores it as a share button. A second click opens the share dialog, whose callback adds the
 * share score and removes the row through the grid manager.
 */
using UnityEngine;
using System;

/// <summary>
/// 单个成就的item
/// </summary>
public class GameOverAchieveItem : MonoBehaviour 
{
	[SerializeField]
		UILabel mAchieveText;
	[SerializeField]
		UILabel mAchievePrizeText;
	[SerializeField]
		UILabel mProgressText;
	[SerializeField]
		UISlider mProgress;
	[SerializeField]
		GameObject mGetBtn;
	[SerializeField]
		GameObject ProgressObj;
	[SerializeField]
		UILabel mBtnText;
	[SerializeField]
		UILabel mInProgressLabel;
	[SerializeField]
		UISprite mBtnSpt;

	/// <summary>
	/// After-game record that the bar animates toward; it also supplies the share score and the
	/// data passed to the share dialog.
	/// </summary>
	AchievementData targetData;

	bool startTween = false;
	/// <summary>
	/// Bar fraction added per second, set in setData so the animation takes dTweenTime seconds.
	/// </summary>
	float dAmountAddSpeed;

	int achieveId;
	/// <summary>
	/// True from setData until the row has switched to share mode, so the first click claims and a
	/// later click shares.
	/// </summary>
	bool bGetAchievePrize;
	/// <summary>
	/// Set while the row is scaling so clicks during the animation are ignored.
	/// </summary>
	bool bTween = false;
	float dTweenTime = 1.5f;
	void Start()
	{
		UIEventListener.Get (mGetBtn).onClick += OnCliceAchieveBtn;
	}

	void OnCliceAchieveBtn(GameObject go)
	{
		// Ignoring clicks here stops the prize being claimed twice while the row is collapsing.
		if (bTween)
			return;
		PlayerStats ps = GameProfile.SharedInstance.Player;
		if (ps != null) {
			// With sharing unavailable, the row is removed right after the claim, so there is no
			// second step.
			if (SkyNet.IsOperatorVersion () || GlobalConfig.closeShare) {
				addAchievePrize ();
				PELRIMEXGameOverAchievementUIMgr.Instance.DeleteItem (this);
			} else {
				if (bGetAchievePrize) {
					addAchievePrize ();
					bTween = true;
					// Flattens the row's Y scale over 0.4 s; OnScaleOffFinish then relabels the
					// button and scales the row back.
					StartCoroutine (ISingleton<MyTweenManager>.Instance.ScaleGameObject (transform, 0.4f, new Vector3 (1f, 0, 1f),OnScaleOffFinish));
				} else {
					// Runs only when the share completes, so the share score is granted once and
					// the row is removed afterwards.
					Action onShareRreward = () => {
						ps.nAchieveScore += targetData.nShareScore;
						GameProfile.SharedInstance.Serialize ();
						PELRIMEXGoodyBagMgr.Instance.UpdataAchieveItemUI ();
						PELRIMEXGameOverAchievementUIMgr.Instance.DeleteItem (this);
					};
					ShareManager.Instance.OpenOnAchievement (PELRIMEXGameOverAchievementUIMgr.Instance.gameObject, targetData.nQuality, targetData.icon,targetData.title, mAchieveText.text, targetData.evaluate,onShareRreward);
				}
			}
		}else{
			PELRIMEXGameOverAchievementUIMgr.Instance.DeleteItem (this);
		}
	}
	void addAchievePrize()
	{
		PlayerStats ps = GameProfile.SharedInstance.Player;
		if (ps != null) {
			// The claim call returns the score to add; saving right after keeps the claimed state
			// on disk.
			ps.nAchieveScore +=ps.mAchieveMgr.ClainmedAchieve(achieveId);
			GameProfile.SharedInstance.Serialize ();
			AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false);
			PELRIMEXGoodyBagMgr.Instance.UpdataAchieveItemUI ();
		}
	}
	void OnScaleOffFinish()
	{
		// Reuses the same button for sharing: new label, red sprite and the share score in the
		// prize text.
		mBtnText.text = "分享";
		mBtnSpt.spriteName = "Btn_Red";
		mAchievePrizeText.text = "x"+targetData.nShareScore;
		StartCoroutine (ISingleton<MyTweenManager>.Instance.ScaleGameObject (transform, 0.4f, Vector3.one,()=>{
			// Both flags are cleared only after the scale-up ends, so the next click goes to the
			// share branch.
			bGetAchievePrize = false;
			bTween = false;
		}));
	}
	public void setData(AchievementData itemFrom,AchievementData itemTo)
	{
		if (itemFrom.nAchieveID != itemTo.nAchieveID) {
			Debug.LogError ("From Achievement data's id should be the same with To Achievement data!!");
		}
		mBtnSpt.spriteName = "Btn_Orange";
		mBtnText.text = "领取";

		// The description's "#" placeholder is replaced by the required total, e.g. "#" with 10
		// gives the count in the text.
		string achieveString = itemFrom.strDes.Replace ("#", itemTo.nTotleTimes.ToString ());
		mAchieveText.text = achieveString;
		if (achieveString.Length < mAchieveText.maxLineCount)
			mAchieveText.maxLineCount = 0;
		mAchievePrizeText.text = "x" + itemFrom.nGetScore;
		// Starting value of the bar is the before ratio, e.g. 3 of 10 gives 0.3.
		mProgress.value = itemFrom.nFinshTimes * 1f / itemFrom.nTotleTimes;
		mProgressText.text = string.Empty + itemFrom.nFinshTimes + "/" + itemFrom.nTotleTimes;

		targetData = itemTo;
		// Example: total 10, from 3, to 9 gives (9-3)/10/1.5 = 0.4 per second, so 0.3 reaches 0.9
		// in 1.5 s.
		dAmountAddSpeed = (targetData.nFinshTimes - itemFrom.nFinshTimes) * 1f / itemFrom.nTotleTimes / dTweenTime;

		startTween = true;
		achieveId = itemFrom.nAchieveID;
		// Already complete before the game: show the button at once and skip the animation.
		if(itemFrom.nFinshTimes >= itemFrom.nTotleTimes){
			NGUITools.SetActive (mGetBtn, true);
			NGUITools.SetActive (mInProgressLabel.gameObject, false);
			startTween = false;
		} else {
			NGUITools.SetActive (mGetBtn, false);
			NGUITools.SetActive (mInProgressLabel.gameObject, true);
		}
		bGetAchievePrize = true;
	}

	void Update()
	{
		if (startTween) {
			mProgress.value += dAmountAddSpeed * Time.deltaTime;
			// Target ratio is clamped so the bar never goes past full even if finished times
			// exceed the total.
			float finShPercent = Mathf.Clamp01 (targetData.nFinshTimes *1f / targetData.nTotleTimes);
			if (mProgress.value >= finShPercent) {
				mProgress.value = finShPercent;
				mProgressText.text = string.Empty + targetData.nFinshTimes + "/" + targetData.nTotleTimes;
				startTween = false;
				// Reaching full during the animation reveals the claim button, matching the
				// already-complete case in setData.
				if (finShPercent >= 1) {
					NGUITools.SetActive (mGetBtn, true);
					NGUITools.SetActive (mInProgressLabel.gameObject, false);
				}
			}else{
				// While animating, the counter is derived from the bar, e.g. 0.57 of 10 shows
				// 5/10.
				int text = Mathf.FloorToInt(mProgress.value * targetData.nTotleTimes);
				mProgressText.text = string.Empty + text + "/" + targetData.nTotleTimes;
			}
		}
	}
}
