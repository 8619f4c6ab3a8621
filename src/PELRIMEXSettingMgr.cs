/*
 * Lazily loads the settings dialog through UIDialogMgr and caches its component. Opening registers
 * it as UIDialogMgr's current dialog before showing the main settings UI, while closing and the
 * CloseDialog override only hide that UI. Each forward is skipped when the main UI reference is
 * unassigned.
 */
using UnityEngine;


public class PELRIMEXSettingMgr : UIBaseDialog 
{
    private static PELRIMEXSettingMgr instance = null;

    public PELRIMEXSettingMainUI mPELRIMEXSettingMainUI = null;


    public static PELRIMEXSettingMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXSettingMgr);
                instance = go.GetComponent<PELRIMEXSettingMgr>();
            }

            return instance;
        }
    }

    public void OpenPELRIMEXSettingMainUI()
    {
        if (mPELRIMEXSettingMainUI != null)
        {
            UIDialogMgr.Instance.mCurrentDialog = instance;
            mPELRIMEXSettingMainUI.OpenPELRIMEXSettingMainUI();
        }
    }

    public void ClosePELRIMEXSettingMainUI()
    {
        if (mPELRIMEXSettingMainUI != null)
        {
            mPELRIMEXSettingMainUI.ClosePELRIMEXSettingMainUI();
        }
    }

    public override void CloseDialog()
    {
        ClosePELRIMEXSettingMainUI();
    }
}
