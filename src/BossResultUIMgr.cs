/*
 * Lazily loaded entry point for the three boss result panels: defeat, victory and lottery. Each
 * Open call forwards to its panel, and does nothing if that panel reference is not assigned.
 */
using UnityEngine;

public class BossResultUIMgr : MonoBehaviour {
	private static BossResultUIMgr instance;
	public BossLoseUI mBossLoseUI;
	public BossLotteryUI mBossLotteryUI;
	public BossWinUI mBossWinUI;
	
	public static BossResultUIMgr Instance {
		get {
			if (instance == null) {
				GameObject aObj = UIDialogMgr.Instance.LoadDialog (eLoadDialog. eLoadDialog_BossResultUIMgr);
				instance = aObj.GetComponent<BossResultUIMgr> ();
			}
			return instance;
		}
	}

	public void OpenBossLoseUI()
	{
		if (mBossLoseUI != null) {
			mBossLoseUI.OpenBossLoseUI();
		}
	}

	public void OpenBossLotteryUI(BossGrade grade)
	{
		if (mBossLotteryUI != null) {
			mBossLotteryUI.OpenLotteryUI(grade);
		}
	}

	public void OpenBossWinUI()
	{
		if (mBossWinUI != null) {
			mBossWinUI.OpenBossWinUI();
		}
	}
}
