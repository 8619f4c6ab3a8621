/*
 * Singleton whose first Instance access loads the dialog through UIDialogMgr and caches its
 * component. Open and close calls go to the nickname window only when one is assigned.
 */
using UnityEngine;

public class WndNickNameUIMgr : MonoBehaviour {
	
	private static WndNickNameUIMgr instance = null;
	public WndNickNameUI mWndNickNameUI = null;
	
    public static WndNickNameUIMgr Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject objMgr = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndNickNameUIMgr);
	            instance = objMgr.GetComponent<WndNickNameUIMgr>();
			}
			
			return instance;
		}		
	}
	
	public void OpenWndNickNameUI()
	{
		if (mWndNickNameUI != null)
		{
			mWndNickNameUI.OpenWndNickNameUI();
		}
	}
	
	public void CloseWndNickNameUI()
	{
		if (mWndNickNameUI != null)
		{
			mWndNickNameUI.CloseWndNickNameUI();
		}
	}
}
