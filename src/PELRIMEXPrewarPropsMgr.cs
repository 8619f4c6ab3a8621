/*
 * Lazily loads a single prewar-props dialog through UIDialogMgr and forwards each call to its main
 * UI component, skipping the call when that reference is unassigned. The three open methods first
 * register this object as UIDialogMgr's current dialog. They then open the main UI in endless
 * mode, in boss mode or in the props view. Close, item selection, blessing refresh and mystery-box
 * calls pass straight through without touching the current dialog, and the CloseDialog override
 * routes to the same close path.
 */
using UnityEngine;

public class PELRIMEXPrewarPropsMgr : UIBaseDialog
{
    private static PELRIMEXPrewarPropsMgr instance = null;

    public PELRIMEXPrewarPropsMainUI mPELRIMEXPrewarPropsMainUI = null;

    public static PELRIMEXPrewarPropsMgr Instance
    {
        get
        {
            // The first access loads the dialog object and caches its component, and later
            // accesses reuse it, so the loaded prefab must carry this component.
            if (instance == null)
            {
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXPrewarPropsMgr);

                instance = go.GetComponent<PELRIMEXPrewarPropsMgr>();
            }

            return instance;
        }
    }

    public void OpenPELRIMEXPrewarPropsMainUI()
    {
        if (mPELRIMEXPrewarPropsMainUI != null)
        {
            // Reads the static field, which only the Instance getter fills, so callers are
            // expected to reach this object through Instance.
            UIDialogMgr.Instance.mCurrentDialog = instance;
            mPELRIMEXPrewarPropsMainUI.OpenPELRIMEXPrewarPropsMainUI(PrewarProps_State.PrewarProps_State_EndLess);
        }
    }

    public void OpenPELRIMEXBoosPrewarPropsManiUI()
    {
        if (mPELRIMEXPrewarPropsMainUI != null)
        {
            UIDialogMgr.Instance.mCurrentDialog = instance;
            mPELRIMEXPrewarPropsMainUI.OpenPELRIMEXPrewarPropsMainUI(PrewarProps_State.PrewarProps_State_Boss);
        }
    }

    public void OpenPELRIMEXPropsMainUI()
    {
        if (mPELRIMEXPrewarPropsMainUI != null)
        {
            UIDialogMgr.Instance.mCurrentDialog = instance;
            mPELRIMEXPrewarPropsMainUI.OpenPELRIMEXPropsMainUI();
        }
    }

    public void ClosePELRIMEXPrewarPropsMainUI()
    {
        if (mPELRIMEXPrewarPropsMainUI != null)
        {
            mPELRIMEXPrewarPropsMainUI.ClosePELRIMEXPrewarPropsMainUI();
        }
    }

    public void UpdataAfterSelectItem(int itemIndex)
    {
        if (mPELRIMEXPrewarPropsMainUI != null)
        {
            mPELRIMEXPrewarPropsMainUI.UpdataAfterSelectItem(itemIndex);
        }
    }

    public void UpdateMysteriousBlessings(PrewarPropEffectType eType = PrewarPropEffectType.PrewarPropEffectType_Max)
    {
        if (mPELRIMEXPrewarPropsMainUI != null)
        {
            // The effect type, Max when the caller passes none, is forwarded unchanged.
            mPELRIMEXPrewarPropsMainUI.UpdateMysteriousBlessings(eType);
        }
    }

    public void OpenMysteryBox()
    {
        if (mPELRIMEXPrewarPropsMainUI != null)
        {
            mPELRIMEXPrewarPropsMainUI.OpenMysteryBox();
        }
    }

    public override void CloseDialog()
    {
        ClosePELRIMEXPrewarPropsMainUI();
    }
        
}
