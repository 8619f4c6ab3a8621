/*
 * Shows the rank window for either the endless-score or the drop-collection leaderboard.
 * OpenEndlessRankUI records the mode, activates the window and asks EndlessRankNetwork for the
 * matching list, with UpdateEndlessRankUI as the callback. That callback lays the window out for
 * the mode, fills the rows, then shows the player's own rank and score from the network
 * singleton's MyRankData or MyDropRankData.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessRankUI : MonoBehaviour
{

    private const int g_Start_pos= 260;
    public GameObject CloseBtn;
	public GameObject TipsBtn;
	public GameObject CloseTips;
	public DropAwardRoot DrapAwardRoot;
    public Transform root;
    public GameObject SoureceItemRankGo;
	public GameObject StaticTipsLab;  //静态文字
	public GameObject tipPanel;   //规则提示面板
	public UILabel mMyRankLab;       //我的  排名
	public UILabel mMyScoreLab;       //我的  得分or收集数
	public UILabel mScoreStaticLabel;   //静态文字  当前得分 or   当前收集
	public UISprite RSprite;  // 掉落排行反射的钻石
	public UILabel title;
	public UISprite BlackBackgroud; //黑背景
	public UIGrid mGrid;


    List<EndlessRankItem> rankItemLst = new List<EndlessRankItem>();
    private UIScrollView scrollView;

	/// <summary>
	/// //排行显示模式
	/// </summary>
	private RankType rankType;

	// Use this for initialization
    void Start()
    {
        
        UIEventListener.Get(CloseBtn).onClick += new UIEventListener.VoidDelegate(OnClickCloseBtn);
		UIEventListener.Get(TipsBtn).onClick += new UIEventListener.VoidDelegate(OnClickTipsBtn);
		UIEventListener.Get(CloseTips).onClick += new UIEventListener.VoidDelegate(OnClickCloseTipsBtn);
    }

	void AdjustRankUIByType(RankType type)
	{
		title.text = type == RankType.eEndlessRank ? "无尽模式排行榜" : "收集排行";

		switch (type)
		{
		case RankType.eEndlessRank:

			this.transform.localPosition = Vector3.zero;
			BlackBackgroud.height = 830;
			DrapAwardRoot.CloseThisPanel();
			break;
		case RankType.eDropRank:

			this.transform.localPosition = new Vector3(0.0f, 120.0f, 0.0f);
			BlackBackgroud.height = 1100;

			// Without the player's own drop data this default rank is looked up instead.
			// GetCurentRankAward returns null when no range contains the rank, and that null goes
			// to the award panel.
			int nRank = 200000;
			if (ISingleton<EndlessRankNetwork>.Instance.MyDropRankData != null)
			{
				nRank = ISingleton<EndlessRankNetwork>.Instance.MyDropRankData.rank;
			}

			RankRangeAwardData curAwardData = RankRangeAwardMgr.s_Instance.GetCurentRankAward(nRank);
			DrapAwardRoot.OpenDropAwardPanel(curAwardData); 

			break;
		default:
			break;
		}
	}
   
	/// <summary>
	///  //排行显示入口
	/// </summary>
	/// <param name="type"></param>
	public void OpenEndlessRankUI(RankType type)
	{
		// UpdateEndlessRankUI reads rankType again when the reply arrives, so a reply is drawn in
		// the mode of the most recent open.
		rankType = type;
		this.gameObject.SetActive(true);

		if (type == RankType.eDropRank)
		{
            // The award ranges are refreshed only while a drop switch is on; the list request is
            // sent either way.
            if (TrackPiece.ENDLESS_SWITCH || TrackPiece.LEVEL_SWITCH)
            {
                ISingleton<EndlessRankNetwork>.Instance.ReqDropRankAwardConfig();
            }
			ISingleton<EndlessRankNetwork>.Instance.ReqDropRank(UpdateEndlessRankUI);
		}
		else
		ISingleton<EndlessRankNetwork>.Instance.ReqEndlessRank(UpdateEndlessRankUI);
	}

    public void UpdateEndlessRankUI(List<EndlessRankData> rankDataList)
    {
		// Layout runs before the active check, so it is applied even if the window was closed
		// before the reply arrived.
		AdjustRankUIByType(rankType);

        if (!this.gameObject.activeSelf)
            return;

        // A null list, which is what a failed request delivers, or an empty one shows the static
        // hint label.
        if((rankDataList != null && rankDataList.Count == 0) || rankDataList == null)
            StaticTipsLab.SetActive(true);
        else
            StaticTipsLab.SetActive(false);

        UIUpdateItemUtility.UpdateItem(rankDataList, rankItemLst, SoureceItemRankGo, root, mGrid);
        
        if (scrollView == null)
            scrollView = GetComponentInChildren<UIScrollView>();
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }
		updateMyRankInfo (rankType);
    }

	//显示 我的排名 我的得分，我的掉落数
	void updateMyRankInfo(RankType rankType)
	{
		EndlessRankData myRank = rankType == RankType.eEndlessRank ? ISingleton<EndlessRankNetwork>.Instance.MyRankData : ISingleton<EndlessRankNetwork>.Instance.MyDropRankData;
		// The x offset of the score label depends only on the mode: 62 for scores and 120 for
		// collections, both with and without the player's own entry.
		Vector3 scoreLabelPos = mMyScoreLab.transform.localPosition;


		RSprite.gameObject.SetActive (rankType == RankType.eDropRank);
		mMyRankLab.fontSize = 40;

		if (myRank == null) {
			if(rankType == RankType.eEndlessRank)
			{
				mScoreStaticLabel.text = "当前分数";
				scoreLabelPos.x = 62f;
			}
			else
			{
				mScoreStaticLabel.text = "当前收集";
				scoreLabelPos.x = 120f;
			}
			mMyRankLab.text = "未上榜";
			mMyScoreLab.text = "0";
			mMyScoreLab.transform.localPosition = scoreLabelPos;
			return;
		}

		//排名显示
		if (myRank.rank == 0 || myRank.rank > 10000) {
			// A rank of 0 or a rank above 10000 is shown as not ranked.
			mMyRankLab.text = "未上榜";
		} else {
			mMyRankLab.text = myRank.rank + "";
		}

		//分数显示
		if (rankType == RankType.eEndlessRank) {
			scoreLabelPos.x = 62f;
			mScoreStaticLabel.text = "当前分数";
			mMyScoreLab.text = "" + myRank.score;
		} else {
			RankRangeAwardData data = RankRangeAwardMgr.s_Instance.GetLastRankRangeAward ();
			// For the drop board, a rank past the end of the last award range replaces the text
			// with a smaller "not in top N" message. For example, a last range of "51-100" and
			// rank 150 give N = 100. The last range is the final entry in the manager's list, in
			// server order.
			if(data!=null && myRank.rank > data.nEndRank)
			{
				mMyRankLab.fontSize = 25;
				mMyRankLab.text = "未进入前" + data.nEndRank + "名";
			}
			scoreLabelPos.x = 120f;
			mScoreStaticLabel.text = "当前收集";
			mMyScoreLab.text = "" + myRank.drops;
		}
		
		mMyScoreLab.transform.localPosition = scoreLabelPos;
	}

    public void CloseEndlessRankUI()
    {
        this.gameObject.SetActive(false);
    }

    void OnClickCloseBtn(GameObject go)
    {
        CloseEndlessRankUI();
    }

	void OnClickTipsBtn(GameObject go)
    {
		if (tipPanel != null) {
			tipPanel.SetActive (true);
		}
    }

	void OnClickCloseTipsBtn(GameObject go)
	{
		if (tipPanel != null) {
			tipPanel.SetActive (false);
		}
	}
}
