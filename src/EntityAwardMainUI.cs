/*
 * Drives the entity-award lottery screen. Opening it refreshes the award count and the two draw
 * buttons, asks LotteryNet for marquee entries and the background image, and may show a tutorial
 * hand on the single-draw button. A draw click checks the player's award count against the clicked
 * button's cost and sends the unlocked or limited character IDs with the request. On the reply it
 * deducts the cost, hands the results to LotteryMgr, and refreshes the label and guide circles.
 * Marquee entries cycle through random caption templates in a coroutine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Text;

public class EntityAwardMainUI : MonoBehaviour 
{
    public GameObject mRuleBtn;
    public GameObject mAwardCheckBtn;
    public LotteryBtn mOneLotteryBtn;
    public LotteryBtn mMoreLotteryBtn;
    public GameObject mCloseBtn;
    public EntityAwardCheckPanel mEntityAwardCheckPanel;
    public UITexture mBgTexture;
    public UILabel mAwardLabel;
    public NewMarqueeUI mNewMarqueeUI;
    /// <summary>
    /// Set after each draw request is sent. OnLotteryCallback reads its cost when the reply comes
    /// back.
    /// </summary>
    public LotteryBtn mCurrentLotteryBtn;
    public EntityAwardExplainUI mEntityAwardExplainUI;
    public GameObject mLoadObj;
    public GameObject mShiningObj;
    public EntityTipNotEnoughUI mEntityTipNotEnoughUI;
    public List<GameObject> mCircles;

    void Start() 
    {
        // Both draw buttons share OnLotteryBtn. Which draw runs is read from the clicked object's
        // LotteryBtn component.
        UIEventListener.Get(mRuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(mAwardCheckBtn).onClick += OnAwardCheckBtn;
        UIEventListener.Get(mOneLotteryBtn.gameObject).onClick += OnLotteryBtn;
        UIEventListener.Get(mMoreLotteryBtn.gameObject).onClick += OnLotteryBtn;
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
    }

    #region OnClick
    void OnRuleBtn(GameObject go)
    {
        mEntityAwardExplainUI.Open();
    }

    void OnAwardCheckBtn(GameObject go)
    {
        // The player's award list arrives through the callback, which then opens the check panel
        // with it.
        LotteryNet.Instance.GetEntityAwardByPlayerID(OnCheckHaveEntityAward);
    }

    void OnCheckHaveEntityAward(ArrayList list)
    {
        mEntityAwardCheckPanel.OpenEntityAwardCheckPanel(list);
    }

    void OnLotteryBtn(GameObject go)
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player == null)
        {
            return;
        }
        // The first draw click after the tutorial hand dismisses it, even if the draw then turns
        // out to be unaffordable.
        if (mIsTip)
        {
            mIsTip = false;
            PELRIMEXTutorialHandClick.Instance.Close();
        }

        LotteryBtn lotteryBtn = go.GetComponent<LotteryBtn>();

        // An award count equal to cost_count is enough to draw.
        if (lotteryBtn.info.cost_count > player.awardCount)
        {
            mEntityTipNotEnoughUI.OpenNotEnoughUI();
            return;
        }

        // Builds a comma list of unlocked or limited character pelrimex, e.g. 3 and 7 give "3,7"; the
        // trailing comma is trimmed below, and none gives an empty string.
        StringBuilder characterPelrimex = new StringBuilder();
        foreach (CharacterStats character in GameProfile.SharedInstance.Characters)
        {
            if (character.unlocked || character.limited)
            {
                int id = character.characterId;
                characterPelrimex.Append(id).Append(",");
            }
        }
        if (characterPelrimex.Length > 0)
        {
            characterPelrimex.Length = characterPelrimex.Length - 1;
        }
        // The cost is not deducted here. It is deducted only in OnLotteryCallback, after the reply
        // arrives.
        LotteryNet.Instance.Lottery(characterPelrimex.ToString(),
                                    lotteryBtn.info.times, //抽奖次数
                                    lotteryBtn.info.cost_by,
                                    OnLotteryCallback);
        mCurrentLotteryBtn = lotteryBtn;
    }

    void OnLotteryCallback(List<int> infos)
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        // Deducts the cost by adding a negative amount of the award item type, then passes the
        // results to LotteryMgr before refreshing the count label and circles.
        player.AddGameMoney(eItemType.ItemType_Award, -mCurrentLotteryBtn.info.cost_count, string.Empty, string.Empty);
        LotteryMgr.Instance.OnLotteryCallback(infos);
        UpdateAwardLabel();
        UpdateCircle();
    }

    void OnCloseBtn(GameObject go)
    {
        // Hides this screen and returns to character select.
        CloseEntityLotteryUI();
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
    }

    void OnAcceptAwardBtn(GameObject go)
    {
        SkyNet.CallPhoneNum("4000000000");
    }
    #endregion

    void UpdateAwardLabel()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            // Concatenating with string.Empty turns the int count into label text.
            mAwardLabel.text = string.Empty + player.awardCount;
        }
    }

    void UpdateButton()
    {
        LotteryVo lotteryInfo = LotteryMgr.Instance.lotteryVo;
        if (lotteryInfo != null)
        {
            // Only a two-entry button4 array updates the buttons. A null array or any other count
            // leaves them as they were.
            LotteryButton[] btns = lotteryInfo.button4;
            if (btns != null && btns.Length == 2)
            {
                // The entry with times 1 goes to the single-draw button, the other to the
                // multi-draw button.
                if (btns[0].times == 1)
                {
                    mOneLotteryBtn.SetValue(btns[0], false);
                    mMoreLotteryBtn.SetValue(btns[1], false);
                }
                else
                {
                    mMoreLotteryBtn.SetValue(btns[0], false);
                    mOneLotteryBtn.SetValue(btns[1], false);
                }
            }
        }
    }

    void OnMarqueeCallback(List<Marquee> infos)
    {
        // A null or empty list starts no coroutine, so nextCaption never indexes an empty list.
        if (infos == null || infos.Count == 0)
        {
            return;
        }
        StartCoroutine(nextCaption(0, infos));
    }

    /// <summary>
    /// Five caption templates with NGUI color tags. nextCaption fills {0} with the winner's
    /// nickname and {1} with the prize name.
    /// </summary>
    static string[] captionTips = { "恭喜[ffff00]{0}[-]刚刚获得了[ffff00]{1}[-]，你也来露一手吧！      ",
                                      "天哪！[ffff00]{0}[-]真是人品大爆发，居然拿到[ffff00]{1}[-]！      ",
                                      "[ffff00]{1}[-]居然让[ffff00]{0}[-]给拿到了，你也快来试试！      ",
                                      "[ffff00]{0}[-]寻宝寻得[ffff00]{1}[-]，太不可思议了！      ",
                                      "这绝对是逆袭！[ffff00]{0}[-]拿到了[ffff00]{1}[-]！      "};

    /// <summary>
    /// Loops forever, one caption every 4.5 seconds, wrapping to the first entry (the callback
    /// starts it only for a list with entries); an award_id missing from lotteryMap throws on the
    /// first pass.
    /// </summary>
    IEnumerator nextCaption(int cIndex, List<Marquee> infos)
    {
        while (true)
        {
            Marquee m = infos[cIndex];
            LotteryItem item = LotteryMgr.Instance.lotteryMap[m.award_id];
            int index = UnityEngine.Random.Range(0, captionTips.Length);
            string text = string.Format(captionTips[index], m.nickname, item.lotter_name);
            mNewMarqueeUI.FillTextData(text);
            yield return new WaitForSeconds(4.5f);
            cIndex++;
            cIndex %= infos.Count;
        }
    }

    IEnumerator downLoadPicture(string img, string md5)
    {
        // On success the texture goes to the manager and is written to disk under the fixed
        // background name. The md5 is then saved through SerializeCommonEntityAward along with the
        // award list, and the loading object gives way to the shine. On an error nothing changes
        // and the loading object stays shown.
        WWW www = new WWW(img);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            PlayerStats player = GameProfile.SharedInstance.Player;
            player.mEntityAwardMgr.mLottertyBg = www.texture;
            player.mEntityAwardMgr.LoadBgmd5 = md5;
            EntityAwardCache.SaveLotteryBg(player.mEntityAwardMgr.mLottertyBg);
            player.mEntityAwardMgr.SerializeCommonEntityAward();
            mBgTexture.mainTexture = www.texture;
            mLoadObj.SetActive(false);
            mShiningObj.SetActive(true);
        }
    }

    /// <summary>
    /// The LotteryEntityBg callback decides the mode. isLoad true downloads img, while false shows
    /// the texture already held in mLottertyBg.
    /// </summary>
    private void LoadLotteryBg(bool isLoad, string img,string md5)
    {
        if (isLoad)
        {
            StartCoroutine(downLoadPicture(img, md5));
        }
        else
        {
            PlayerStats player = GameProfile.SharedInstance.Player;
            mBgTexture.mainTexture = player.mEntityAwardMgr.mLottertyBg;
            mLoadObj.SetActive(false);
            mShiningObj.SetActive(true);
        }

    }

    /// <summary>
    /// 在引导状态下设置小圆圈可见
    /// </summary>
    void UpdateCircle()
    {
        // mCircles needs at least two entries: index 0 is the single-draw circle and index 1 the
        // multi-draw circle.
        bool isMeetTipEnity = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_OneEnitiyLottery);
        mCircles[0].SetActive(isMeetTipEnity);

        isMeetTipEnity = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_MoreEnitiyLottery);
        mCircles[1].SetActive(isMeetTipEnity);
    }

    #region UI Control
    /// <summary>
    /// Taken from the first-open flag each time the screen opens, and cleared by the next draw
    /// click.
    /// </summary>
    bool mIsTip = false;
    public void OpenEntityLotteryUI()
    {
        gameObject.SetActive(true);
        UpdateAwardLabel();
        UpdateButton();
        mEntityAwardExplainUI.Close();
        LotteryNet.Instance.Marquee(OnMarqueeCallback);
        LotteryNet.Instance.LotteryEntityBg(LoadLotteryBg);
        // Shows the loading object and hides the shine until LoadLotteryBg or the download swaps
        // them.
        mLoadObj.SetActive(true);
        mShiningObj.SetActive(false);
        mEntityTipNotEnoughUI.CloseNotEnoughUI();
        UpdateCircle();
        bool isMeetTip = PELRIMEXLevelOpenActionDataMgr.Instance.IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneEnitiyLottery);
        LevelOpenActionData value = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_EntityLottery);
        mIsTip = value.isFristOpen;
        // The hand appears only when both the first-open flag and the guide condition hold. The
        // first-open flag is then cleared so later openings skip the hand.
        if (mIsTip && isMeetTip)
        {
            PELRIMEXTutorialHandClick.Instance.Open(mOneLotteryBtn.gameObject, true, eFingerDirection.eFingerDirection_Up);
            PELRIMEXLevelOpenActionDataMgr.Instance.ChangeFristOpen(eFuctionAction.eFuctionAction_EntityLottery, false);
        }

    }

    public void CloseEntityLotteryUI()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
