using UnityEngine;

/// <summary>
/// The prize panel of the drop board (EndlessRankUI): the prize tier of the player's rank, its rank
/// range, the prizes as "name x count" lines and the first prize's picture once downloaded.
/// </summary>
public class DropAwardRoot : MonoBehaviour
{
    public UILabel mRangeLab;
    public UILabel mAwardLab;
    public UITexture mAwardTex;

    /// <summary>
    /// With no tier (the rank wins nothing, or no prizes were sent) the panel shows empty.
    /// </summary>
    public void OpenDropAwardPanel(RankRangeAwardData data)
    {
        NGUITools.SetActive(gameObject, true);
        if (data == null || data.strNames == null)
        {
            mRangeLab.text = string.Empty;
            mAwardLab.text = string.Empty;
            mAwardTex.mainTexture = null;
            return;
        }

        mRangeLab.text = "第" + data.strRange + "名";
        string award = string.Empty;
        for (int i = 0; i < data.strNames.Length; i++)
        {
            award += (i > 0 ? "\n" : string.Empty) + data.strNames[i] + " x" + data.nNumber[i];
        }
        mAwardLab.text = award;
        mAwardTex.mainTexture = data.strImagURLs.Length > 0 ? RankRangeAwardMgr.s_Instance.GetEntityIconByURL(data.strImagURLs[0]) : null;
    }

    public void CloseThisPanel()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
