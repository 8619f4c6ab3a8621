/*
 * EntityAwardData pairs an award ID with its texture for the in-memory cache. CommonEntityAward is
 * a record that round-trips through a string-keyed dictionary for JSON persistence.
 */
using UnityEngine;

public class EntityAwardData
{
    public int entityAwardID;
    public Texture2D tex;
}

public class CommonEntityAward
{
    public int awardID; //物品id
    public PrizeGoodsType type; //物品种类
    public string strAwardName; //获奖广播名称 
    public int nNum;

    /// <summary>
    /// Reads only the keys that are present. A missing key leaves its field at the default: 0, the
    /// 0-valued enum or null. The key names must match those written by ToDic.
    /// </summary>
    public CommonEntityAward(System.Collections.Generic.Dictionary<string, object> data)
    {
        object outVal = null;
        if (data.ContainsKey("entityAwardID"))
        {
            outVal = data["entityAwardID"];
            awardID = JSONTools.ReadInt(outVal);
        }

        if (data.ContainsKey("entityType"))
        {
            outVal = data["entityType"];
            type = (PrizeGoodsType)JSONTools.ReadInt(outVal);
        }

        if (data.ContainsKey("entityStrAwardName"))
        {
            outVal = data["entityStrAwardName"];
            strAwardName = JSONTools.ReadString(outVal);
        }

        if (data.ContainsKey("entitynNum"))
        {
            outVal = data["entitynNum"];
            nNum = JSONTools.ReadInt(outVal);
        }
    }

    public CommonEntityAward()
    {}

    /// <summary>
    /// Writes the enum as its int so the constructor's ReadInt and cast can restore it.
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object> ToDic()
    {
        System.Collections.Generic.Dictionary<string, object> tmp = new System.Collections.Generic.Dictionary<string, object>();
        tmp.Add("entityAwardID", awardID);
        tmp.Add("entityType", (int)type);
        tmp.Add("entityStrAwardName", strAwardName);
        tmp.Add("entitynNum", nNum);

        return tmp;
    }
}
