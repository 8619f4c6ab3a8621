/*
 * A lazy singleton that loads the challenge-choice dialog and forwards open and close calls to its
 * UI. It does nothing when the UI field is unset.
 */
using UnityEngine;

public class PELRIMEXChallengeChooseMgr : MonoBehaviour 
{
    private static PELRIMEXChallengeChooseMgr instance;
    public PELRIMEXChallengeChooseUI mPELRIMEXChallengeChooseUI;

    /// <summary>
    /// The first read loads the dialog through UIDialogMgr and caches its component. Later reads
    /// return the cached instance.
    /// </summary>
    public static PELRIMEXChallengeChooseMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXChallengeChooseMgr);
                instance = go.GetComponent<PELRIMEXChallengeChooseMgr>();
            }
            return instance;
        }
    }

    public void OpenPELRIMEXChallengeChooseUI()
    {
        if (mPELRIMEXChallengeChooseUI != null)
        {
            mPELRIMEXChallengeChooseUI.OpenPELRIMEXChallengeChooseUI();
        }
    }

    public void ClosePELRIMEXChallengeChooseUI()
    {
        if (mPELRIMEXChallengeChooseUI != null)
        {
            mPELRIMEXChallengeChooseUI.ClosePELRIMEXChallengeChooseUI();
        }
    }

}
