/*
 * Manages pushed gift offers. DownloadNow posts device, version, key, channel and platform to the
 * server, and the callback stores the push-gift list, writes it to a JSON file under
 * persistentDataPath, and keeps the pay-point rules in memory. Deserialize restores the list, key
 * and per-action date flags from that file, or falls back to a built-in list when no file exists.
 * ExcutePushActionByActionId picks the entry for a trigger action and walks its
 * semicolon-separated gift IDs, using currentChooseAction and currentIndex to resume on repeated
 * calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class PushGiftManager : ISingleton<PushGiftManager>
{
    /// <summary>
    /// File name only; GetFullSaveFilePath joins it to persistentDataPath.
    /// </summary>
    const string SaveFilePath = "PushGiftData.txt";
    string PushGift_Url = GlobalConfig.SERVER_URL + "activity/getPushGifts";

    /// <summary>
    /// Key returned by the server and sent back with the next request; it is also saved and
    /// restored with the gift list.
    /// </summary>
    string currentKey = string.Empty;
    /// <summary>
    /// Set when a request is posted and cleared in the callback, so DownloadNow ignores calls while
    /// a request is pending.
    /// </summary>
    bool isDownloading = false;
    List<PushGiftItem>  datas;
    List<PayPointItem> payPointDatas;
    /// <summary>
    /// Maps an action ID to a date string that shouldShowCurrentAction uses to hold back
    /// date-limited actions.
    /// </summary>
    Dictionary<int, string> PushGiftFlags = new Dictionary<int, string>();

    /// <summary>
    /// Position within the current action's gift list, meaningful only while currentChooseAction
    /// names that action.
    /// </summary>
    int currentIndex = 0;
    /// <summary>
    /// Push_Action_Max means no action is in progress, so the next call for any action starts at
    /// its first gift.
    /// </summary>
    Push_Action currentChooseAction = Push_Action.Push_Action_Max;
    private Action OnCloseAction;

    void Awake()
    {
    }

    /// <summary>
    /// 每个商品的按钮文字表述区分开来
    /// 6001 是免费大礼包
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetBuyButtonTitle(int id)
    {
        // Checked before the build type, so this ID gets the same title on every build.
        if (id == 6001)
        {
            return "立即领取";
        }

        // On MM builds each variant has fixed titles, and PelriMex without an entry fall through to the
        // default title.
        if (GlobalConfig.IsMM)
        {
            //女神版
            if (GlobalConfig.xiaoBaoType == GlobalConfig.XiaoBaoType.nvShenBan)
            {
                if (id == 6002)
                {
                    return "18.00购买";
                }
                if (id == 6003)
                {
                    return "20.00购买";
                }

                if (id == 6004)
                {
                    return "20.00购买";
                }

                if (id == 6005)
                {
                    return "8.00购买";
                }

                if (id == 6006)
                {
                    return "0.10购买";
                }

                if (id == 6007)
                {
                    return "1.00购买";
                }

                if (id == 6008)
                {
                    return "5.00购买";
                }

                if (id == 6009)
                {
                    return "19.00购买";
                }
            }

            //加强版
            if (GlobalConfig.xiaoBaoType == GlobalConfig.XiaoBaoType.jiaQiangBan)
            {
                if (id == 6002)
                {
                    return "18.00购买";
                }

                if (id == 6003)
                {
                    return "10.00购买";
                }

                if (id == 6004)
                {
                    return "20.00购买";
                }

                if (id == 6005)
                {
                    return "8.00购买";
                }

                if (id == 6006)
                {
                    return "0.10购买";
                }

                if (id == 6007)
                {
                    return "2.00购买";
                }

                if (id == 6008)
                {
                    return "6.00购买";
                }

                if (id == 6009)
                {
                    return "10.00购买";
                }
            }
        }
        else
        {
            string title = string.Empty;
            // Outside MM builds the title comes from the first downloaded entry whatever the ID,
            // and is used only when non-empty.
            if (datas != null && datas.Count > 0)
            {
                title = datas[0].button_title;
                if (title.Length > 0)
                {
                    return title;
                }
            }
        }

        // Also reached outside MM builds when no list is loaded or the first entry's title is
        // empty.
        return "立即购买";
    }

    /// <summary>
    /// 下载数据
    /// </summary>
    public void DownloadNow()
    {
        if (!isDownloading)
        {
            Hashtable htPost = new Hashtable();
            htPost.Add("uid", SystemInfo.deviceUniqueIdentifier);
            htPost.Add("version", GlobalConfig.GetVersion());
            htPost.Add("key", currentKey);
            htPost.Add("channel_id", SkyNet.getChannelId());
            htPost.Add("plat_id", GlobalConfig.PlatformID);

            LoadingNetDataMgr.shareInstance().PostMessage(PushGift_Url, DelegatePushGiftData, htPost);
            // Set right after posting so a second call before the callback does not post another
            // request.
            isDownloading = true;
        }
    }


    #region 数据处理
    /// <summary>
    /// 下载网络配置
    /// </summary>
    /// <param name="ht"></param>
    private void DelegatePushGiftData(Hashtable ht)
    {
        // A null table means no response reached this callback; it is only logged.
        if (ht == null) 
        {
            Debug.LogError("got not response from server for push gifts.");
        }
        else if (int.Parse(ht["error_code"].ToString()) == 0)
        {
            JSONReader jr = new JSONReader();
            if (ht["data"] != null)
            {
                Hashtable resultHt = (Hashtable)ht["data"];
                if (resultHt["key"] != null)
                {
                    // The stored key is replaced only when the server sends a new one.
                    currentKey = resultHt["key"].ToString();
                }
                ArrayList arrayList = (ArrayList)resultHt["push_gifts"];
                if (arrayList != null)
                {
                    // Raw entries are converted to PushGiftItem; an empty result leaves the
                    // current list and the file untouched.
                    ArrayList pushGifts = jr.GetArrayFromRawArrayWithType(arrayList, typeof(PushGiftItem));
                    if (pushGifts != null && pushGifts.Count > 0)
                    {
                        HandleData(pushGifts);
                    }
                }

                ArrayList payPointRawList = (ArrayList)resultHt["pay_point"];
                if (payPointRawList != null)
                {
                    ArrayList payPointList = jr.GetArrayFromRawArrayWithType(payPointRawList, typeof(PayPointItem));
                    // Pay-point rules replace the previous ones but are not part of what Serialize
                    // writes.
                    HandlePayPointData(payPointList);
                }
            }
        }
        else
        {
            Debug.LogError("got response from server for push gifts with error_code : " + ht["error_code"].ToString());
        }

        // Cleared on every path, including a null response or an error code, so a later
        // DownloadNow can post again.
        isDownloading = false;
    }

    private void HandleData(ArrayList t)
    {
        if (datas != null)
        {
            // The existing list is cleared and refilled rather than replaced, then written to the
            // file straight away.
            datas.Clear();
        }
        else
        {
            datas = new List<PushGiftItem>();
        }

        foreach (var item in t)
        {
            datas.Add((item as PushGiftItem));
        }

        Serialize();
    }

    private void HandlePayPointData(ArrayList t)
    {
        if (payPointDatas != null)
        {
            payPointDatas.Clear();
        }
        else
        {
            payPointDatas = new List<PayPointItem>();
        }

        foreach (var item in t)
        {
            // The as-cast yields null for an element that is not a PayPointItem, and that null is
            // still added.
            payPointDatas.Add((item as PayPointItem));
        }
    }
    #endregion 数据处理

    #region 数据序列化

    /// <summary>
    /// 获取完整路径文件名
    /// </summary>
    /// <param name="strPath"></param>
    /// <returns></returns>
    private string GetFullSaveFilePath(string strPath = SaveFilePath)
    {
        // The file sits directly in persistentDataPath, joined with the platform's directory
        // separator.
        string fileName = Application.persistentDataPath + Path.DirectorySeparatorChar + strPath;

        return fileName;
    }

    /// <summary>
    /// 序列化
    /// </summary>
    public void Serialize()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Nothing is written until a list exists, so any earlier file is kept as it is.
        if (datas == null)
        {
            return;
        }

        List<object> gifts = new List<object>();
        foreach(var item in datas)
        {
            gifts.Add(item.ToDict());
        }

        data.Add("PushGiftItems", gifts);
        data.Add("PushGiftKey", currentKey);

        // The flags are stored under PushGiftFlags by SerializeUtil, and Deserialize reads that
        // entry back as a string.
        SerializeUtil.SaveDictionaryData(ref data,PushGiftFlags,"PushGiftFlags");

        // SaveLoad.Save wraps the data; Deserialize expects this wrapped form and reads the
        // payload under its data key once SaveLoad.Load accepts it.
        Dictionary<string, object> dicSave = SaveLoad.Save(data);
        string strWrite = MiniJSON.Json.Serialize(dicSave);
        string fileName = GetFullSaveFilePath(SaveFilePath);

        try
        {
            // CreateText replaces any existing file, so each save holds only the current list, key
            // and flags.
            using (StreamWriter sw = File.CreateText(fileName))
            {
                sw.WriteLine(strWrite);
                sw.Close();
            }
        }
        catch (System.Exception ex)
        {
            Dictionary<string, string> data1 = new Dictionary<string, string>();
            data1.Add("Exception", ex.ToString());
        }

        System.GC.Collect();
    }

    //反序列化到数据
    public void Deserialize()
    {
        string fileName = GetFullSaveFilePath(SaveFilePath);
        if (!File.Exists(fileName))
        {
            // Without a file the built-in list is used, and the key and flags keep their current
            // values.
            datas = getDefaultConfig();
            return;
        }

        // Load the file containing the data.
        using (StreamReader sr = File.OpenText(fileName))
        {
            string strTextReading = sr.ReadToEnd();
            Dictionary<string, object> dicWhole = MiniJSON.Json.Deserialize(strTextReading) as Dictionary<string, object>;

            if (!SaveLoad.Load(dicWhole))
            {
                // If SaveLoad.Load rejects the content, all in-memory data is left unchanged.
                return;
            }

            Dictionary<string, object> dic = dicWhole["data"] as Dictionary<string, object>;
            if (dic.ContainsKey("PushGiftItems"))
            {
                List<object> listPushGiftItems = dic["PushGiftItems"] as List<object>;
                if (listPushGiftItems != null)
                {
                    if (datas != null)
                    {
                        datas.Clear();
                    }
                    else
                    {
                        datas = new List<PushGiftItem>();
                    }

                    foreach (object o in listPushGiftItems)
                    {
                        Dictionary<string, object> m = o as Dictionary<string, object>;
                        // Each stored dictionary goes through the PushGiftItem dictionary
                        // constructor, which uses defaults for missing keys.
                        datas.Add(new PushGiftItem(m));
                    }
                }
            }

            if (dic.ContainsKey("PushGiftFlags"))
            {
                PushGiftFlags.Clear();
                // The field is replaced by a newly read dictionary, so the Clear above affects
                // only the old instance.
                PushGiftFlags = SerializeUtil.ReadDictionaryData<int, string>((string)dic["PushGiftFlags"]);
            }

            if (dic.ContainsKey("PushGiftKey"))
            {
                currentKey = dic["PushGiftKey"].ToString();
            }
        }
    }

    /// <summary>
    /// Built-in entries: action ID, push_type 2, and gift PelriMex separated by semicolons.
    /// </summary>
    private List<PushGiftItem> getDefaultConfig()
    {
        List<PushGiftItem> items = new List<PushGiftItem>();
        // Every built-in entry uses push_type 2, so each one is subject to the date flag check.
        items.Add(new PushGiftItem(1, 2, "6001;6005", "立即购买"));
        items.Add(new PushGiftItem(3, 2, "6002", "立即购买"));
        items.Add(new PushGiftItem(4, 2, "6004", "立即购买"));
        items.Add(new PushGiftItem(5, 2, "6003", "立即购买"));
        items.Add(new PushGiftItem(6, 2, "6003;6004", "立即购买"));

        return items;
    }
    #endregion 数据序列化


    #region 页面展示
    /// <summary>
    /// 被调用时决定应该展示哪种类型商品
    /// </summary>
    /// <param name="act"></param>
    /// <param name="onCloseWindow"></param>
    /// <returns></returns>
    public bool ExcutePushActionByActionId(Push_Action act, Action onCloseWindow = null)
    {
        if (datas == null)
        {
            // Before any download or load there is no list, and the close callback is not invoked
            // on this path.
            return false;
        }

        // The callback is replaced on every call and reused by FindGiftToPush and
        // OnCloseCurrentWindow.
        OnCloseAction = onCloseWindow;
        //找到action对应的商店项目
        foreach (PushGiftItem item in datas)
        {
            // Only the first entry with this action is used.
            if (item.action == (int)act)
            {
                //如果没有展示过，则开始
                if (currentChooseAction != act)
                {
                    currentChooseAction = act;
                    currentIndex = 0;
                    // A new action starts at index 0 and must pass the action check.
                    return FindGiftToPush(item, true);
                }
                else
                {//展示下一个
                    ++currentIndex;
                    // Repeating the same action moves past the gift found last time and skips the
                    // action check, which was passed when the action started.
                    return FindGiftToPush(item, false);
                }
            }
        }

        //不存在该商店项目
        if (OnCloseAction != null)
        {
            // With no entry for this action, the caller's close callback still runs so its flow
            // can continue.
            OnCloseAction();
        }

        return false;
    }


    /// <summary>
    /// 寻找下一个合适的商品出来
    /// </summary>
    /// <param name="item"></param>
    /// <param name="shouldCheckAction"></param>
    private bool FindGiftToPush(PushGiftItem item, bool shouldCheckAction = true)
    {
        // The gift string is split on semicolons into IDs, so "6003;6004" gives 6003 then 6004,
        // and the loop resumes at currentIndex.
        int[] gifts = SerializeUtil.GetListBySplit<int>(item.gifts, new char[] { ';' });

        //如果是新的action，则检查action是否满足条件
        if (!shouldCheckAction || shouldShowCurrentAction(item))
        {
            while (currentIndex < gifts.Length)
            {
                if (canShowCurrentGiftId(gifts[currentIndex]))
                {
                    // Returns with currentIndex on the gift that passed, so the next call for the
                    // same action starts after it.
                    return true;
                }
                currentIndex++;
            }
        }

        if (OnCloseAction != null)
        {
            OnCloseAction();
        }

        // Resetting marks the action as finished, so calling it again starts over at the first
        // gift with the action check.
        currentChooseAction = Push_Action.Push_Action_Max;

        return false;
    }

    /// <summary>
    /// 检查Action是否满足条件
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private bool shouldShowCurrentAction(PushGiftItem item)
    {
        if (item.push_type == 1)
        {
            return true;
        }

        if (PushGiftFlags.ContainsKey(item.action))
        {
            string day = PushGiftFlags[item.action];
            DateTime time = DateTime.Parse(day);
            // Today's date is parsed from its short date string to drop the time; the action shows
            // only when the stored date is strictly earlier, so a flag dated today blocks it and
            // one dated yesterday allows it.
            DateTime now = DateTime.Parse(DateTime.Now.ToShortDateString());

            if (DateTime.Compare(time, now) < 0) 
            {
                return true;
            }

            return false;
        }

        // An action with no flag is always allowed.
        return true;
    }

    /// <summary>
    /// 检查给出的ID是否能够显示
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool canShowCurrentGiftId(int id, bool bJudgeBoughtTimeOverZero = true)
    {
        return false;
    }

    private void OnCloseCurrentWindow()
    {
        // Runs the current action again with the same callback, which advances to the next gift in
        // its list.
        ExcutePushActionByActionId(this.currentChooseAction, this.OnCloseAction);
    }

    #endregion 页面展示

    //清除所有动态数据
    public void clearData()
    {
        if (datas != null)
        {
            datas.Clear();
        }
        else
        {
            datas = new List<PushGiftItem>();
        }

        if (PushGiftFlags != null)
        {
            PushGiftFlags.Clear();
        }

        currentKey = string.Empty;

        // Writes the emptied state; since a file then exists, a later Deserialize loads an empty
        // list instead of the built-in defaults.
        Serialize();
    }

    public bool showMaxAccountingByAction(Accounting_Prop_Action act,Accounting_Prop_Type type)
    {
        if (payPointDatas == null || payPointDatas.Count <= 0)
        {
            // With no rules loaded, the answer is the global default setting.
            return GlobalConfig.IsDefaultSecondConfirmBox;
        }

        foreach (var config in payPointDatas)
        {
            // For these four actions, a rule naming the action or a rule for all actions
            // (prop_action 0) answers true whatever its prop_type.
            if (act == Accounting_Prop_Action.Shop ||
                act == Accounting_Prop_Action.Package ||
                act == Accounting_Prop_Action.OneKeyMaxLevel ||
                act == Accounting_Prop_Action.Revive)
            {
                if (config.prop_action == 0 ||
                    config.prop_action == (int)act)
                {
                    return true;
                }
            }

            // Otherwise a rule for all actions matches when its prop_type is 0 or equals the given
            // type.
            if (config.prop_action == 0)
            {
                if (config.prop_type == 0 ||
                    config.prop_type == (int)type)
                {
                    return true;
                }
            }

            // A rule for this exact action matches under the same prop_type test, so prop_action
            // equal to act with prop_type 0 returns true for any type.
            if (config.prop_action == (int)act)
            {
                if (config.prop_type == 0 ||
                    config.prop_type == (int)type)
                {
                    return true;
                }
            }
        }
            
        // Reached only when no rule passed any of the three tests.
        return false;
    }
}

/// <summary>
/// Pay-point rule filled from server JSON; a value of 0 in either field matches any action or any
/// type in showMaxAccountingByAction.
/// </summary>
public class PayPointItem : IBaseDataObject
{
    public int prop_action { get; set; }
    public int prop_type { get; set; }
}

/// <summary>
/// Gift push entry: action ID, gift PelriMex separated by semicolons, and push_type, where 1 skips the
/// date rule.
/// </summary>
public class PushGiftItem : IBaseDataObject
{
    public int action {get;set;}
    public string gifts {get;set;}
    public int push_type {get;set;}
    public string button_title { get; set; }

    public PushGiftItem()
    {
        Reset();
    }

    /// <summary>
    /// Starts from the Reset defaults and overwrites only the keys present, so a null or partial
    /// dictionary still gives a usable entry.
    /// </summary>
    public PushGiftItem(Dictionary<string, object> m)
    {
        Reset();
        if (m == null)
        {
            return;
        }

        if (m.ContainsKey("action"))
        {
            action = JSONTools.ReadInt(m["action"]);
        }

        if (m.ContainsKey("push_type"))
        {
            push_type = JSONTools.ReadInt(m["push_type"]);
        }

        if (m.ContainsKey("gifts"))
        {
            gifts = JSONTools.ReadString(m["gifts"]);
        }

        if (m.ContainsKey("button_title"))
        {
            button_title = JSONTools.ReadString(m["button_title"]);
        }
    }

    /// <summary>
    /// Sets all four fields directly without calling Reset.
    /// </summary>
    public PushGiftItem(int act, int type, string g, string bt = "立即购买")
    {
        this.action = act;
        this.push_type = type;
        this.gifts = g;
        this.button_title = bt;
    }


    /// <summary>
    /// 转换为字典
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, object> ToDict()
    {
        // The keys match those read by the dictionary constructor, so an entry written here loads
        // back with the same values.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("action", this.action);
        data.Add("gifts", this.gifts);
        data.Add("push_type", this.push_type);
        data.Add("button_title", this.button_title);
        return data;
    }

    private void Reset()
    {
        // Zero and empty strings are the values for fields absent from saved or downloaded data.
        action = push_type = 0;
        gifts = string.Empty;
        button_title = string.Empty;
    }
}
