/*
 * Lazily loads the daily-award dialog through UIDialogMgr on first access to Instance and keeps
 * that dialog's DayAwardMgr component. Calls to open the panel and to query whether it is active
 * are forwarded to its DayAwardMainUI.
 */
using UnityEngine;

public class DayAwardMgr : MonoBehaviour {
    private static DayAwardMgr instance;

    public static DayAwardMgr Instance {
        get {
            if (instance == null) {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndDayAwardMgr);
                instance = obj.GetComponent<DayAwardMgr>();
            }

            return instance;
        }
    }

    public DayAwardMainUI mDayAwardMainUI;

    public void OpenDayAwardMainUI() {
        mDayAwardMainUI.OpenDayAwardMainUI();
    }

    public bool GetIsActive() {
        bool retvalue = false;
        // Returns false when no panel is assigned, instead of calling through a null reference.
        if (mDayAwardMainUI != null) {
            retvalue = mDayAwardMainUI.GetIsActive();
        }

        return retvalue;
    }
}
