/*
 * Store window with a lazily loaded manager: the first access to WndStoreUIMgr.Instance loads the
 * dialog through UIDialogMgr and caches its component, which forwards open and close calls to the
 * assigned WndStoreUI.
 */
using UnityEngine;

/// <summary>
/// Open activates the object and Close deactivates it.
/// </summary>
public class WndStoreUI : MonoBehaviour {

	public WndStoreUI () {
    }
		
    public void OpenWndStoreUI()
    {
        NGUITools.SetActive(this.gameObject, true);
    }
	
	public void CloseWndStoreUI()
	{
        NGUITools.SetActive(this.gameObject, false);
	}
}

public class WndStoreUIMgr : MonoBehaviour
{	
    private static WndStoreUIMgr instance = null;
    public	WndStoreUI mWndStoreUI;
	
	public static WndStoreUIMgr Instance
	{
		get {
			if(instance == null)
			{
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndStoreUIMgr);
                instance = go.GetComponent<WndStoreUIMgr>();
			}
			return instance; 
		}
	}

    /// <summary>
    /// Both forwarding calls do nothing while mWndStoreUI is unassigned.
    /// </summary>
    public void OpenWndStoreUI()
    {
        if (mWndStoreUI != null)
        {
            mWndStoreUI.OpenWndStoreUI();
        }
    }

	public void CloseWndStoreUI()
	{
        if (mWndStoreUI != null)
        {
            mWndStoreUI.CloseWndStoreUI();
		}
	}
}
