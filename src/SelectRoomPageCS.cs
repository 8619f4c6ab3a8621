/*
 * The PK room selection page. Show fills each Room from the PVP scene config and requests the room
 * list. The response is stored, and Update then takes one stored result per frame while the search
 * page is hidden or absent, opening the search page as a success or failure. The page also drives
 * the daily integral claim button through three states, a dot that marks unseen results, and a
 * tutorial finger on the lottery button.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectRoomPageCS : MonoBehaviour {

    /// <summary>
    /// The dot is shown whenever any stored result is still unseen (bShowed false).
    /// </summary>
    [SerializeField]
    private UISprite dot;
    public Room[] romms;
    public PkList pkList;
    /// <summary>
    /// Static, so all instances share it. It is set before a claim request, and clicks that arrive
    /// while it is true are ignored.
    /// </summary>
    public static bool bIsGetting = false;
    void Start()
    {
        // The result list starts hidden and is opened by OpenList.
        NGUITools.SetActive(pkList.gameObject, false);
    }

    /// <summary>
    /// Results from the room-list response. On_ResultReturn consumes them in order, using index as
    /// the cursor.
    /// </summary>
    List<PvpResultData> _info;
    int index;


    #region 领取积分

    public UIButton getIntegralBtn;
    public UILabel curCompleteLab;
    public UILabel mIntergralLabel;

    public Transform myIntergralRoot;
    public Transform pkTimesRoot;

    /// <summary>
    /// true shows the PK-times row at -277 below the integral root. false hides that row and raises
    /// the integral root to y = 60.
    /// </summary>
    private void AdjustBottomUI(bool bShow)
    {
        if (bShow)
        {
            pkTimesRoot.gameObject.SetActive(true);
            myIntergralRoot.localPosition = Vector3.zero;
            pkTimesRoot.localPosition = new Vector3(0, -277, 0);
        }
        else
        {
            pkTimesRoot.gameObject.SetActive(false);
            myIntergralRoot.localPosition = new Vector3(0, 60, 0);
        }
    }

    /// <summary>
    /// Number of matches required, shown in the claim hint. It falls back to 10 when there is no
    /// usable data.
    /// </summary>
    private int mMaxTime;
    /// <summary>
    /// 更新积分界面
    /// </summary>
    /// <param name="data"></param>
    /// <param name="hasNet"></param>
    public void UpdateIntegralUI(PKGainIntegralData data, bool hasNet)
    {
        // No network, an inactive page, missing data or a total of zero all reset the display to
        // 0/10 with a gray button.
        if ((hasNet == false || this.gameObject.activeSelf == false) || (data == null || (data != null && data.total_count == 0)))
        {            
            AdjustBottomUI(false);
            setBtnState(STATE_None);

            curGainIntegral = 0;
            mMaxTime = 10;
            curCompleteLab.text = "今日完成场次 [FEEF00]0/10[-]";
            return;
        }

        AdjustBottomUI(true);

        int finishCount = data.pk_num;
        // The chained assignment also stores the total for the hint dialog.
        int totalCount = mMaxTime = data.total_count;
        curGainIntegral = data.points;

        curCompleteLab.text = "今日完成场次   [FEEF00]" + finishCount + "/" + totalCount + "[-]";
        // At 10 of 10 finished, a reward not yet given makes the button claimable. A reward
        // already given marks it complete and hides the PK-times row.
        if (finishCount >= totalCount)
        {
            if (data.bHasGive)
            {
                setBtnState(STATE_Complete);
                AdjustBottomUI(false);
            }
            else
            {
                setBtnState(STATE_Cangain);  
            }
            
        }
        else
        {
            setBtnState(STATE_None);
        }

            bool bIsShwoCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_PkGotoLottery);
            mInteralButtonCircle.SetActive(bIsShwoCircle);
    }

    /// <summary>
    /// Only STATE_Cangain gets the orange sprite. Both other states use gray.
    /// </summary>
    const int STATE_None = -1;
    const int STATE_Cangain = 1;
    const int STATE_Complete = 2;

    int curState;
    private void setBtnState(int state)
    {
        curState = state;

        string curSpr = string.Empty;
        if (state == STATE_Cangain)
        {
            curSpr = "Btn_Orange";
        }
        else
        {
            curSpr = "Btn_Gray";
        }

        // All four sprites are set to the same value, so the button looks the same in every
        // interaction state.
        getIntegralBtn.normalSprite = curSpr;
        getIntegralBtn.hoverSprite = curSpr;
        getIntegralBtn.pressedSprite = curSpr;
        getIntegralBtn.disabledSprite = curSpr;
    }

    int curGainIntegral;
    

    public void OnClickGetIntegralBtn()
    {
        // STATE_None shows the requirement and the points earned so far, STATE_Cangain sends the
        // claim, and STATE_Complete says the reward was already taken.
        switch(curState)
        {
            case STATE_None:
                CommonDialogMgr.Instance.OkUI("完成[FEEF00]" + mMaxTime + "[-]场PK赛可领取积分\n当前累计积分[FEEF00]" + curGainIntegral + "分[-] \n注：[FEEF00]钻石场次可获更多积分[-]");
                
                break;
            case STATE_Cangain:
                if (bIsGetting)
                {
                    return;
                }
                bIsGetting = true;
                // UpdateIntegralUI is the callback, so the server reply redraws the button and
                // labels.
                ISingleton<PVPLogic>.Instance.ReqCurGainIntegral(UpdateIntegralUI, true);
                break;
            case STATE_Complete:
                CommonDialogMgr.Instance.OkUI("今天积分奖励已经领取！");
                break;
        }
    }

    #endregion

    #region 向导
        public GameObject mInteralButtonCircle;
        public GameObject mInteralLotteryBtn;
        public static bool isForce;
    /// <summary>
    /// Shows the guide circle. When the lottery feature is on its first open and the circle is
    /// visible, it points the finger at the lottery button, clears the first-open flag so this
    /// happens once, and sets isForce so WaitChangeToLottery removes the finger later.
    /// </summary>
    public void CheckIsForceGuide()
    {
        bool bIsShwoCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_PkGotoLottery);
        mInteralButtonCircle.SetActive(bIsShwoCircle);
        isForce = false;
        LevelOpenActionData tempPkIntergralLotteryData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_PkIntergralLottery);
        if (tempPkIntergralLotteryData.isFristOpen == true && bIsShwoCircle)
        {
            PELRIMEXTutorialHandClick.Instance.Open(mInteralLotteryBtn, true, eFingerDirection.eFingerDirection_Up);
            PELRIMEXLevelOpenActionDataMgr.Instance.ChangeFristOpen(eFuctionAction.eFuctionAction_PkIntergralLottery, false);
            isForce = true;
        }
    }
    #endregion

    public void Show()
    {        
        for (int i = 0; i < romms.Length; i++)
        {
            // Room i takes scene config id i + 1. Rooms whose id is missing from the config keep
            // their previous values.
            int id = i + 1;
            PVPSceneConfigData configData;
            if (LoadConfigMgr.Instance.mPVPSceneConfigData.TryGetValue(id, out configData))
            {
                romms[i].SetValue(configData);
            }
        }
        AudioManager.SharedInstance.PlayBackgroundMusic(AudioManager.Sound_List.Bg_UI, 0.3f, 1f);

        PkPage.Instance.ToSelectRoomPage();

        // The reply is stored by On_ResponseListRoom and shown later by Update.
        ISingleton<PVPLogic>.Instance.RequestListOnStart(On_ResponseListRoom);

        UpdateDotState();

        mIntergralLabel.text = "" + ISingleton<PVPLocalData>.Instance.AccountData.integral;

        bool bIsShwoCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_PkGotoLottery);
            mInteralButtonCircle.SetActive(bIsShwoCircle);
    }

    public void UpdateDotState()
    {
        bool bShow = false;
        List<PvpResultData> info = ISingleton<PVPLocalData>.Instance.resultList;
        for (int i = 0; i < info.Count; i++)
        {
            if (!info[i].bShowed)
            {                
                bShow = true;
                break;
            }
        }
        NGUITools.SetActive(dot.gameObject, bShow);
    }

    /// <summary>
    /// The integral label is refreshed every frame.
    /// </summary>
    void Update()
    {
        mIntergralLabel.text = "" + ISingleton<PVPLocalData>.Instance.AccountData.integral;
        // Results are shown only while the search page is missing or hidden, so each one waits
        // until the previous search page closes.
        if (null == SearchPageCS.Instance || !SearchPageCS.Instance.gameObject.activeSelf)
        {
            On_ResultReturn();
        }
    }    

    void On_ResponseListRoom(List<PvpResultData> info)
    {
        _info = info;
        index = 0;
    }

    void On_ResultReturn()
    {
        // Nothing is pending until the first room-list reply arrives.
        if (null == _info)
        {            
            return;
        }
        // Once all results are shown, the list is cleared. Later frames reach this branch again
        // because index stays at or past Count.
        if (index >= _info.Count)
        {            
            _info.Clear();
            return;
        }
        PvpResultData data = _info[index];
        // Status 0 and 2 go to On_Sucess and status 1 goes to On_Failure. Any other status is
        // skipped, but the cursor still moves on.
        if (data.status == 0 || data.status == 2)
        {
            // The result is removed by pid before the search page is opened for it.
            ISingleton<PVPLogic>.Instance.RemovePvpListAtID((int)data.pid);
            
            PkPage.Instance.ShowSearchPage();
            SearchPageCS.Instance.ShowMyInfo();
            SearchPageCS.Instance.ShowOtherInfo(data);
            SearchPageCS.Instance.On_Sucess(data);
        }
        else if (data.status == 1)
        {
            ISingleton<PVPLogic>.Instance.RemovePvpListAtID((int)data.pid);
            
            PkPage.Instance.ShowSearchPage();
            SearchPageCS.Instance.ShowMyInfo();
            SearchPageCS.Instance.ShowOtherInfo(data);
            SearchPageCS.Instance.On_Failure(data);
        }
        index++;
    }

    public void OpenList()
    {
        NGUITools.SetActive(pkList.gameObject, true);
        pkList.SetList(ISingleton<PVPLocalData>.Instance.resultList);
        WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PKFightBtn);
    }

    void On_ResponseList(List<PvpResultData> info)
    {
        pkList.gameObject.SetActive(true);
        pkList.SetList(info);
    }

    void CloseList()
    {
        NGUITools.SetActive(pkList.gameObject, false);
        // The dot is rechecked when the list closes, since viewing may change which results count
        // as seen.
        UpdateDotState();
    }
    /// <summary>
    /// 进入兑换页面
    /// </summary>
    void ShowRankPage()
    {
            // Records the button press, then opens the lottery exchange with WaitChangeToLottery
            // as its callback.
            DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PKIntegralBtn);
        LotteryMgr.Instance.OpenChangeLottery(WaitChangeToLottery);
    }

        void WaitChangeToLottery(bool isSuccess)
        {
            // Removes the tutorial finger only when CheckIsForceGuide showed it.
            if (isForce)
            {
                PELRIMEXTutorialHandClick.Instance.Close();
            }
            

            if (isSuccess)
            {
                // On success the PK page closes, and PkPage.Open is passed so the page can be
                // reopened once the change to integral finishes.
                PkPage.Instance.Close();
                LotteryMgr.Instance.doChangeToIntegral(PkPage.Instance.Open);
            }
        }

}
