using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Who the player is to the server (device id, channel, name, head icon), the server time of the
/// last sync, and the prize activities that PlayerInfoNetwork loads with their button images.
/// </summary>
public class PlayerInfoDataMgr
{
    private static PlayerInfoDataMgr instance;

    public static PlayerInfoDataMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerInfoDataMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The device id, the same one PVP requests send, so every request of one player names the
    /// same player on the server.
    /// </summary>
    public static string g_Udid
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    public static string g_ChannelId
    {
        get { return SkyNet.getChannelId(); }
    }

    /// <summary>
    /// The nickname the player typed (WndNickNameUI); empty until then.
    /// </summary>
    public static string g_Player_name
    {
        get { return GameProfile.SharedInstance.Player.nickName; }
    }

    /// <summary>
    /// The head sprite of the active character, "Face" + its ranking head id.
    /// </summary>
    public static string g_Player_Icon
    {
        get { return "Face" + GameProfile.SharedInstance.GetActiveCharacter().profileImageId; }
    }

    /// <summary>
    /// Set once the server time was synced.
    /// </summary>
    public bool mIsSynSeverData = false;

    private int mServerTime = 0;
    private float mSyncRealtime = 0f;

    /// <summary>
    /// The server time in seconds: the synced value plus the real time passed since the sync. 0
    /// while not synced (a failed sync sets 0).
    /// </summary>
    public int SynchroServerTime
    {
        get
        {
            if (mServerTime == 0)
            {
                return 0;
            }
            return mServerTime + (int)(Time.realtimeSinceStartup - mSyncRealtime);
        }
        set
        {
            mServerTime = value;
            mSyncRealtime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// The activities in the server's order; the first one is the current one.
    /// </summary>
    private List<PrizeActivityBaseData> mPrizeActivityList = new List<PrizeActivityBaseData>();
    private Dictionary<int, Texture2D> mPrizeTextures = new Dictionary<int, Texture2D>();

    /// <summary>
    /// Appends the activities of a reply (elements that are not activities are skipped).
    /// </summary>
    public void AddPrizeActivityBaseData(ArrayList list)
    {
        foreach (object item in list)
        {
            PrizeActivityBaseData data = item as PrizeActivityBaseData;
            if (data != null)
            {
                mPrizeActivityList.Add(data);
            }
        }
    }

    /// <summary>
    /// The activity on show, or null when none is left.
    /// </summary>
    public PrizeActivityBaseData GetCurrentPrizeData()
    {
        if (mPrizeActivityList.Count == 0)
        {
            return null;
        }
        return mPrizeActivityList[0];
    }

    /// <summary>
    /// Drops the current activity (its gift was bought), so the next one shows.
    /// </summary>
    public void RemoveCurrentPrizeData()
    {
        if (mPrizeActivityList.Count > 0)
        {
            mPrizeActivityList.RemoveAt(0);
        }
    }

    /// <summary>
    /// The downloaded button image of a prize, or null before its download.
    /// </summary>
    public Texture2D GetPrizeTexture(int prizeId)
    {
        Texture2D tex = null;
        mPrizeTextures.TryGetValue(prizeId, out tex);
        return tex;
    }

    public void AddPrizeActivityData(int prizeId, Texture2D tex)
    {
        mPrizeTextures[prizeId] = tex;
    }
}
