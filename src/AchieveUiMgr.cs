/*
 * Lazily loaded singleton that forwards open, close and refresh requests to its achievement
 * window, doing nothing when no window is assigned.
 */
using UnityEngine;

public class AchieveUIMgr : MonoBehaviour 
{
    static AchieveUIMgr instance;
    public AchieveMainUI mAchieveMainUI = null;

    public static AchieveUIMgr Instance
    {
        get
        {
            // The first access loads the dialog through UIDialogMgr and caches its component;
            // later accesses reuse it.
            if (instance == null)
            {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndAchieveUIMgr);
                instance = obj.GetComponent<AchieveUIMgr>();
            }
            return instance;
        }
    }

    public void OpenAchieveMainUI()
    {
        if (mAchieveMainUI != null)
        {
            mAchieveMainUI.OpenAchieveMainUI();
        }
    }

    public void CloseAchieveMainUI()
    {
        if(mAchieveMainUI != null)
        {
            mAchieveMainUI.CloseAchieveMainUI();
        }
    }

    public void UpdataClaimedAchieveMainUI()
    {
        if (mAchieveMainUI != null)
        {
            mAchieveMainUI.UpdataAchieveuUI();
            // Refreshes the list before the award panel; both calls return early while the window
            // is hidden.
            mAchieveMainUI.UpdataAchieveAwardUI();
        }
    }
}
