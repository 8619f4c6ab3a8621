using UnityEngine;

/// <summary>
/// One row of the endless or drop board (EndlessRankUI): ranks 1 to 3 get a medal sprite instead
/// of the number, the value is the score on the endless board and the drops on the drop board, and
/// the player's own row (the rank of MyRankData / MyDropRankData) gets the highlighted background.
/// </summary>
public class EndlessRankItem : MonoBehaviour, UIUpdateItemUtility.IUtilityItem
{
    public UISprite mBackground;
    public UISprite mRankSprite;
    public UILabel mRankLab;
    public UILabel mNameLab;
    public UILabel mScoreLab;

    #region IUtilityItem implementation

    public void Setup<D>(D data)
    {
        EndlessRankData rankData = data as EndlessRankData;
        EndlessRankNetwork net = ISingleton<EndlessRankNetwork>.Instance;
        bool isDrop = net.dropRankDataList != null && net.dropRankDataList.Contains(rankData);
        EndlessRankData myRank = isDrop ? net.MyDropRankData : net.MyRankData;

        gameObject.SetActive(true);
        if (rankData.rank >= 1 && rankData.rank <= 3)
        {
            mRankSprite.spriteName = "No" + rankData.rank;
            NGUITools.SetActive(mRankSprite.gameObject, true);
            NGUITools.SetActive(mRankLab.gameObject, false);
        }
        else
        {
            mRankLab.text = rankData.rank.ToString();
            NGUITools.SetActive(mRankSprite.gameObject, false);
            NGUITools.SetActive(mRankLab.gameObject, true);
        }
        mNameLab.text = rankData.name;
        mScoreLab.text = (isDrop ? rankData.drops : rankData.score).ToString();
        mBackground.spriteName = (myRank != null && myRank.rank == rankData.rank) ? "ItemBg2" : "ItemBg";
    }

    public void CloseSelf()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
