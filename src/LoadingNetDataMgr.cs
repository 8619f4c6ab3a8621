/*
 * Persistent network helper that starts startup downloads and posts requests whose decoded JSON
 * reply goes to a callback. Its Awake registers the instance, which shareInstance then returns.
 * PostMessage always adds the default fields and starts Message, which builds the form from the
 * inherited m_paramHt, waits for the reply, and hands the decoded table or null to the callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadingNetDataMgr : BaseDataController
{
    static LoadingNetDataMgr _Instance;

	/// <summary>
	/// Never creates an instance: returns null until some component's Awake has run.
	/// </summary>
	public static LoadingNetDataMgr shareInstance()
	{

        return _Instance;
	}

	void Awake()
	{
        _Instance = this;

        DontDestroyOnLoad(gameObject);
	}
    void Start()
    {

    }

    //启动时下载一些数据
    public void DownloadNowData()
    {

        ISingleton<PushGiftManager>.Instance.DownloadNow();

        ISingleton<AnnouncementManager>.Instance.DownloadNow();

        ISingleton<GameConfigFromServerManager>.Instance.DownLoadFromServer();

        ISingleton<CharacterListNetWork>.Instance.DownloadNow();
    }


    /// <summary>
    /// ht must not be null; the defaults are added for each missing key, with no way to skip them.
    /// </summary>
    public void PostMessage(string url, DelegatePesponse reqDelegate, Hashtable ht)
	{
        if (!ht.Contains("uid"))
            ht.Add("uid", PlayerInfoDataMgr.g_Udid.ToString());
        if (!ht.Contains("channel_id"))
            ht.Add("channel_id", SkyNet.getChannelId());
        if (!ht.Contains("version"))
            ht.Add("version", GlobalConfig.GetVersion());
        if (!ht.Contains("plat_id"))
            ht.Add("plat_id", GlobalConfig.PlatformID.ToString());
        if (!ht.Contains("simType"))
            ht.Add("simType", SkyNet.getSimCardType().ToString());


        StartCoroutine(Message(url, reqDelegate, ht));
	}

    IEnumerator Message(string url, DelegatePesponse reqDelegate, Hashtable ht)
    {
        m_paramHt = ht;
        WWWForm wwwform = getForm();

        WWW www;
        if (m_paramHt == null || m_paramHt.Count <= 0)
        {
            www = new WWW(url);
        }
        else
        {
            www = new WWW(url, wwwform.data, GetHeader(wwwform));

        }
        yield return www;


        // Checks once a second for up to 50 tries and calls back with null on timeout, then
        // continues to the checks below.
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
            // The reply is decrypted and logged even when there is no callback; only the JSON
            // decoding is skipped then.
            string jsons = www.text;
            jsons = GetJsonFormXXTea(jsons);

            Debug.Log("===========jsons = " + jsons);
            if (reqDelegate != null)
            {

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
