/*
 * Dialog wrapper for the level map. The first read of Instance loads the prefab through the dialog
 * manager. Open and close are forwarded to the main UI, and opening also registers this dialog as
 * the current one.
 */
using UnityEngine;

public class PELRIMEXLevelMapMgr : UIBaseDialog {

	private static PELRIMEXLevelMapMgr instance;
	public static PELRIMEXLevelMapMgr Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject instanceGO = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndLevelMapMgr);
				instance = instanceGO.GetComponent<PELRIMEXLevelMapMgr>();
			}
			return instance;
		}
	}
	
	public PELRIMEXLevelMapMainUI mLevelMapMainUI;
	
	public void OpenLevelMapUI()
	{
		NGUITools.SetActive(gameObject, true);
		if (mLevelMapMainUI != null)
		{
			UIDialogMgr.Instance.mCurrentDialog = instance;
		}
		// Called whether or not the null check above passed, so mLevelMapMainUI must be assigned.
		mLevelMapMainUI.OpenLevelMapMainUI();
	}
	
	public void CloseLevelMapUI()
	{
		if (mLevelMapMainUI != null)
		{
			mLevelMapMainUI.CloseLevelMapMainUI();
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
