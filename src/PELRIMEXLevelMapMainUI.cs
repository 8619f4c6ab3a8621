/*
 * Controls the level map screen. Opening refreshes level state, shows the screen and scrolls to
 * the highest open page. The back button hides it, reopens character select and sets that as the
 * shop's previous-window callback.
 */
using UnityEngine;

public class PELRIMEXLevelMapMainUI : MonoBehaviour {
	public PELRIMEXLevelMapItemMgr mMapItemMgr;
	
	public GameObject mBackBtn;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(mBackBtn).onClick += OnClickCloseBtn;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OpenLevelMapMainUI()
	{
		GameLevelMgr.SharedInstance.UpdateLevelState();
		NGUITools.SetActive(gameObject, true);
		mMapItemMgr.ScrollToMaxLevelPage();
	}
	
	public void CloseLevelMapMainUI()
	{
		NGUITools.SetActive(gameObject, false);
	}
	
	void OnClickCloseBtn(GameObject go)
	{
		NGUITools.SetActive(gameObject, false);
		WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
	}
}
