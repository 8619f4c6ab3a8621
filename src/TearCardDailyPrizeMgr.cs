/*
 * Runs the daily reward popup in endless mode only: it slides the reward panel in, keeps it up for
 * 2 seconds, slides it back out and then hides it.
 */
using UnityEngine;

/// <summary>
/// 撕名牌每日领取奖品的背景的动画效果，整体上下移动
/// </summary>
public class TearCardDailyPrizeMgr : MonoBehaviour
{
    static TearCardDailyPrizeMgr instance;
    /// <summary>
    /// Loads the dialog on first access and caches its component.
    /// </summary>
    public static TearCardDailyPrizeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject dialogGameObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_TearCardDailyPrizeMgr);
                instance = dialogGameObject.GetComponent<TearCardDailyPrizeMgr>();
            }
            return instance;
        }
    }

    [SerializeField]
    TearCardDailyPrizeHanlde mMovingObj;
    [SerializeField]
    Transform movingStartTrans;
    [SerializeField]
    Transform movingEndTrans;


    /// <summary>
    /// Open refreshes the panel before placing it at the start point, then moves it over 0.6
    /// seconds.
    /// </summary>
    public void Open()
    {
        if (GameController.SharedInstance.mPlayGameMode != ePlayGameMode.ePlayGameMode_Endless)
        {
            return;
        }
        NGUITools.SetActive(mMovingObj.gameObject, true);
        mMovingObj.Open();
        mMovingObj.transform.localPosition = movingStartTrans.localPosition;
        iTween.MoveTo(mMovingObj.gameObject, iTween.Hash("position", movingEndTrans.localPosition, "time", 0.6f, "easeType", iTween.EaseType.easeInBack, "isLocal", true));
        // Close and RealClose are scheduled by name, so renaming them breaks the timing.
        Invoke("Close", 2.0f);
    }

    public void Close()
    {
        float fTime = 0.6f;
        iTween.MoveTo(mMovingObj.gameObject, iTween.Hash("position", movingStartTrans.localPosition, "time", fTime, "easeType", iTween.EaseType.easeOutBack, "isLocal", true));
        // The deactivation waits for the slide-out to finish.
        Invoke("RealClose", fTime);
    }

    void RealClose()
    {
        NGUITools.SetActive(mMovingObj.gameObject, false);
    }
}
