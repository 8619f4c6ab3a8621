/*
 * A lazily loaded singleton that forwards shop open and refresh calls to its main shop UI, and
 * does nothing when that UI reference is unassigned.
 */
using UnityEngine;

public class PELRIMEXShopMgr : MonoBehaviour {

	private static PELRIMEXShopMgr instance;

	//===========主界面============//
	public PELRIMEXShopMainUI mPELRIMEXShopMainUI;

	public static PELRIMEXShopMgr Instance
	{
	  get
	  {
			// The first access loads the shop dialog through UIDialogMgr and caches its component;
			// later accesses reuse the cached one.
			if (instance == null) 
			{
				GameObject tGameObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndPELRIMEXShopDialog);
				instance = tGameObject.GetComponent<PELRIMEXShopMgr>();
			}
			return instance;
	  }
	}


	public void OpenPELRIMEXShopMain(ePELRIMEXShopDataState state, int superGiftId = 0)
	{
		if (mPELRIMEXShopMainUI != null)
		{
				mPELRIMEXShopMainUI.OpenShopMainUI(state, superGiftId);
		}
	}

		
	public void UpdateShopMainUI ()
	{
		if (mPELRIMEXShopMainUI != null) 
		{
			mPELRIMEXShopMainUI.UpdataShopMainUI();
		}
	}

}
