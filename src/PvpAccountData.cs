using System.Collections.Generic;

/// <summary>
/// The player's PK account ("user/userprofile" reply, kept by PVPLocalData): nickname, face, PK
/// points (integral) and whether it was registered (inited). uid is the device the account was
/// made on.
/// </summary>
public class PvpAccountData : IBaseDataObject
{
    public string uid { get; set; }
    public string nickname { get; set; }
    public int icon { get; set; }
    public int integral { get; set; }
    public bool inited { get; set; }

    public PvpAccountData()
    {
    }

    public PvpAccountData(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("uid"))
        {
            uid = JSONTools.ReadString(dict["uid"]);
        }
        if (dict.ContainsKey("nickname"))
        {
            nickname = JSONTools.ReadString(dict["nickname"]);
        }
        if (dict.ContainsKey("icon"))
        {
            icon = JSONTools.ReadInt(dict["icon"]);
        }
        if (dict.ContainsKey("integral"))
        {
            integral = JSONTools.ReadInt(dict["integral"]);
        }
        if (dict.ContainsKey("inited"))
        {
            inited = (bool)dict["inited"];
        }
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("uid", uid);
        dict.Add("nickname", nickname);
        dict.Add("icon", icon);
        dict.Add("integral", integral);
        dict.Add("inited", inited);
        return dict;
    }

    /// <summary>
    /// Ties the account to this device: a new one takes the device id; one saved on another device
    /// is not this player's, so it starts over unregistered.
    /// </summary>
    public void checkUID()
    {
        string deviceId = ISingleton<PVPLocalData>.Instance.UUID;
        if (string.IsNullOrEmpty(uid))
        {
            uid = deviceId;
        }
        else if (uid != deviceId)
        {
            uid = deviceId;
            nickname = null;
            icon = 0;
            integral = 0;
            inited = false;
        }
    }
}
