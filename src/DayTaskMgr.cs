/*
 * Lazily loads the daily-task dialog through UIDialogMgr on first access to Instance and keeps
 * that dialog's DayTaskMgr component. Open, close and list-refresh calls are forwarded to its
 * DayTaskMainUI when one is assigned.
 */
using UnityEngine;

public class DayTaskMgr : MonoBehaviour {
    private static DayTaskMgr instance;

    public static DayTaskMgr Instance {
        get {
            if (instance == null) {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndDayTaskMgr);
                instance = obj.GetComponent<DayTaskMgr>();
            }

            return instance;
        }
    }

    public DayTaskMainUI mDayTaskMainUI;

    public void OpenDayTaskMainUI() {
        if (mDayTaskMainUI != null) {
            mDayTaskMainUI.OpenDayTaskMainUI();
        }
    }

    public void CloseDayTaskMainUI() {
        if (mDayTaskMainUI != null) {
            mDayTaskMainUI.CloseDayTaskMainUI();
        }
    }


    /// <summary>
    /// Rebuilds the rows even while the window is hidden, unlike DayTaskMainUI.UpdataDayTaskUI.
    /// </summary>
    public void UpdataDayTaskItemUI() {
        if (mDayTaskMainUI != null) {
            mDayTaskMainUI.UpdataDayTaskItem();
        }
    }
}
