/*
 * Drives the in-run boss screen: the health display and the start banner that freezes the game
 * until it is closed. OpenBossStartTips pauses play, slides the banner in, and about 0.5 s later
 * starts pulsing its label and raises GameController's IsWaitBossStart flag. CloseBossStartTips
 * reverses this: it slides the banner back, and after 0.2 s reopens the in-game main UI, resumes
 * play, clears the flag and hides the banner. Open and Close only show or hide the health widget,
 * and Open also refills its blood.
 */
using UnityEngine;
using System.Collections;

public class BossGamingUIMgr : MonoBehaviour {
	private static BossGamingUIMgr instance;
	[SerializeField] private BossGamingUI mGamingUI;
	[SerializeField] private Transform BossTipsStartPos;
	[SerializeField] private GameObject mBossStartTips;
	[SerializeField] private UILabel mBossLabelGo;
	
	/// <summary>
	/// Loads the dialog on first access through UIDialogMgr and caches its component, so later
	/// calls reuse the same object.
	/// </summary>
	public static BossGamingUIMgr Instance {
		get {
			if (instance == null) {
				GameObject aObj = UIDialogMgr.Instance.LoadDialog (eLoadDialog. eLoadDialog_BossGamingUIMgr);
				instance = aObj.GetComponent<BossGamingUIMgr> ();
			}
			return instance;
		}
	}
	
	public void UpdateBossBlood()
	{
		mGamingUI.UpdateBossBlood();
	}
	
	public void OpenBossStartTips()
	{
		NGUITools.SetActive(mBossStartTips, true);
		// The game is paused before the tween starts, so the player stands in idle while the
		// banner slides in.
		pauseGame();
		tweenUI();
	}

	private void tweenUI()
	{
		// Starts the banner from BossTipsStartPos each time, so the 0.5 s slide to local x = 0
		// always covers the same distance.
		mBossStartTips.transform.localPosition = BossTipsStartPos.transform.localPosition;
		iTween.MoveTo(mBossStartTips, iTween.Hash("x", 0f, "time", 0.5f,  "islocal", true));
		StartCoroutine(tweenTips());
	}

	private IEnumerator tweenTips()
	{
		// Matches the 0.5 s slide, so the label starts pulsing only after the banner has arrived.
		yield return new WaitForSeconds(0.5f);
		// Ping-pongs the label between its scale and 1.2x every 0.3 s until something stops the
		// tween.
		iTween.ScaleTo(mBossLabelGo.gameObject, iTween.Hash("scale", Vector3.one * 1.2f, "looptype", iTween.LoopType.pingPong, "time", 0.3f, "easetype", iTween.EaseType.easeInOutSine));
		GameController.SharedInstance.IsWaitBossStart = true;
	}

	private void pauseGame()
	{
		GameController.SharedInstance.IsPaused = true;
		GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyIdle, false);
	}

	private void unDoPauseGame()
	{
		GameController.SharedInstance.IsPaused = false;
		GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRun, false);
	}
	
	public void CloseBossStartTips()
	{
		// Started by name, so the coroutine method must keep the name CloseStartTips.
		StartCoroutine ("CloseStartTips");
	}
	
	IEnumerator CloseStartTips()
	{
		iTween.MoveTo(mBossStartTips, iTween.Hash("x", BossTipsStartPos.transform.localPosition.x, "time", 0.2f, "islocal", true));

		// Waits for the 0.2 s slide-out before resuming, so play does not restart while the banner
		// is still moving.
		yield return new WaitForSeconds(0.2f);

		IngameUIMgr.Instance.OpenIngameMainUI ();
		unDoPauseGame();
		GameController.SharedInstance.IsWaitBossStart = false;
		NGUITools.SetActive(mBossStartTips, false);
	}
	
	public void Open()
	{
		NGUITools.SetActive (mGamingUI.gameObject, true);
		mGamingUI.ResetBlood ();
	}
	
	public void Close()
	{
		NGUITools.SetActive (mGamingUI.gameObject, false);
	}
}
