using UnityEngine;

/// <summary>
/// One day of the login reward panel (DayAwardMainUI): the day's description, a "claimed" mark on
/// the days already rewarded and a frame on the streak's current day. DayAwardId is the prize id
/// (PrizeDataMgrMgr) the day gives.
/// </summary>
public class DayAwardItem : MonoBehaviour
{
    public UILabel mDesLabel;
    public GameObject mGotMark;
    public GameObject mTodayFrame;

    public int DayAwardId { get; private set; }

    public void UpdataItem(DayAwardData data, bool isActive, bool isToday)
    {
        DayAwardId = data.nAwardID;
        mDesLabel.text = data.strDayAwardDes;
        NGUITools.SetActive(mGotMark, isActive);
        NGUITools.SetActive(mTodayFrame, isToday);
    }
}
