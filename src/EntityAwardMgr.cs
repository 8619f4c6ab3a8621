/*
 * Holds per-player award state: a texture cache keyed by award ID, a capped list of recent common
 * awards, and the lottery background texture with its md5. The md5 and list are saved together as
 * JSON in CommonEntityAward.txt under persistent data. DeserializeCommonEntityAward replaces the
 * list contents from that file.
 */
using System;
using MiniJSON;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class EntityAwardMgr
{
	private Dictionary<int, EntityAwardData> mDicEntityAwards = new Dictionary<int, EntityAwardData>();
    private List<CommonEntityAward> mCommonEntityAwards = new List<CommonEntityAward>();
    public Texture2D mLottertyBg;
    public string LoadBgmd5 = string.Empty;
    static int g_MAXCOMMONENTITYNUM = 50;

    public List<CommonEntityAward> CommonEntityAwards
    {
        get { return mCommonEntityAwards; }
    }

	/// <summary>
	/// Adds a new entry or overwrites an existing one. An existing entry keeps its ID and takes the
	/// new texture, even a null one.
	/// </summary>
	public void AddEntityAward(int entityID, Texture2D tex)
	{
		EntityAwardData data = null;
		if (!mDicEntityAwards.TryGetValue(entityID, out data))
		{
			data = new EntityAwardData();
			data.entityAwardID = entityID;
			data.tex = tex;
			mDicEntityAwards.Add(entityID, data);
		}
		else
		{
			data.tex = tex;
		}
	}

	public Texture2D GetEntityTex(int entityID)
	{
		EntityAwardData data = null;
		if (mDicEntityAwards.TryGetValue(entityID, out data))
		{
			return data.tex;
		}
		return null;

	}

    /// <summary>
    /// At 50 entries the oldest one at index 0 is dropped before adding, so the list never grows
    /// past 50. For example, the 51st add removes the first entry.
    /// </summary>
    public void AddCommonEntityAward(int awardID, PrizeGoodsType type, string strName, int num)
    {
        if (mCommonEntityAwards.Count >= g_MAXCOMMONENTITYNUM)
        {
            mCommonEntityAwards.RemoveAt(0);
        }
        CommonEntityAward tmp = new CommonEntityAward();
        tmp.awardID = awardID;
        tmp.type = type;
        tmp.strAwardName = strName;
        tmp.nNum = num;

        mCommonEntityAwards.Add(tmp);
    }

    /// <summary>
    /// Without a player the dictionary stays empty but is still written, replacing the file with no
    /// md5 or awards. The data passes through SaveLoad.Save before JSON, and
    /// DeserializeCommonEntityAward reads it back from the "data" key.
    /// </summary>
    public void SerializeCommonEntityAward()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player!=null)
        {
            data.Add("loadmd5", LoadBgmd5);
            List<object> awards = new List<object>();
            for (int i = 0, imax = mCommonEntityAwards.Count; i < imax; ++i)
            {
                awards.Add(mCommonEntityAwards[i].ToDic());
            }
            data.Add("CommonEntityAward", awards);
        }

        Dictionary<string, object> save = SaveLoad.Save(data);

        string result = MiniJSON.Json.Serialize(save);

        // File.CreateText replaces any existing file at this path.
        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "CommonEntityAward.txt";

        try
        {
            using (StreamWriter sw = File.CreateText(path))
            {
                sw.WriteLine(result);
                sw.Close();
            }
        }
        catch (Exception e)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("Exception", e.ToString());
        }
        System.GC.Collect();
    }

    public void DeserializeCommonEntityAward()
    {
        // Clears first, so a missing file leaves an empty list. In that case LoadBgmd5 keeps its
        // previous value, because the method returns before setting it.
        mCommonEntityAwards.Clear();
        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "CommonEntityAward.txt";
        if (!File.Exists(path))
            return;

        using (StreamReader sr = File.OpenText(path))
        {
            string itemText = sr.ReadToEnd();
            Dictionary<string, object> save = Json.Deserialize(itemText) as Dictionary<string, object>;
            // An empty or cut-off file leaves the list empty.
            if (save == null)
                return;
            // Expects the "data" wrapper written by SaveLoad.Save; a file lacking it throws, and a
            // missing CommonEntityAward list loads as empty.
            Dictionary<string, object> data = save["data"] as Dictionary<string, object>;
            if (data.ContainsKey("loadmd5"))
            {
                LoadBgmd5 = data["loadmd5"].ToString();
            }
            else
            {
                LoadBgmd5 = string.Empty;
            }
            // Each entry is rebuilt through CommonEntityAward's dictionary constructor.
            IList<object> tempList = data.ContainsKey("CommonEntityAward") ? data["CommonEntityAward"] as IList<object> : new List<object>();
            for (int i = 0, imax = tempList.Count; i < imax; ++i)
            {
                mCommonEntityAwards.Add(new CommonEntityAward(tempList[i] as Dictionary<string, object>));
            }
        }
    }
}
