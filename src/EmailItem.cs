/*
 * Shows one mail row in the mail list: title, body, remaining time and the attached prize.
 * Clicking its button asks the server to receive that single mail.
 */
using UnityEngine;

public class EmailItem : MonoBehaviour, UIUpdateItemUtility.IUtilityItem
{
    public GameObject GetBtn;
    public UILabel OfficialNameLab;
    public UILabel AwardDescLab;
    public UILabel LimitDataLab;
    public ChooseLevelCommItem AwardItem;

    /// <summary>
    /// Holds the id of the bound mail; zero means no mail is bound, and clicks are then ignored.
    /// </summary>
    private int mailId;

    void Start()
    {
        UIEventListener.Get(GetBtn).onClick += OnClickGetBtn;
    }

    private void OnClickGetBtn(GameObject go)
    {

        if (mailId != 0)
        {
            // This row is marked as the one EmailMainUI should rotate out once the reward response
            // arrives and GetAward runs.
            EmailUIMgr.Instance.EmailUI.mItem2FadeOut = gameObject;    
            MailMgr.bIsClickOpenMailUI = true;       
            ISingleton<MailMgr>.Instance.ReqRecv(Recv_Type.Recv_Type_Single, PlayerInfoDataMgr.g_Udid, mailId, EmailUIMgr.Instance.GetAward);
            // The collider is disabled so repeated clicks cannot send the request again. Setup
            // re-enables it when the row is reused for another mail.
            GetBtn.collider.enabled = false;

        }
    }

    /// <summary>
    /// Splits seconds into days, hours and minutes, and drops leftover seconds. For example, 90061
    /// gives 1 day (86400), then 3661 gives 1 hour, then 61 gives 1 minute.
    /// </summary>
    string getLeftTime(int second)
    {
        int day = second / (60 * 60 * 24);
        int hour = (second - day * 60 * 60 * 24) / (60 * 60);
        int minute = (second - day * 60 * 60 * 24 - hour * 60 * 60) / 60;
        return day + "天" + hour + "小时" + minute + "分钟";
    }
    #region IUtilityItem implementation


    public void Setup<D>(D data)
    {
        MailData tMailData = data as MailData;
        // The fade-out tween rotates a row 90 degrees on x. A reused row's rotation is reset here
        // so it shows upright again.
        transform.localRotation = Quaternion.identity;
        gameObject.SetActive(true);
        GetBtn.collider.enabled = true;
        mailId = tMailData.id;
        if (AwardItem != null)
        {
            AwardItem.SetIconSprite((PrizeGoodsType)tMailData.prize_type, tMailData.prize_id, false);
            AwardItem.SetNumber(tMailData.prize_count);
        }
        OfficialNameLab.text = tMailData.title;
        AwardDescLab.text = tMailData.content;
        LimitDataLab.text = getLeftTime(tMailData.leave_time);
    }

    public void CloseSelf()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
