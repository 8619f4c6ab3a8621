/*
 * Sends requests to a server and returns the decoded JSON reply to a callback, as a singleton kept
 * across scenes. PostMessage adds default fields the caller has not set, then starts the Message
 * coroutine. Message stores the table in the inherited m_paramHt, builds the form from it, waits
 * for the request, and either decodes the reply or calls back with null.
 */
using UnityEngine;
using System.Collections;
using System;

//消息解析
public class DatacontrollerMgr : BaseDataController
{
    static private DatacontrollerMgr _Instance;

    [HideInInspector]
    public string netJsonCache = string.Empty;

    //对象实例(单件模式)
    static public DatacontrollerMgr shareInstance()
    {
        // Creates a holder GameObject on first use; AddComponent runs Awake at once, which also
        // assigns _Instance.
        if (_Instance == null)
        {
            GameObject o = new GameObject("DatacontrollerMgr");
            _Instance = o.AddComponent<DatacontrollerMgr>();
        }

        return _Instance;
    }

    void Awake()
    {
        // The last Awake wins: a newer instance replaces the stored one and is also kept across
        // scene loads.
        _Instance = this;

        DontDestroyOnLoad(this);
    }

    void Start()
    {

    }

    /// <summary>
    /// When defaults are added, ht must not be null; keys already present are left as they are, so
    /// callers can override any default.
    /// </summary>
    public void PostMessage(string url, DelegatePesponse reqDelegate, Hashtable ht, bool isAddDefaultParam = true)
    {
        if (isAddDefaultParam)
        {
            if (!ht.Contains("uid"))
                ht.Add("uid", PlayerInfoDataMgr.g_Udid.ToString());
            if(!ht.Contains("channel_id"))
                ht.Add("channel_id", SkyNet.getChannelId());
            if (!ht.Contains("version"))
                ht.Add("version", GlobalConfig.GetVersion());
            if (!ht.Contains("plat_id"))
                ht.Add("plat_id", GlobalConfig.PlatformID.ToString());
            if (!ht.Contains("simType"))
                ht.Add("simType", SkyNet.getSimCardType().ToString());
        }

        StartCoroutine(Message(url, reqDelegate, ht));
    }

    IEnumerator Message(string url, DelegatePesponse reqDelegate, Hashtable ht)
    {
        // getForm builds the form from m_paramHt, so the field must be set before the call.
        m_paramHt = ht;
        WWWForm wwwform = getForm();

        WWW www;
        // With no parameters a plain GET is sent; otherwise the form body is posted with headers
        // from GetHeader.
        if (m_paramHt == null || m_paramHt.Count <= 0)
        {
            www = new WWW(url);
        }
        else
        {
            www = new WWW(url, wwwform.data, GetHeader(wwwform));

        }
        yield return www;

        // The request is normally finished after the yield. Otherwise the loop checks once a
        // second, and after 50 tries it calls back with null and continues to the checks below.
        int tryTime = 0;
        while (!www.isDone)
        {
            yield return new WaitForSeconds(1);
            tryTime++;

            if (tryTime >= 50)
            {
                if (reqDelegate != null)
                    reqDelegate(null);
                break;
            }
        }
        if (www.error == null)
        {
            if (reqDelegate != null)
            {
                string jsons = www.text;
                // The reply text goes through GetJsonFormXXTea before decoding, and that result is
                // kept in netJsonCache.
                jsons = GetJsonFormXXTea(jsons);

                Debug.Log("===========jsons = " + jsons);
                netJsonCache = jsons;
                // The cast expects the top-level JSON value to be an object.
                Hashtable ht1 = (Hashtable)MiniJSON2.jsonDecode(jsons);
                reqDelegate(ht1);

            }
        }
        else
        {
            Debug.Log("www error test: " + www.error);
            if (reqDelegate != null)
                reqDelegate(null);
        }
    }
}
