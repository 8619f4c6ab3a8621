// -------------------------------------------
// 通用弹出框
//--------------------------------------------

using UnityEngine;

/// <summary>
/// Lazily loaded holder for the shared dialogs: a yes/no dialog, an OK dialog, a wait indicator and
/// a sliding tip. Each forwarder does nothing when its child reference is unassigned.
/// </summary>
public class CommonDialogMgr : MonoBehaviour
{
    public CommonDialogUI mCommonDialogUI;
    public GameObject waitUI;
    public CommonDialogUI okUI;
    public CommonFadeOutTip commFadeOutTip;

    private static CommonDialogMgr instance;
    public static CommonDialogMgr Instance{
        get{
            if(instance == null){
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndCommonDialog);
                instance = obj.GetComponent<CommonDialogMgr>();
            }
            return instance;
        }
    }

    /// <summary>
    /// This overload calls the int-parameter open on the yes/no dialog, which re-enables both
    /// buttons.
    /// </summary>
    public void OpenCommonDialogUI(string tipText)
    {
        if (mCommonDialogUI != null)
        {
            mCommonDialogUI.OpenCommonDialogUI(tipText);
        }
    }
    /// <summary>
    /// With pause true, the dialog slows game time until a button is pressed.
    /// </summary>
    public void OpenCommonDialogUI(string tipText, bool pause)
    {
        if (mCommonDialogUI != null)
        {
            mCommonDialogUI.OpenCommonDialogUI(tipText, pause);
        }

    }

    public void WaitUI(bool show)
    {
        if (waitUI != null)
        {
            NGUITools.SetActive(waitUI, show);
        }

    }

    /// <summary>
    /// Uses the separate okUI instance, so its click delegate is a different field from the one on
    /// mCommonDialogUI.
    /// </summary>
    public void OkUI(string tipText, int showStaticTip = 0)
    {
		if (okUI != null)
		{
			okUI.OpenCommonDialogUI(tipText, showStaticTip);
		}
		
    }


    public void OpenCommFadeOutTip(string strTips)
    {
        if (commFadeOutTip != null)
        {
            commFadeOutTip.OpenCommFadeOutTip(strTips);
        }
    }

    public void CloseCommonFadeOutTips()
    {
		if (commFadeOutTip != null)
		{
			commFadeOutTip.CloseCommFadeOutTip();
		}
    }
}
