/*
 * Gives lazy singleton access to a finger-tip guide. The first Instance read loads its dialog
 * through UIDialogMgr and keeps the FingerTipMgr component. The open, random-open and close calls
 * forward to mFingerTipUI and do nothing while it is unassigned.
 */
using UnityEngine;

public class FingerTipMgr : MonoBehaviour
{
	private static FingerTipMgr instance ;
    public FingerTipUI mFingerTipUI;
	public FingerTipMgr()
	{}
	
	public static FingerTipMgr Instance
	{
		get
        {
			// Loads only once, and later reads return the cached component. If the loaded object
			// lacks the component, GetComponent gives null, so the next read loads the dialog
			// again.
			if (null == instance)
            {
				GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXFingerTipMgr);
				instance = obj.GetComponent<FingerTipMgr>();
			}
			return instance;
		} 
	}

    public void OpenFingerTipUI(eFingerTipState fingerState,Vector3 rootPosVec,float fadeOutTime, FingerTipUI.FadeOutEndDelegate delegateFunction = null)
    {
        if (null!=mFingerTipUI)
        {
            mFingerTipUI.OpenFingerTip(fingerState, rootPosVec, fadeOutTime, delegateFunction);
        }
    }

    /// <summary>
    /// 随机开指引手指
    /// </summary>
    /// <param name="times"></param>
    /// <param name="rootPosVec"></param>
    /// <param name="fadeOutTime"></param>
    public void RandomTimeOpenFingerTipUI(int times, Vector3 rootPosVec,float fadeOutTime, FingerTipUI.FadeOutEndDelegate delegateFunction = null)
    {
        if (null != mFingerTipUI)
        {
            mFingerTipUI.RandomTimeOpenFingerTip(times,rootPosVec, fadeOutTime, delegateFunction);
        }
    }

    public void CloseFingerTipUI()
    {
        if (null != mFingerTipUI)
        {
            mFingerTipUI.CloseFingerTipUI();
        }
    }
}
