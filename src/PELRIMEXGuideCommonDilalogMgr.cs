// -------------------------------------------
// 引导模块 信用框
//--------------------------------------------

using UnityEngine;

/// <summary>
/// Lazily loaded holder for three tip panels: the guide message, the not-enough-items tip and the
/// go-to-PK tip.
/// </summary>
public class PELRIMEXGuideCommonDilalogMgr : MonoBehaviour
{
    private static PELRIMEXGuideCommonDilalogMgr instance;    

    public PELRIMEXGuideCommonDilalogUI mPELRIMEXGuideCommonDilalogUI;

    public PELRIMEXEntityTipUI mPELRIMEXEntityTipUI;
    public PELRIMEXGotoPKTipUI mPELRIMEXGotoPKTipUI;

    public static PELRIMEXGuideCommonDilalogMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access loads the dialog and caches its component; later accesses reuse
                // it.
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_GuideCommonDilogMgr);
                instance = obj.GetComponent<PELRIMEXGuideCommonDilalogMgr>();
            }
            return instance;
        }
    }

    /// <summary>
    /// 打开信习内容
    /// </summary>
    /// <param name="tip">内容</param>
    /// <param name="endAction">结束回调</param>
    public void OpenGuideCommonDilalog(string tip, System.Action<bool> endAction)
    {
        // Each opener does nothing when its panel reference is unassigned, so in that case
        // endAction is never called.
        if(mPELRIMEXGuideCommonDilalogUI != null)
        {
            mPELRIMEXGuideCommonDilalogUI.Open(tip, endAction);
        }
    }


    /// <summary>
    /// 打开物品不足提示
    /// </summary>
    public void OpenPELRIMEXEntityTipUI()
    {
        if (mPELRIMEXEntityTipUI != null)
        {
            // Each open refreshes the award count label from current lottery and player data.
            mPELRIMEXEntityTipUI.Open();
        }  
    }

    public void OpenIDGotoPkUI()
    {
        if (mPELRIMEXGotoPKTipUI != null)
        {
            mPELRIMEXGotoPKTipUI.Open();
        } 
    }
}
