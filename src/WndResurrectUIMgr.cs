/*
 * Singleton that holds the paid and the free revive windows and passes open and close calls to
 * whichever is assigned. GetIsActive returns true if either window's GameObject is active,
 * checking the paid window first.
 */
using UnityEngine;

public class WndResurrectUIMgr : MonoBehaviour
{

    private static WndResurrectUIMgr instance = null;
    public WndResurrectUI mWndResurrectUI = null;
    public WndFreeResurrectUI mWndFreeResurrectUI = null;

    public static WndResurrectUIMgr Instance
    {
        get
        {
            // The first access loads the dialog through UIDialogMgr and caches its component;
            // later calls reuse the cached instance.
            if (instance == null)
            {
                GameObject objMgr = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndResurrectUIMgr);
                instance = objMgr.GetComponent<WndResurrectUIMgr>();
            }

            return instance;
        }
    }

    public void OpenWndResurrectUI()
    {
        if (null != mWndResurrectUI)
        {
            mWndResurrectUI.OpenWndResurrectUI();
        }
		
    }

    public void CloseWndResurrectUI()
    {
        if (null != mWndResurrectUI)
        {
            mWndResurrectUI.CloseWndResurrectUI();
        }
    }

    public void OpenFreeResurrectUI()
    {
        if (mWndFreeResurrectUI != null)
        {
            mWndFreeResurrectUI.OpenWndFreeResurrectUI();
        }
    }
	
	public bool GetIsActive()
	{
		bool isActive = false;
		if (null != mWndResurrectUI)
        {
            isActive = mWndResurrectUI.GetIsActive();
        }

        if (!isActive && mWndFreeResurrectUI != null)
        {
            isActive = mWndFreeResurrectUI.GetIsActive();
        }
		
		return isActive;
	}
}
