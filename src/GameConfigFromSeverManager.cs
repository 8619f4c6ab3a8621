/*
 * Fetches game settings from the server and keeps them as a GameConfig with two integer fields,
 * power and power_count. DownLoadFromServer posts the build version, channel and platform. The
 * callback stores the md5 string from the reply and replaces data with the parsed config.
 * Serialize and Deserialize save and restore that config in a JSON file under the
 * gameConfigFormServer key, using the layout that GameConfig.ToDict writes and its dictionary
 * constructor reads.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;
using UnityEngine;

public class GameConfigFromServerManager : ISingleton<GameConfigFromServerManager>
{
    public string gameConfigURL = GlobalConfig.SERVER_URL + "common/getGameConfig";
    private const string SaveFilePath = "GameConfigData.txt";

    /// <summary>
    /// Guards against overlapping requests; cleared in the response callback on every path.
    /// </summary>
    private bool isDownloading = false;
    /// <summary>
    /// Current config; null until a download succeeds or Deserialize finds a saved file.
    /// </summary>
    public GameConfig data;

    /// <summary>
    /// md5 string from the last reply that carried one.
    /// </summary>
    private string currentKey = String.Empty;

    public GameConfigFromServerManager()
    {
    }

    void Awake()
    {
    }

    public void DownLoadFromServer()
    {
        if (isDownloading == false)
        {
            Hashtable param = new Hashtable();
            param.Add("version", GlobalConfig.GetVersion());
            param.Add("channel_id", SkyNet.getChannelId());
            param.Add("plat_id", GlobalConfig.PlatformID);
            LoadingNetDataMgr.shareInstance().PostMessage(gameConfigURL, DelegateGameConfigData, param);
            isDownloading = true;
        }
    }

    /// <summary>
    /// A null reply or a non-zero error_code only logs. With data present, md5 is kept even when
    /// config is missing. data is replaced only when the parsed config is non-null, so a bad reply
    /// leaves the previous config in place.
    /// </summary>
    void DelegateGameConfigData(Hashtable ht)
    {
        if (ht == null)
        {
            Debug.LogError("got not response from gameConfig");
        }
        else
        {
            if (int.Parse(ht["error_code"].ToString()) == 0)
            {
                JSONReader reader = new JSONReader();
                
                if (ht["data"] != null)
                {
                    Hashtable tabel = (Hashtable)ht["data"];
                    if (tabel["md5"] != null)
                    {
                        currentKey = tabel["md5"].ToString();
                    }


                    Hashtable tmpTable = (Hashtable)tabel["config"];
                    if (tmpTable != null)
                    {
                        GameConfig tmp = (GameConfig)reader.GetObjectFromHashtableWithType(tmpTable, typeof(GameConfig));
                        if (tmp == null)
                        {
                            Debug.LogError("error======================tmp=null");
                        }
                        else
                        {
                            this.data = tmp;
                        }
                    }
                }

            }
            else
            {
                Debug.LogError("got response from server forgameConfig with error_code : " + ht["error_code"].ToString());
            }
        }
        isDownloading = false;
    }


    /// <summary>
    /// Does nothing while data is null. Otherwise it writes the config's dictionary under
    /// gameConfigFormServer, wrapped by SaveLoad.Save, to GameConfigData.txt in the persistent data
    /// folder.
    /// </summary>
    public void Serialize()
    {
        if (data == null)
        {
            return;
        }


        Dictionary<string, System.Object> root = new Dictionary<string, System.Object>();
        System.Object data2 = new System.Object();
        data2 = this.data.ToDict();
        
        root.Add("gameConfigFormServer", data2);
        Dictionary<string, System.Object> output = SaveLoad.Save(root);
        
        string json = Json.Serialize(output);
        string savePath = GetFullSaveFilePath();
        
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
        }

        System.GC.Collect();
    }
    
    /// <summary>
    /// Stops if the file is missing or SaveLoad.Load rejects it. Otherwise it reads the payload
    /// from its data entry and rebuilds data when the gameConfigFormServer value is a dictionary,
    /// leaving the current data in place if not.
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
            
            Dictionary<string, System.Object> _data = loadedData["data"] as Dictionary<string, System.Object>;
                        
            if (_data.ContainsKey("gameConfigFormServer"))
            {
                Dictionary<string, System.Object> tmp = _data["gameConfigFormServer"] as Dictionary<string, System.Object>;
                if (tmp != null)
                {
                    this.data = new GameConfig(tmp);
                }
            }
        }
    }

    /// <summary>
    /// Joins Application.persistentDataPath with the file name, GameConfigData.txt by default.
    /// </summary>
    string GetFullSaveFilePath(string strPath = SaveFilePath)
    {
        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + strPath;
        return path;
    }
}

/// <summary>
/// Server-sent game settings; ToDict and the dictionary constructor use the same keys, power and
/// power_count.
/// </summary>
[System.Serializable]
public class GameConfig : IBaseDataObject
{
    public GameConfig()
    {
        Reset();
    }
    
    /// <summary>
    /// Reset runs first, so a null dictionary or a missing key leaves that field at 0.
    /// </summary>
    public GameConfig(Dictionary<string, System.Object> dic)
    {
        Reset();
        
        if (dic == null)
        {
            return;
        }

        if (dic.ContainsKey("power"))
        {
            power = JSONTools.ReadInt(dic["power"]);
        }

        if (dic.ContainsKey("power_count"))
        {
            power_count = JSONTools.ReadInt(dic["power_count"]);
        }
    }

    public int power
    {
        set ;
        get ;
    }

    public int power_count
    {
        set ;
        get ;
    }

    public Dictionary<string, System.Object> ToDict()
    {
        Dictionary<string, System.Object> elem = new Dictionary<string, System.Object>();
        elem.Add("power", power);
        elem.Add("power_count", power_count);


        return elem;
    }
 
    void Reset()
    {
        power = power_count = 0;
    }

}
