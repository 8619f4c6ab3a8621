/*
 * Moves the lottery highlight across a list of boxes and stops on a target index. The spin runs in
 * timed phases from mLotteryRunTimes: 0.5 s, 0.7 s and 0.3 s. Each Update advances the phase
 * clock, changes the step speed for the current phase and moves the highlight to the next box
 * whenever enough progress has built up. After the last phase it keeps stepping at the remaining
 * speed until it reaches the target. It then waits 1 s, hides itself and reports the target index
 * to the end callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveLotterySelect : MonoBehaviour {
	private const float g_MoveNextTime = 0.1f;
	private const float g_AcceleSpeed = 5.0f;
	private float[] mLotteryRunTimes = new float[]{0.5f, 0.7f, 0.3f};			// step0 加速度启动，step1 匀速， step2 减速
	private int mLotteryStep = 0;
	private float mRunTime = 0;
	private float mMoveNextTime = 0;
	private float mMoveNextSpeed = 0;
	private int mLotteryRunIndex = 0;
	private List<BossLotteryItem> mTempArr;
	private int mMoveEndIndex;
	private System.Action<int> mEndCallBack;
	private System.Action<int> mMoveNextCallBack;

	/// <summary>
	/// Returns the total duration of the phases before step. For example, step 2 gives 0.5 + 0.7 =
	/// 1.2 s.
	/// </summary>
	private float StepSunTime(int step)
	{
		float nSum = 0;
		for (int i = 0; i < step; i++) {
			nSum += mLotteryRunTimes[i];
		}

		return nSum;
	}

	/// <summary>
	/// Set once the target is reached, so Update stops moving and the end coroutine starts only
	/// once.
	/// </summary>
	private bool mIsWaitLotteryEnd = false;
	private IEnumerator waitLotteryEnd()
	{
		yield return new WaitForSeconds(1.0f);
		Close ();
		if (mEndCallBack != null) {
			mEndCallBack(mMoveEndIndex);
		}
	}

	void Update () {
		if (mIsWaitLotteryEnd)
			return;

		if (mLotteryStep < mLotteryRunTimes.Length) {
			mRunTime += Time.deltaTime;
			// Time spent in the current phase. For example, at 0.9 s of run time in phase 1, res
			// is 0.4, which is below 0.7, so the phase holds.
			float res = mRunTime - StepSunTime(mLotteryStep);
			if(res >= mLotteryRunTimes[mLotteryStep])
				mLotteryStep++;
		}else if(mLotteryRunIndex == mMoveEndIndex)
		{
			mIsWaitLotteryEnd = true;
			StartCoroutine(waitLotteryEnd());
			return;
		}

		switch (mLotteryStep) {
		case 0:
			// Speed rises by 5 per second, about 2.5 after phase 0. Phase 2 lowers it by about
			// 1.5, and after that no case applies, so it holds near 1.0.
			mMoveNextSpeed += g_AcceleSpeed * Time.deltaTime;
			break;			
		case 1:
			break;
		case 2:
			mMoveNextSpeed -= g_AcceleSpeed * Time.deltaTime;
			break;
		}

		mMoveNextTime += mMoveNextSpeed * Time.deltaTime;
		// A step happens each time progress reaches 0.1. At speed 2.5 that is roughly every 0.04
		// s, and at 1.0 every 0.1 s.
		if (mMoveNextTime >= g_MoveNextTime) {
			mMoveNextTime = 0;
			mLotteryRunIndex ++;
			// Wraps around to the first box, so the spin can pass the target several times before
			// stopping.
			if(mLotteryRunIndex >= mTempArr.Count)
			{
				mLotteryRunIndex = 0;
			}
			UpdateTransPos();
		}
	}

	private void UpdateTransPos()
	{
		transform.position = mTempArr [mLotteryRunIndex].transform.position;
		if (mMoveNextCallBack != null) {
			mMoveNextCallBack (mLotteryRunIndex);
		}
	}

	public void StartLottery(List<BossLotteryItem> arr1, int endIndex, System.Action<int> endCallBack, System.Action<int> moveNextCallBack)
	{
		// Resets all spin state and places the highlight on index 0 at once, so the previous
		// spin's position does not carry over.
		if(!gameObject.activeSelf) gameObject.SetActive (true);
		mEndCallBack = endCallBack;
		mMoveNextCallBack = moveNextCallBack;
		mMoveEndIndex = endIndex;
		mTempArr = arr1;
		mRunTime = 0;
		mLotteryRunIndex = 0;
		mLotteryStep = 0;
		mMoveNextTime = 0;
		mMoveNextSpeed = 0;
		mIsWaitLotteryEnd = false;
		UpdateTransPos ();
	}

	public void Close()
	{
		gameObject.SetActive (false);
	}
}
