using UnityEngine;

/// <summary>
/// Loads the endless / drop board window (UI/EndLessRank) on first use and opens it; also fetches
/// the drop prizes' pictures for RankRangeAwardMgr, which is no MonoBehaviour.
/// </summary>
public class EndlessRankMgr : MonoBehaviour
{
    static EndlessRankMgr instance;

    public static EndlessRankMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_EndlessRank);
                instance = obj.GetComponent<EndlessRankMgr>();
            }
            return instance;
        }
    }

    public EndlessRankUI mEndlessRankUI;

    // Loaded hidden: the drop prizes' pictures can load this before the board is opened.
    private void Awake()
    {
        NGUITools.SetActive(mEndlessRankUI.gameObject, false);
    }

    public void OpenEndlessRankUI(RankType type)
    {
        if (mEndlessRankUI != null)
        {
            mEndlessRankUI.OpenEndlessRankUI(type);
        }
    }

    /// <summary>
    /// Downloads the picture at url into RankRangeAwardMgr's cache.
    /// </summary>
    public void DownLoadPic(string url)
    {
        StartCoroutine(RankRangeAwardMgr.s_Instance.downLoadImage(url));
    }
}
