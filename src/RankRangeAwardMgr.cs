/*
 * Keeps the drop event's rank-range prize list and the prize images it needs. EndlessRankNetwork
 * clears and refills the list, sets timeStamp and calls Warmup. Warmup loads each distinct image
 * URL from the on-disk cache or asks EndlessRankMgr to download it. Downloads return through
 * downLoadImage and onLoadComplete, which save the file and add the texture to an in-memory URL
 * map; the rank UI finds the range for a rank with GetCurentRankAward.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Collections;

public class RankRangeAwardMgr
{
    public List<RankRangeAwardData> mRangeAwardDataList = new List<RankRangeAwardData>();

    private static string ImageCacheDirector = Application.persistentDataPath + "/DropRankAwardImage";
    private Dictionary<string, Texture2D> mDicRealEntityIcon = new Dictionary<string, Texture2D>();

    private List<string> mURLs = new List<string>();

    private static RankRangeAwardMgr _Inst = null;

    private string mEndData = string.Empty;

	public string timeStamp = string.Empty;

    // The drop config's golden_num_switch (1 = on).
    public int isOpenDouble;

    public static RankRangeAwardMgr s_Instance
    {
        get
        {
            if (_Inst == null)
            {
                _Inst = new RankRangeAwardMgr();
            }
            return _Inst;
        }
    }


    /// <summary>
    /// Rebuilds the shared mURLs list on every access, keeping each URL once in first-seen order.
    /// Callers get the same list object, which changes on the next access.
    /// </summary>
    public List<string> ImageURLs
    {
        get 
        {
            mURLs.Clear();

            for (int i = 0; i < mRangeAwardDataList.Count; i++)
            {
                string[] curURLs = mRangeAwardDataList[i].strImagURLs;

                if (curURLs != null)
                {
                    for (int j = 0; j < curURLs.Length; j++)
                { 
                    if (!mURLs.Contains(curURLs[j]))
                    {
                        mURLs.Add(curURLs[j]);
                    }
                }
            }
            }

            return mURLs;
        }
    }

    /// <summary>
    /// 返回本地时间
    /// </summary>
    /// <returns></returns>
    public DateTime GetTime()
    {
        // timeStamp holds seconds since 1970. Appending seven zeros multiplies by 10,000,000,
        // turning seconds into 100-nanosecond ticks, so "60" gives one minute after the local-time
        // epoch.
        DateTime time1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return time1970.Add(toNow);
    }

    public void Warmup()
    {
        // ImageURLs is rebuilt on each access in this loop. A texture found on disk is also put in
        // the URL map by GetEntityImageFromLocal.
        for (int i = 0; i < ImageURLs.Count; i++)
        {
            Texture2D tex = GetEntityImageFromLocal(ImageURLs[i], 100, 100);

            if (tex == null)
            {
                EndlessRankMgr.Instance.DownLoadPic(ImageURLs[i]);
            }
        }
    }

    public bool IsPicNeedDownLoad(string url)
    {
        Texture2D tex = null;
        mDicRealEntityIcon.TryGetValue(url, out tex);

        return tex == null;
    }

    /// <summary>
    /// Contains compares references, so the same object is not added twice, but separate objects
    /// with equal ranges are.
    /// </summary>
    public void AddRangeAwardData(RankRangeAwardData data)
    {
        if (!mRangeAwardDataList.Contains(data))
        {
            mRangeAwardDataList.Add(data);
        }
    }

    public void ClearRangeAwardData()
    {
        mRangeAwardDataList.Clear();
    }

    public void deleteLoaclImageCache()
    {
        if (Directory.Exists(ImageCacheDirector))
        {
            string[] files = Directory.GetFiles(ImageCacheDirector);

            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
            Directory.Delete(ImageCacheDirector);
        }
    }

    public void SaveEntityImageToLocal(Texture2D tex, string url)
    {
        string FilePath = GetFullSaveFilePath(url);
        AddEntityImageToDict(url, tex);
        ImageCacheMgr.saveImageToLocal(tex, FilePath, ImageCacheDirector);
    }
    public Texture2D GetEntityImageFromLocal(string url, int with, int height)
    {
        string FilePath = GetFullSaveFilePath(url);
        Texture2D tex = ImageCacheMgr.getImageFromLocal(FilePath, with, height);

        if (tex != null)
        {
            AddEntityImageToDict(url, tex);
        }

        return tex;
    }

    /// <summary>
    /// The first texture stored for a URL is kept; later ones are ignored.
    /// </summary>
    public void AddEntityImageToDict(string url, Texture2D tex)
    {
        if (!mDicRealEntityIcon.ContainsKey(url))
        {
            mDicRealEntityIcon.Add(url, tex);
        }
    }

    public Texture2D GetEntityIconByURL(string url)
    {
        Texture2D tex = null;
        mDicRealEntityIcon.TryGetValue(url, out tex);

        return tex;
    }

    /// <summary>
    /// Returns the first range whose bounds include nRank, with both ends inclusive, or null when
    /// none does. With ranges "1-10" and "11-50", rank 10 gives the first and rank 11 the second.
    /// </summary>
    public RankRangeAwardData GetCurentRankAward(int nRank)
    {
        for (int i = 0; i < mRangeAwardDataList.Count; i++)
        {
            if (nRank >= mRangeAwardDataList[i].nStartRank && nRank <= mRangeAwardDataList[i].nEndRank)
            {
                return mRangeAwardDataList[i];
            }
        }
        return null;
    }

	public RankRangeAwardData GetLastRankRangeAward()
	{
		if (mRangeAwardDataList != null && mRangeAwardDataList.Count > 0) {
			return mRangeAwardDataList[mRangeAwardDataList.Count - 1];
		}
		return null;
	}

    /// <summary>
    /// Unity coroutine: it waits for the download and saves the texture only when there was no
    /// error; nothing happens on failure.
    /// </summary>
    public IEnumerator downLoadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            onLoadComplete(www.texture, url);
        }
    }

    public void onLoadComplete(Texture2D tex, string identify)
    {
        SaveEntityImageToLocal(tex, identify);
    }

    /// <summary>
    /// Only the part after the last '/' names the cache file, so "img/prize.png" becomes
    /// DropRankAwardImage/prize.png, and URLs ending in the same file name share one file.
    /// </summary>
    private string GetFullSaveFilePath(string url)
    {
        url = url.Substring(url.LastIndexOf("/") + 1);
        return ImageCacheDirector + Path.DirectorySeparatorChar + url;
    }


}
