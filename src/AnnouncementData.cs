/*
 * Keeps a list of server-sent announcements, caches it on disk and decides which announcement
 * windows to open. AnnouncementManager loads the cached version number and list in Awake, and
 * DownloadNow posts the saved version along with device and build details. The response callback
 * then replaces the list and rewrites both cache files. Each AnnouncementItemDataStruct converts
 * to and from a dictionary with the same nine keys, which is how the list survives the JSON save
 * file. showAnnouncementWindow chains the windows: type 1 items open the text window, and closing
 * it leads to the type 2 image window or, failing that, the sign-in window.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;
using UnityEngine;

/// <summary>
/// One announcement entry. ToDict and the dictionary constructor use the same key names, so entries
/// written by Serialize are read back by Deserialize through that constructor.
/// </summary>
[System.Serializable]
public class AnnouncementItemDataStruct : IBaseDataObject
{
    public AnnouncementItemDataStruct()
    {
        Reset();
    }

    /// <summary>
    /// Builds an entry from a parsed JSON dictionary. Reset runs first, so a null dictionary or any
    /// missing key leaves that field at 0 or an empty string.
    /// </summary>
    public AnnouncementItemDataStruct(Dictionary<string, System.Object> m)
    {
        Reset();
        if (m == null)
        {
            return;
        }
        if (m.ContainsKey("order"))
        {
            this.order = m["order"].ReadInt();
        }
        if (m.ContainsKey("version"))
        {
            this.version = m["version"].ReadInt();
        }
        if (m.ContainsKey("type"))
        {
            this.type = m["type"].ReadInt();
        }
        if (m.ContainsKey("web_url"))
        {
            this.web_url = m["web_url"].ReadInt();
        }
        if (m.ContainsKey("plat_id"))
        {
            this.plat_id = m["plat_id"].ReadInt();
        }
        if (m.ContainsKey("content"))
        {
            this.content = m["content"].ReadString();
        }
        if (m.ContainsKey("pic_url"))
        {
            this.pic_url = m["pic_url"].ReadString();
        }
        if (m.ContainsKey("time_begin"))
        {
            this.time_begin = m["time_begin"].ReadInt();
        }
        if (m.ContainsKey("time_end"))
        {
            this.time_end = m["time_end"].ReadInt();
        }
    }

    public int order
    {
        set;
        get;
    }

    /// <summary>
    /// 版本关联字段
    /// </summary>
    public int version
    {
        set;
        get;
    }

    public int type
    {
        set;
        get;
    }

    /// <summary>
    /// start time stamp
    /// </summary>
    public int time_begin
    {
        set;
        get;
    }

    /// <summary>
    /// end time stamp
    /// </summary>
    public int time_end
    {
        set;
        get;
    }

    public string content
    {
        set;
        get;
    }

    /// <summary>
    /// 图片地址
    /// </summary>
    public string pic_url
    {
        set;
        get;
    }

    public int web_url
    {
        set;
        get;
    }

    public int plat_id
    {
        set;
        get;
    }

    /// <summary>
    /// Emits every field under the key that the dictionary constructor reads; Serialize stores a
    /// list of these dictionaries.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> elem = new Dictionary<string, object>();
        elem.Add("order", this.order);
        elem.Add("version", this.version);
        elem.Add("type", this.type);
        elem.Add("time_begin", this.time_begin);
        elem.Add("time_end", this.time_end);
        elem.Add("content", this.content);
        elem.Add("pic_url", this.pic_url);
        elem.Add("web_url", this.web_url);
        elem.Add("plat_id", this.plat_id);
        return elem;
    }

    /// <summary>
    /// Sets every int field to 0 and both strings to string.Empty, so content and pic_url start
    /// non-null.
    /// </summary>
    void Reset()
    {
        int tmpInt = 0;
        this.plat_id = tmpInt;
        tmpInt = default(int);
        this.web_url = tmpInt;
        tmpInt = default(int);
        this.type = tmpInt;
        tmpInt = default(int);
        this.version = tmpInt;
        this.order = tmpInt;
        this.content = this.pic_url = string.Empty;
        tmpInt = 0;
        this.time_end = tmpInt;
        this.time_begin = tmpInt;
    }

    /// <summary>
    /// True while the current time, as seconds since the Unix epoch in UTC, lies in the inclusive
    /// range time_begin to time_end. Example: with time_begin 1000 and time_end 2000, the entry is
    /// active at 1000, 1500 and 2000 and inactive at 2000.5. With both left at 0 by Reset, the
    /// entry is never active after the epoch.
    /// </summary>
    public bool isActive
    {
        get
        {
            DateTime now = DateTime.Now;
            TimeSpan ts = now.ToUniversalTime() - new DateTime(1970, 1, 1);

            return ts.TotalSeconds >= this.time_begin && ts.TotalSeconds <= this.time_end;
        }
    }
}

/// <summary>
/// Holds the announcement list and saved version number, which are shared by the download callback,
/// the cache files and the window chain.
/// </summary>
public class AnnouncementManager : ISingleton<AnnouncementManager>
{
    private string Announcement_Url = GlobalConfig.SERVER_URL + "common/notices";
    private const string SaveFilePath = "Announcement.txt";
    private const string AnnouncementVersionSaveFilePath = "AnnouncementVersion.txt";
    /// <summary>
    /// Set when a request is posted and cleared in the response callback whatever the outcome, so
    /// repeated DownloadNow calls send one request at a time.
    /// </summary>
    private bool isDownloading = false;
    private List<AnnouncementItemDataStruct> data;
    /// <summary>
    /// Version sent to the server as "number". It is read from AnnouncementVersion.txt in Awake and
    /// taken from the downloaded items in HandleData.
    /// </summary>
    private int saved_version_number = 0;

    /// <summary>
    /// Loads the version first and then the cached list, so DownloadNow sends the stored version
    /// and the windows can show cached items before any download finishes.
    /// </summary>
    void Awake()
    {
        this.DeserializeVersion();
        this.Deserialize();
    }

    public void DownloadNow()
    {
        if (isDownloading == false)
        {
            Hashtable param = new Hashtable();
            param.Add("number", saved_version_number);
            param.Add("channel_id", SkyNet.getChannelId());
            param.Add("plat_id", GlobalConfig.PlatformID);
            param.Add("uid", PlayerInfoDataMgr.g_Udid.ToString());
            param.Add("version", GlobalConfig.GetVersion());

            // The reply arrives in DelegateAnnouncementData, which clears isDownloading.
            LoadingNetDataMgr.shareInstance().PostMessage(Announcement_Url, DelegateAnnouncementData, param);
            isDownloading = true;
        }
    }

    /// <summary>
    /// Returns a new list of the non-null entries that have the given type and are active now, so
    /// callers may sort it without touching the stored list. A null or empty store gives an empty
    /// list, never null.
    /// </summary>
    public List<AnnouncementItemDataStruct> getActiveItemsByType(int type)
    {
        if (this.data == null || this.data.Count <= 0)
        {
            return new List<AnnouncementItemDataStruct>();
        }

        List<AnnouncementItemDataStruct> ret = new List<AnnouncementItemDataStruct>();
        foreach (AnnouncementItemDataStruct item in data)
        {
            if (item != null && item.type == type && item.isActive)
            {
                ret.Add(item);
            }
        }

        return ret;
    }

    /// <summary>
    /// Handles the server reply. A non-zero error_code, a missing data entry or an empty parsed
    /// array leaves the current list and version untouched; only a non-empty array reaches
    /// HandleData.
    /// </summary>
    void DelegateAnnouncementData(Hashtable ht)
    {
        if (ht == null)
        {
            Debug.LogError("got not response from server for announcement.");
        }
        else
        {
            if (int.Parse(ht["error_code"].ToString()) == 0)
            {
                JSONReader reader = new JSONReader();
                if (ht["data"] != null)
                {
                    ArrayList tmpArray = (ArrayList)ht["data"];
                    ArrayList dataList = reader.GetArrayFromRawArrayWithType(tmpArray, typeof(AnnouncementItemDataStruct));
                    if (dataList != null && dataList.Count > 0)
                    {
                        HandleData(dataList);
                    }
                }
            }
            else
            {
                Debug.LogError("got response from server for announcement with error_code : " + ht["error_code"].ToString());
            }
        }
        // Cleared on every path, including a null reply, so a later DownloadNow can post again.
        isDownloading = false;
    }

    /// <summary>
    /// Replaces the stored list with the downloaded entries in server order and saves it.
    /// saved_version_number ends as the version of the last entry: versions 3, 5, 4 leave it at 4,
    /// not 5.
    /// </summary>
    void HandleData(ArrayList tmp)
    {
        if (this.data == null)
        {
            this.data = new List<AnnouncementItemDataStruct>();
        }
        else
        {
            this.data.Clear();
        }

        foreach (AnnouncementItemDataStruct item in tmp)
        {
            this.data.Add(item);
            this.saved_version_number = item.version;
        }

        this.Serialize();
    }

    /// <summary>
    /// Returns false without opening anything when neither type 1 nor type 2 entries are active.
    /// Otherwise it marks the announcement as shown. It then opens the text window for type 1
    /// entries, with OnCloseTextWindow as the close callback, or calls that callback directly when
    /// only type 2 entries are active.
    /// </summary>
    public bool showAnnouncementWindow()
    {
        if (this.data == null || (this.getActiveItemsByType(1).Count == 0 && this.getActiveItemsByType(2).Count == 0))
        {
            return false;
        }

        WndCharacterSelectUIMgr.Instance.MarkedAnnouncementAsShowned();
        if (this.getActiveItemsByType(1).Count > 0)
        {
            AnnouncementTextWindow.Instance.Open();
            AnnouncementTextWindow.Instance.mCloseDelegate = OnCloseTextWindow;
        }
        else
        {
            this.OnCloseTextWindow();
        }

        return true;
    }

    /// <summary>
    /// Second step of the chain: hides the text window if it is still up, then opens the image
    /// window when type 2 entries are active, otherwise the sign-in window. Reading
    /// AnnouncementTextWindow.Instance here loads that dialog if it has not been loaded yet.
    /// </summary>
    void OnCloseTextWindow()
    {
        if (AnnouncementTextWindow.Instance.gameObject.activeInHierarchy)
        {
            NGUITools.SetActive(AnnouncementTextWindow.Instance.gameObject, false);
        }

        if (this.getActiveItemsByType(2).Count > 0)
        {
            AnnouncementImageWindow.Instance.Open();
        }
        else
        {
            PELRIMEXSignInMgr.Instance.Open();
        }
    }

    /// <summary>
    /// Overwrites the version file with the number as text on one line; DeserializeVersion parses
    /// it back.
    /// </summary>
    public void SerializeVersion(int version)
    {
        string savePath = GetFullSaveFilePath(AnnouncementVersionSaveFilePath);
        try
        {
            using (StreamWriter writer = File.CreateText(savePath))
            {
                writer.WriteLine(version.ToString());
                writer.Close();
            }
        }
        catch (Exception e)
        {
            Dictionary<string, string> tmp = new Dictionary<string, string>();
            tmp.Add("Exception", e.ToString());
        }

        System.GC.Collect();
    }

    /// <summary>
    /// Writes the list as JSON under the key AnnouncementData, wrapped by SaveLoad.Save, to
    /// Announcement.txt; a null list writes nothing. The version file is written before the list.
    /// If writing the list throws, the version file is reset to 0, so the stored version does not
    /// claim a list that was not written.
    /// </summary>
    public void Serialize()
    {
        Dictionary<string, System.Object> root = new Dictionary<string, System.Object>();

        if (this.data == null)
        {
            return;
        }
        List<object> announcementDatas = new List<object>();
        foreach (AnnouncementItemDataStruct item in data)
        {
            announcementDatas.Add(item.ToDict());
        }

        root.Add("AnnouncementData", announcementDatas);
        Dictionary<string, System.Object> output = SaveLoad.Save(root);

        string json = Json.Serialize(output);
        string savePath = GetFullSaveFilePath();
        SerializeVersion(this.saved_version_number);

        try
        {
            using (StreamWriter writer = File.CreateText(savePath))
            {
                writer.WriteLine(json);
                writer.Close();
            }
        }
        catch (Exception e)
        {
            Dictionary<string, string> tmp = new Dictionary<string, string>();
            tmp.Add("Exception", e.ToString());
            SerializeVersion(0);
        }

        System.GC.Collect();
    }

    /// <summary>
    /// Reads the whole version file and parses it as an int; with no file the version is 0.
    /// </summary>
    public void DeserializeVersion()
    {
        string loadPath = GetFullSaveFilePath(AnnouncementVersionSaveFilePath);
        if (File.Exists(loadPath) == false)
        {
            this.saved_version_number = 0;
            return;
        }

        using (StreamReader r = File.OpenText(loadPath))
        {
            string _info = r.ReadToEnd();
            this.saved_version_number = int.Parse(_info);
        }
    }

    /// <summary>
    /// Rebuilds the list from Announcement.txt, and keeps the current list when the file is missing
    /// or SaveLoad.Load rejects the parsed content. It reads the payload from the data entry and
    /// builds one entry per stored element; an element that is not a dictionary gives an
    /// all-default entry.
    /// </summary>
    public void Deserialize()
    {
        string loadPath = GetFullSaveFilePath();
        if (File.Exists(loadPath) == false)
        {
            return;
        }

        using (StreamReader r = File.OpenText(loadPath))
        {
            string _info = r.ReadToEnd();

            Dictionary<string, System.Object> loadedData = Json.Deserialize(_info) as Dictionary<string, System.Object>;
            if (!SaveLoad.Load(loadedData))
            {
                return;
            }

            Dictionary<string, System.Object> dict = loadedData["data"] as Dictionary<string, System.Object>;
            if (dict.ContainsKey("AnnouncementData"))
            {
                List<System.Object> _data = dict["AnnouncementData"] as List<System.Object>;
                if (_data != null)
                {
                    if (this.data != null)
                    {
                        this.data.Clear();
                    }
                    else
                    {
                        this.data = new List<AnnouncementItemDataStruct>();
                    }
                    foreach (var item in _data)
                    {
                        Dictionary<string, System.Object> tmp = item as Dictionary<string, System.Object>;
                        this.data.Add(new AnnouncementItemDataStruct(tmp));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Joins Application.persistentDataPath and the file name; the default name is
    /// Announcement.txt.
    /// </summary>
    string GetFullSaveFilePath(string strPath = SaveFilePath)
    {
        string path = UnityEngine.Application.persistentDataPath + Path.DirectorySeparatorChar + strPath;
        return path;
    }

    /// <summary>
    /// Empties the list, resets the version to 0 and saves both, so the next DownloadNow reports
    /// version 0 and the cache files hold an empty list.
    /// </summary>
    public void clearData()
    {
        if (this.data != null)
        {
            this.data.Clear();
        }
        else
        {
            this.data = new List<AnnouncementItemDataStruct>();
        }

        this.saved_version_number = 0;
        this.Serialize();
    }
}
