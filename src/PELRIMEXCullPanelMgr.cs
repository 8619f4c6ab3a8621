/*
 * Loads the cull panel dialog through UIDialogMgr on first Instance access and forwards open
 * requests to its PELRIMEXCullPanelUI. When that reference is unset, open requests do nothing.
 */
using UnityEngine;

public class PELRIMEXCullPanelMgr : MonoBehaviour 
{
	static PELRIMEXCullPanelMgr instance;
	public static PELRIMEXCullPanelMgr Instance
    {
        get
        {
			if (instance == null)
			{
		        GameObject bagMain = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXCullPanelMgr);
		        instance = bagMain.GetComponent<PELRIMEXCullPanelMgr>() as PELRIMEXCullPanelMgr;
			}
            return instance;
        }
    }
	
	public PELRIMEXCullPanelUI mPELRIMEXCullPanelUI;
	
	public void OpenPELRIMEXCullPanelUI(PELRIMEXCullPanelUI.IntoOutFunction intoOut, PELRIMEXCullPanelUI.WaitFunction waitFunction)
	{
		if(mPELRIMEXCullPanelUI != null)
		{
			mPELRIMEXCullPanelUI.OpenCullPanelUI( intoOut, waitFunction);
		}
	}
}
