/*
 * Runs the boss defeat panel. It shows how many boss attempts remain and offers a retry or a trip
 * to the character, skill and shop screens. Each navigation button sets the PreWindowCallBack of
 * the target window so that its back action returns here, or to the window opened before it. The
 * panel is hidden once another screen has been opened. A retry first asks the server to enter the
 * boss, and only then checks the remaining count.
 */
using UnityEngine;

public class BossLoseUI : MonoBehaviour {
	public GameObject mCloseBtn;
	public GameObject mPlayAgainBtn;
	public GameObject mUpCharacterBtn;
	public GameObject mUpLeveSkillBtn;
	public GameObject mStarRunUpBtn;
	public UILabel mResidueLabel;
	public FingerTip mFingerTip;

	// Use this for initialization
	void Start () {
		UIEventListener.Get (mCloseBtn).onClick += OnCloseBtn;
		UIEventListener.Get (mPlayAgainBtn).onClick += OnPlayAgainBtn;
		UIEventListener.Get (mUpCharacterBtn).onClick += OnUpCharacterBtn;
		UIEventListener.Get (mUpLeveSkillBtn).onClick += OnUpLeveSkillBtn;
		UIEventListener.Get (mStarRunUpBtn).onClick += OnStarRunUpBtn;
	}
	
	private void OnCloseBtn(GameObject go)
	{
		CloseBossLoseUI ();

		WndCharacterSelectUIMgr.Instance.OpenBg (true);
		PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI ();
		// Chains the back actions: shop returns to the boss props screen, which in turn returns to
		// character select.
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI;
		PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
	}
	
	private void OnPlayAgainBtn(GameObject go)
	{
		CommonDialogMgr.Instance.WaitUI (true);
		// EnterBossFighting runs as the callback after the enter request, so the attempt count is
		// checked after the request rather than here.
		BossNetWork.Instance.RequestToEnterBoss (EnterBossFighting);


	}

	private void EnterBossFighting()
	{
		// Zero or a negative count blocks the retry and shows an out-of-attempts message instead.
		if (BossConfigData.Instance.mResidueNum <= 0) {
			CommonDialogMgr.Instance.OkUI ("当日挑战次数不足，请明日再战！", 0);
		} else {
			GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Boss;
			BossManager.Instance.Reset ();
			AudioManager.SharedInstance.PlayBackgroundMusic (AudioManager.Sound_List.Bg_InGame, 0.3f, 1);

			// The panel is closed in the wait callback, and the run starts only in the success
			// callback.
			PELRIMEXCullPanelMgr.Instance.OpenPELRIMEXCullPanelUI (CullPanelSuccess, WaitCullPanelSuccess);
		}
	}
	
	private void WaitCullPanelSuccess()
	{
		CloseBossLoseUI ();
	}

	private void CullPanelSuccess()
	{
		GameController.SharedInstance.OneOnePressStartGame (GameController.SharedInstance.mPlayGameMode);
	}
	
	private void OnUpCharacterBtn(GameObject go)
	{
		// Back from the upgrade screen reopens this panel. The shop's back action is pointed at
		// the upgrade screen so that the chain returns through it.
		PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = OpenBossLoseUI;
		PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI ();
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;
		WndCharacterSelectUIMgr.Instance.OpenBg (true);

		CloseBossLoseUI ();
	}
	
	private void OnUpLeveSkillBtn(GameObject go)
	{
		PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = OpenBossLoseUI;
		PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI ();
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI;
		WndCharacterSelectUIMgr.Instance.OpenBg (true);

		CloseBossLoseUI ();
	}
	
	private void OnStarRunUpBtn(GameObject go)
	{
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = OpenBossLoseUI;
		PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain (ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift);
		WndCharacterSelectUIMgr.Instance.OpenBg (true);
		CloseBossLoseUI ();
	}
	
	public void OpenBossLoseUI()
	{
		gameObject.SetActive (true);
		mFingerTip.Open();
		UpdateResidueTimes ();
	}

	private void UpdateResidueTimes()
	{
		int aVal = BossConfigData.Instance.mResidueNum;
		mResidueLabel.text = "" + aVal;
		// With 0 attempts left the label reads "0" and the retry button is hidden. With 2 left it
		// reads "2" and the button shows.
		mPlayAgainBtn.SetActive (aVal > 0);
	}
	
	public void CloseBossLoseUI()
	{
		gameObject.SetActive (false);
	}
}
