using System.Collections.Generic;

/// <summary>
/// The player's PK account ("user/userprofile" reply, kept by PVPLocalData): nickname, face, PK
/// points (integral), whether it was registered (inited) and the device id it belongs to (uid).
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
    /// Ties the account to this device id (PVPLocalData.UUID, the uid the PK requests send).
    /// </summary>
    public void checkUID()
    {
        uid = ISingleton<PVPLocalData>.Instance.UUID;
    }
}
