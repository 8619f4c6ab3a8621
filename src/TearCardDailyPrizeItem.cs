/*
 * Displays one daily reward slot: a reward icon and count, plus either a question mark or the
 * collected character's head, and a collected mark.
 */
using UnityEngine;

public class TearCardDailyPrizeItem : MonoBehaviour
{
    
    [SerializeField]
    UISprite mPrizeIcon;
    [SerializeField]
    UILabel mPrizeNum;
    [SerializeField]
    GameObject mQuestionMark;
    [SerializeField]
    UISprite shotHead;
    [SerializeField]
    UISprite mCollectedMark;
    int index;

    public UISprite GetPrizeSprite()
    {
        return mPrizeIcon;
    }

    public void markAsGotted()
    {
        NGUITools.SetActive(mCollectedMark.gameObject, true);
    }

    /// <summary>
    /// Shows the mark at double size and eases it to normal scale over 3 seconds.
    /// </summary>
    public void PlayGottedEffect()
    {
        NGUITools.SetActive(mCollectedMark.gameObject, true);
        mCollectedMark.transform.localScale = Vector3.one * 2;

        iTween.ScaleTo(mCollectedMark.gameObject, iTween.Hash("scale", Vector3.one,"time",3f,"easetype",iTween.EaseType.easeInBack));


    }

    /// <summary>
    /// Stores the 1-based slot number and sets the reward icon and the "x" count text.
    /// </summary>
    public void initIndex(int id, int prizeId, int prizeType, int prizeNum)
    {
        index = id;
        PrizeGoodsType goodType = (PrizeGoodsType)prizeType;
        UIDialogMgr.Instance.SetGoodsItemSprite(goodType, mPrizeIcon, prizeId, false);
        mPrizeNum.text = "x" + prizeNum;
    }

    /// <summary>
    /// An id of 0 shows the question mark. The collected mark is always cleared, so markAsGotted
    /// must be called after this.
    /// </summary>
    public void setData(uint charId)
    {
        NGUITools.SetActive(mQuestionMark.gameObject, charId == 0);
        NGUITools.SetActive(shotHead.gameObject,charId!=0);
        NGUITools.SetActive(mCollectedMark.gameObject, false);
        if (charId != 0)
        {
            CharacterInitData cdata = null;
            LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue((int)charId, out cdata);
            if (cdata != null)
            {
                shotHead.spriteName = "Face" + cdata.nRankingHeadID;
            }
        }
    }

}
