/*
 * Counts presses per DLSatisticsState in a singleton dictionary, saves the counts as JSON to
 * DLStatisticsBtn.txt in the persistent data folder, reloads them from that file, and reports each
 * count to DsTrack. DeserializeDLStatisticsBtnCount or ResetData has to run before counting,
 * because AddDLStatisticsBtnCount only increments keys that already exist. Each counted press
 * rewrites the file at once. In the JSON, the counters sit under the key "DLStatisticsBtn", and
 * each one is keyed by its state's integer written as text.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MiniJSON;

using UnityEngine;

/// <summary>
///  用于统计玩家在日照菜单界面上点击相关功能按钮的比率
/// </summary>
public class DLStatisticsBtn
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static DLStatisticsBtn instance;

    /// <summary>
    /// Its key set decides which states can be counted, saved and reported.
    /// </summary>
    private Dictionary<DLSatisticsState, int> mDicDLStatistics = new Dictionary<DLSatisticsState, int>();

    public static DLStatisticsBtn Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DLStatisticsBtn();
            }
            return instance;
        }
    }

    public void ResetData()
    {
        mDicDLStatistics.Clear();
        // Creates one zero counter for each state id from 0 to 21. AddDLStatisticsBtnCount ignores
        // states without an entry, so pelrimex of 22 and above are never counted.
        int iMaxCount = 22;
        for (int i = 0; i < iMaxCount; ++i)
        {
            mDicDLStatistics.Add((DLSatisticsState)i, 0);
        }
    }

    public void SerializeDLStatisticsBtnCount()
    {
        // An empty dictionary writes nothing, so any existing file is left as it was.
        if (mDicDLStatistics.Count <= 0)
        {
            return;
        }

        //创建字典
        var dict = new Dictionary<string, object>();
        var dlDict = new Dictionary<string, object>();
        // Each key is written as the enum's integer in decimal text, so state 5 becomes "5".
        // Deserialize parses it back with int.Parse.
        foreach (DLSatisticsState key in mDicDLStatistics.Keys)
        {
            //字典添加数据
            dlDict.Add(((int)key).ToString(), mDicDLStatistics[key]);
        }

        dict.Add("DLStatisticsBtn", dlDict);

        Dictionary<string, object> data = SaveLoad.Save(dict);
        // Serializes the wrapper dictionary, giving text such as
        // {"DLStatisticsBtn":{"0":3,"1":0}}.
        string file = Json.Serialize(dict);
        string pathToFile = Application.persistentDataPath + Path.DirectorySeparatorChar + "DLStatisticsBtn.txt";

        try
        {
            // File.CreateText overwrites any existing file, so each save replaces the whole
            // snapshot.
            using (StreamWriter sw = File.CreateText(pathToFile))
            {
                sw.WriteLine(file);
                sw.Close();
            }
        }
        catch (Exception of)
        {
            Dictionary<string, string> dataToServer = new Dictionary<string, string>();
            dataToServer.Add("Exception", of.ToString());
        }

        GC.Collect();
    }

    /// <summary>
    /// With no file, this resets to 22 zeroed counters. An existing file replaces the counters with
    /// exactly the pelrimex it holds.
    /// </summary>
    public void DeserializeDLStatisticsBtnCount()
    {
        string startUpFile = Application.persistentDataPath + Path.DirectorySeparatorChar + "DLStatisticsBtn.txt";
        if (!File.Exists(startUpFile))
        {
            ResetData();
            return;
        }

        mDicDLStatistics.Clear();

        using (var sw = File.OpenText(startUpFile))
        {
            string startupData = sw.ReadToEnd();
            var startup = Json.Deserialize(startupData) as Dictionary<string, object>;
            // Text that does not parse to a JSON object falls back to zeroed counters.
            if (startup == null)
            {
                ResetData();
                return;
            }
            var btndic = startup["DLStatisticsBtn"] as IDictionary<string, object>;
            foreach (var key in btndic.Keys)
            {
                // A key that is not a decimal integer makes int.Parse throw a FormatException.
                int iStateID = int.Parse(JSONTools.ReadString(key));
                mDicDLStatistics.Add((DLSatisticsState)iStateID, JSONTools.ReadInt(btndic[key]));
            }
        }
    }

    /// <summary>
    /// States with no entry are ignored and trigger no save.
    /// </summary>
    public void AddDLStatisticsBtnCount(DLSatisticsState state)
    {
        if (mDicDLStatistics.ContainsKey(state))
        {
            mDicDLStatistics[state]++;
            SerializeDLStatisticsBtnCount();
        }
    }

    //一些动态按钮个数上报:

    public void ReportedData()
    {
        // Sends one tracking event per state, zero counts included, each with method, appkey,
        // BtnState and count.
        foreach (DLSatisticsState btntype in mDicDLStatistics.Keys)
        {
            HashtableHelp ht = new HashtableHelp();
            ht.Add("method", "StatisticsBtn");
            ht.Add("appkey", GameProfile.appkey);
            ht.Add("BtnState", (int)btntype);
            ht.Add("count", mDicDLStatistics[btntype]);

            DsTrack.mutableFlowNew(ht);
        }
    }
}
