using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Client of the mail server: the player's mail list and count, receiving a mail's prizes (the
/// server then counts the mail as received and leaves it out of the list), and the player's server
/// UID. Each request keeps its own callback.
/// </summary>
public class MailMgr : ISingleton<MailMgr>
{
    private IMyNetwork net = new RealNetwork(GlobalConfig.SERVER_URL);
    public const string MSG_MAIL_LIST = "mail/list";
    public const string MSG_MAIL_COUNT = "mail/count";
    public const string MSG_MAIL_RECV = "mail/recv";
    public const string MSG_MAIL_UID = "mail/uid";

    public delegate void CB_MAIL_LIST(List<MailData> mailList);
    public delegate void CB_MAIL_NUM(int mailCount);
    public delegate void CB_MAIL_RECV(List<MailReward> rewardList);
    public delegate void CB_MAIL_UID(string serverUID);

    /// <summary>
    /// Set when the player's own click sent the request, so a failed reply shows the network error.
    /// </summary>
    public static bool bIsClickOpenMailUI = false;

    /// <summary>
    /// Without a callback (the main screen's first request) the list's size goes to the mail badge.
    /// A failed request gives the callback null.
    /// </summary>
    public void ReqMailList(string uid, string channelId, CB_MAIL_LIST cb = null)
    {
        Hashtable request = new Hashtable();
        request.Add("uid", uid);
        request.Add("channel_id", channelId);
        net.PostMessage(MSG_MAIL_LIST, delegate(Hashtable ht) { MailListReturn(ht, cb); }, request);
    }

    void MailListReturn(Hashtable ht, CB_MAIL_LIST cb)
    {
        if (!ReqResult(ht))
        {
            if (cb != null)
            {
                cb(null);
            }
            return;
        }
        GlobalConfig.g_First_req_mail_num = false;

        List<MailData> mailList = new List<MailData>();
        foreach (object item in ReadList(ht, typeof(MailData)))
        {
            MailData data = item as MailData;
            if (data != null)
            {
                mailList.Add(data);
            }
        }

        if (cb != null)
        {
            cb(mailList);
        }
        else
        {
            WndCharacterSelectUIMgr.Instance.UpdateEmailTip(mailList.Count);
        }
    }

    public void ReqMailNum(string uid, string channelId, CB_MAIL_NUM cb)
    {
        Hashtable request = new Hashtable();
        request.Add("uid", uid);
        request.Add("channel_id", channelId);
        net.PostMessage(MSG_MAIL_COUNT, delegate(Hashtable ht) { MailNumReturn(ht, cb); }, request);
    }

    void MailNumReturn(Hashtable ht, CB_MAIL_NUM cb)
    {
        if (!IsSuccess(ht))
        {
            return;
        }
        Hashtable data = (Hashtable)ht["data"];
        if (cb != null)
        {
            cb(int.Parse(data["count"].ToString()));
        }
    }

    /// <summary>
    /// Receives one mail (Recv_Type_Single, mailId) or all of them; the callback gets the prizes,
    /// which the caller gives to the player.
    /// </summary>
    public void ReqRecv(Recv_Type type, string uid, int mailId, CB_MAIL_RECV cb)
    {
        Hashtable request = new Hashtable();
        request.Add("uid", uid);
        request.Add("type", (int)type);
        request.Add("id", mailId);
        net.PostMessage(MSG_MAIL_RECV, delegate(Hashtable ht) { RecvReturn(ht, cb); }, request);
    }

    void RecvReturn(Hashtable ht, CB_MAIL_RECV cb)
    {
        if (!ReqResult(ht))
        {
            return;
        }
        List<MailReward> rewardList = new List<MailReward>();
        foreach (object item in ReadList(ht, typeof(MailReward)))
        {
            MailReward data = item as MailReward;
            if (data != null)
            {
                rewardList.Add(data);
            }
        }
        if (cb != null)
        {
            cb(rewardList);
        }
    }

    /// <summary>
    /// The player's UID on the server (shown in the settings); it is kept in the profile.
    /// </summary>
    public void ReqUID(string uid, CB_MAIL_UID cb)
    {
        Hashtable request = new Hashtable();
        request.Add("uid", uid);
        net.PostMessage(MSG_MAIL_UID, delegate(Hashtable ht) { UIDReturn(ht, cb); }, request);
    }

    void UIDReturn(Hashtable ht, CB_MAIL_UID cb)
    {
        if (!IsSuccess(ht))
        {
            return;
        }
        Hashtable data = (Hashtable)ht["data"];
        string serverUID = data["uid"].ToString();
        GameProfile.SharedInstance.serverUID = serverUID;
        GameProfile.SharedInstance.Serialize();
        if (cb != null)
        {
            cb(serverUID);
        }
    }

    /// <summary>
    /// The entries of data.list as objects of the type.
    /// </summary>
    ArrayList ReadList(Hashtable ht, System.Type type)
    {
        Hashtable data = (Hashtable)ht["data"];
        JSONReader reader = new JSONReader();
        return reader.GetArrayFromRawArrayWithType((ArrayList)data["list"], type);
    }

    bool IsSuccess(Hashtable ht)
    {
        return ht != null && int.Parse(ht["error_code"].ToString()) == 0;
    }

    /// <summary>
    /// For the requests a click can start: a failure shows the network error only then.
    /// </summary>
    bool ReqResult(Hashtable ht)
    {
        bool isSuccess = IsSuccess(ht);
        if (!isSuccess)
        {
            if (bIsClickOpenMailUI)
            {
                CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！", 0);
            }
            Debug.LogError("mail request failed" + (ht == null ? string.Empty : ", error code is " + ht["error_code"]));
        }
        bIsClickOpenMailUI = false;
        return isSuccess;
    }
}
