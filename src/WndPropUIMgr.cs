/*
 * Lazily loaded singleton that forwards open, close and refresh requests to its prop window.
 */
using UnityEngine;

public class WndPropUIMgr : MonoBehaviour {

    private static WndPropUIMgr instance;

    public static WndPropUIMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access loads the dialog object through UIDialogMgr and keeps its
                // WndPropUIMgr component.
                GameObject wndPropUIMgr = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndPropUIMgr);
                instance = wndPropUIMgr.GetComponent<WndPropUIMgr>();
            }
            return instance;
        }
    }

    public WndPropUI mWndPropUI;

    public void OpenWndPropUI()
    {       
        // Each forwarder does nothing while mWndPropUI is unset.
        if (mWndPropUI != null)
        {
            mWndPropUI.OpenWndPropUI();        
        }
    }

    public void CloseWndPropUI()
    {       
        if (mWndPropUI != null)
        {
            mWndPropUI.CloseWndPropUI();
        }
    }

    public void PropUIDataUpdate()
    {
        if (mWndPropUI != null)
        {          
            mWndPropUI.DataUpdate();
        }        
    }
}
