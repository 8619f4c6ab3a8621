/*
 * Lazily loads the reward dialog through UIDialogMgr and caches its component. It forwards two
 * requests: a prize-list popup goes to the reward dialog UI and a character-reward popup goes to
 * the reward mode UI, each skipped when its reference is unassigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class PELRIMEXRewardDialogMgr : MonoBehaviour
{
    private static PELRIMEXRewardDialogMgr instance = null;

    public PELRIMEXRewardDialogUI mRewardDialogUI = null;

    public RewardModeUI mRewardModeUI = null;

    public static PELRIMEXRewardDialogMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndRewardDialog);
                instance = go.GetComponent<PELRIMEXRewardDialogMgr>();
            }

            return instance;
        }
    }

    public void OpenRewardDialogUI(List<PrizeShowData> prizeDatas, string title, PELRIMEXRewardDialogUI.CALLBACK_FUNC func = null, bool isShow360award = false)
    {
        if (mRewardDialogUI != null)
        {
            // The optional callback runs when the dialog later closes; passing null clears any
            // earlier callback.
            mRewardDialogUI.OpenRewardDialogUI(prizeDatas, title, func, isShow360award);
        }
    }

    public void OpenRewardModeUI(int characterID)
    {
        if (mRewardModeUI != null)
        {
            mRewardModeUI.OpenRewardModeUI(characterID);
        }
    }

}
