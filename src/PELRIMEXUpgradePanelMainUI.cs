/*
 * A character-selection window that pages through the profile's characters using two
 * CharacterStore views in turn. Awake creates both stores and hands them to UIMoveControl. On each
 * move, StartMove advances mCurrentPage past hidden characters, switches mShowIndex to the other
 * store and fills it; MoveFinshed then closes the old store and refreshes the buttons.
 * OpenUpgradeStateUI fills characterList, so it must run before paging or any update method. A row
 * of page dots, created on demand, marks the current and neighbouring pages, and the selected and
 * unselected buttons show whether the shown character and theme are the active ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXUpgradePanelMainUI : UIBase
{
    //选人界面
    public GameObject mCloseBtn;
    public GameObject mPreRoleBtn;
    public GameObject mNextRoleBtn;
    public GameObject mCancelCollider;
    public GameObject mSelectedBtn;
    public GameObject mUnSelectedBtn;
    public Transform mSourcePostion;
    public Transform mDestinationPostion;
    public GameObject mRightBtnControl;
    public GameObject mSelectBg;
    /// <summary>
    /// Index into characterList; mMaxPage is that list's count, set in OpenUpgradeStateUI.
    /// </summary>
    private int mCurrentPage = 0;//0 - mMaxPage-1
    private int mMaxPage = 0;
    public Transform mPageRoot;
    /// <summary>
    /// The theme shown for the current page; StartMove sets it to 0 when the current theme does not
    /// belong to the character.
    /// </summary>
    private int mCurrentThemeId = 0;
    private const string g_PagePath = "UI/SelectRolePageItem";
    private const float g_OffsetX = 45.0f;
    private const int offSetPropertyX = 90;
    private const int offSetSingPropertyX = 145;
    private List<SelectRolePageControl> mSelectRolePageControlList = new List<SelectRolePageControl>();
    [HideInInspector]
    public List<CharacterStore> mCharacterStoreList;
    /// <summary>
    /// Either 0 or 1: the visible store in mCharacterStoreList, with the other one at (mShowIndex +
    /// 1) % 2.
    /// </summary>
    private int mShowIndex = 0;//显示或隐藏的CharacterStore下标
    public UIMoveControl mUIMoveControl;
    private List<CharacterStats> characterList;


    // Use this for initialization

    void Awake()
    {
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;
        UIEventListener.Get(mPreRoleBtn).onClick += OnClickPreRoleBtn;
        UIEventListener.Get(mNextRoleBtn).onClick += OnClickNextRoleBtn;
        UIEventListener.Get(mUnSelectedBtn).onClick += OnClickUnSelectedBtn;
        mUIMoveControl.mCallbackMoveFinshed += MoveFinshed;
        mUIMoveControl.mCallbackStartMove += StartMove;
        // Exactly two stores are created and also registered as UIMoveControl's moving transforms;
        // the index arithmetic elsewhere assumes this pair.
        for (int i = 0; i < 2; ++i)
        {
            CharacterStore characterStore = NGUITools
                                                      .AddChild(mUIMoveControl.gameObject, Resources.Load("UI/CharacterStore", typeof(GameObject)) as GameObject)
                                                      .GetComponent<CharacterStore>();
            mCharacterStoreList.Add(characterStore);
            mUIMoveControl.mMoveTrans.Add(characterStore.transform);
        }
    }

    //关闭选人界面
    void OnClickCloseBtn(GameObject go)
    {
        CloseUpgradeStateUI();
        // In PVP the window is not closed through CloseWindow. Instead the game is exited and the
        // shop's previous-window callback is set to open PkPage.
        if (GamePlayer.SharedInstance.mIsPVP)
        {
            PVPLogic.Instance.OnExitGame(LevelResultMainUI.Instance.toatalScore, LevelResultMainUI.Instance.totalCoinCount);

            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PkPage.Instance.Open;
        }
        else
        {
            CloseWindow();
        }
        // Stops any running slide and puts the button back at its start, so the next opening
        // begins from a known position.
        iTween tITween= mRightBtnControl.GetComponent<iTween>();
        if (tITween != null)
        {
            Destroy(tITween);
        }
        mRightBtnControl.transform.position = mSourcePostion.position;
    }

    //前一个人物
    void OnClickPreRoleBtn(GameObject go)
    {
        mUIMoveControl.MovePreTrans();
    }

    //后一个人物
    void OnClickNextRoleBtn(GameObject go)
    {
        mUIMoveControl.MoveNextTrans();
    }

    /// <summary>
    /// 更新当前界面的人物信息
    /// </summary>
    public void UpdateToActiveCharacter()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        

        // The active character must be in characterList; otherwise IndexOf gives -1 and the
        // indexing below throws.
        CharacterStats charState = GameProfile.SharedInstance.GetActiveCharacter();

        mCurrentPage = characterList.IndexOf(charState);
        // The right buttons show for an unlocked character, or for a limited one whose current
        // theme is owned.
        NGUITools.SetActive(mRightBtnControl, (characterList[mCurrentPage].unlocked ||
                             (characterList[mCurrentPage].limited && CharacterThemeData.Instance.hasCurrentTheme(CharacterThemeData.Instance.currentThemeId))));
        setSelected(true);
        mCharacterStoreList[mShowIndex].OpenCharacterStore();
        mCharacterStoreList[mShowIndex].UpdataCharacterStore(charState,CharacterThemeData.Instance.currentThemeId);
        mCharacterStoreList[(mShowIndex + 1)%2].CloseCharacterStore();

        mCurrentThemeId = CharacterThemeData.Instance.currentThemeId;
        
        UpdataCharaterUI();
    }

    /// <summary>
    /// 开启购物界面，
    /// 材料商店点击功能选项皮肤进入， 如果没有相应配置，默认实现人物皮肤的功能
    /// </summary>
    public void OpenUpgradeStateUI(CharacterStats charState, int themeId)
    {
        if (!this.gameObject.activeSelf)
        {
            NGUITools.SetActive(this.gameObject, true);
        }

        
        
        characterList = GameProfile.SharedInstance.Characters;
        mMaxPage = characterList.Count;
        mCurrentPage = characterList.IndexOf(charState);
        // In this guide mode, a tutorial hand points at the visible store's exchange button, and
        // the guide is then marked finished.
        if (PELRIMEXLevelOpenActionDataMgr.Instance.GetSkipGuideMode() == FuncOpenPopUI.GuideMode.eDeblockingNv)
        {
            
            GameObject btn = mCharacterStoreList[mShowIndex].mLockStateUI.mExchangeBtn;
            
            PELRIMEXTutorialHandClick.Instance.Open(btn, true, eFingerDirection.eFingerDirection_Up);

            mCharacterStoreList[mShowIndex].UpdateLevelModeGuideBtn(true);
            PELRIMEXLevelOpenActionDataMgr.Instance.GuidFinsh();
        }
        else
        {
            mCharacterStoreList[mShowIndex].UpdateLevelModeGuideBtn(false);
        }

        // Here ownership of themeId is required for unlocked and limited characters alike, which
        // is stricter than the other refreshes.
        NGUITools.SetActive(mRightBtnControl, ((characterList[mCurrentPage].unlocked || characterList[mCurrentPage].limited) &&
                             (CharacterThemeData.Instance.hasCurrentTheme(themeId))));
        // Selected only when this character is the active one and themeId is the current theme.
        setSelected(GameProfile.SharedInstance.GetActiveCharacter().characterId == charState.characterId && themeId == CharacterThemeData.Instance.currentThemeId);

        mCharacterStoreList[mShowIndex].OpenCharacterStore();
        mCharacterStoreList[mShowIndex].UpdataCharacterStore(charState, themeId);
        mCharacterStoreList[(mShowIndex + 1) % 2].CloseCharacterStore();

        mCurrentThemeId = themeId;

        UpdataCharaterUI();
        // Hides the character-select window so that this one replaces it.
        WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }

    public void UpdateCurrentPageData()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        // This hides nothing on its own: it forces the buttons visible and unselected, and the
        // next line then recomputes their visibility.
        UpdataCharLockState(characterList[mCurrentPage], mCurrentThemeId);
        NGUITools.SetActive(mRightBtnControl, characterList[mCurrentPage].unlocked || (
            characterList[mCurrentPage].limited && CharacterThemeData.Instance.hasCurrentTheme(CharacterThemeData.Instance.currentThemeId)));
        UpdataCharaterUI();
        setSelected(characterList[mCurrentPage].characterId == GameProfile.SharedInstance.Player.activePlayerCharacter && mCurrentThemeId == CharacterThemeData.Instance.currentThemeId);
    }

    /// <summary>
    /// 更新当前显示人物的解锁状态
    /// </summary>
    public void UpdataCharLockState(CharacterStats charState, int themeId)
    {
        // Shows the buttons as unselected, slides them back in, passes the lock state to the
        // visible store and refreshes the current page's dot.
        NGUITools.SetActive(mRightBtnControl, true);
        setSelected(false);
        MoveInOrOut(false);
        if (null != mCharacterStoreList && mCharacterStoreList.Count > mShowIndex)
        {
            mCharacterStoreList[mShowIndex].UpdataCharLockState(charState, themeId);
        }
        UpdataRolePage(mCurrentPage);
    }

    /// <summary>
    /// 关闭升级界面
    /// </summary>
    public void CloseUpgradeStateUI()
    {
        NGUITools.SetActive(this.gameObject, false);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }

    public void OnDestroy()
    {
        mUIMoveControl.mCallbackMoveFinshed -= MoveFinshed;
        mUIMoveControl.mCallbackStartMove -= StartMove;
    }

    /// <summary>
    /// Runs after the slide, relying on StartMove having already advanced mCurrentPage and
    /// mShowIndex.
    /// </summary>
    void MoveFinshed(int page)
    {
        MoveInOrOut(false);
        mCancelCollider.SetActive(false);

        mCharacterStoreList[(mShowIndex + 1) % 2].CloseCharacterStore();
        UpdataSingCharaterUI();


        CharacterStats charState = characterList[mCurrentPage];

        if (charState != null)
        {
            PlayerStats playerState = GameProfile.SharedInstance.Player;
            NGUITools.SetActive(mRightBtnControl, characterList[mCurrentPage].unlocked || (
                characterList[mCurrentPage].limited && CharacterThemeData.Instance.hasCurrentTheme(mCurrentThemeId)));


            setSelected(charState.characterId == playerState.activePlayerCharacter && mCurrentThemeId == CharacterThemeData.Instance.currentThemeId);
            AudioManager.SharedInstance.PlaySound((AudioManager.Sound_List)charState.nSound, false, 1f, 1f, true);
        }
    }

    /// <summary>
    /// Wraps around both ends: with mMaxPage 4, going next from 3 gives 0, and going back from 0
    /// gives 3. Characters that are not unlocked, not limited and not mIsShow are skipped by
    /// stepping again in the same direction.
    /// </summary>
    private int GetCurrentPage(bool isNext)
    {
        if (isNext)
        {
            ++mCurrentPage;
            mCurrentPage = (mCurrentPage >= mMaxPage) ? 0 : mCurrentPage;
        }
        else
        {
            --mCurrentPage;
            mCurrentPage = mCurrentPage < 0 ? mMaxPage - 1 : mCurrentPage;
        }
        if (!characterList[mCurrentPage].unlocked && !characterList[mCurrentPage].limited && !characterList[mCurrentPage].mIsShow)//未解锁的角色和人物不显示  
        {
            return GetCurrentPage(isNext);
        }
        return mCurrentPage;
    }

    void StartMove(int page, bool isNext)
    {
        mSelectBg.SetActive(false);
       
        MoveInOrOut(true);
        if (isNext)
        {
            // Both directions toggle between the two stores, 0 to 1 and 1 to 0.
            mShowIndex = ++mShowIndex % 2;

        }
        else
        {
            mShowIndex = ++mShowIndex % 2;

        }

        // The return value is not needed, because GetCurrentPage updates mCurrentPage itself.
        GetCurrentPage(isNext);
        mCancelCollider.SetActive(true);
        mCharacterStoreList[mShowIndex].OpenCharacterStore();
        mCharacterStoreList[mShowIndex].UpdataCharacterStore(characterList[mCurrentPage], CharacterThemeData.Instance.currentThemeId);

        int characterId = characterList[mCurrentPage].characterId;
        CharacterInitData charInitData = null;
        bool isOwnTheme = false;
        // The current theme is kept only if it is in the new character's theme list; otherwise the
        // default theme 0 is shown.
        if (LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(characterId, out charInitData))
        {
           foreach (int id in charInitData.nCharacterThemeList)
            {
                if (id == CharacterThemeData.Instance.currentThemeId)
                {
                    isOwnTheme = true;
                    break;
                }
            }
        }
        mCurrentThemeId = isOwnTheme ? CharacterThemeData.Instance.currentThemeId : 0;
    }

    private SelectRolePageControl InstancePageControl()
    {
        // Each new dot is placed g_OffsetX to the right of the last one, and then every dot shifts
        // left by half that. Traced: one dot sits at -22.5; two dots at -45 and 0; three at -67.5,
        // -22.5 and 22.5. The row's centre therefore stays at -22.5.
        Object obj = Resources.Load(g_PagePath);
        if (obj == null)
        {
            Debug.LogError("load pageItem is null  path = " + g_PagePath);
            return null;
        }
        GameObject pageItemObj = Instantiate(obj) as GameObject;
        pageItemObj.transform.parent = mPageRoot;
        int index = mSelectRolePageControlList.Count;
        float lastPageObjPosition = 0.0f;
        if (index != 0)
        {
            lastPageObjPosition = mSelectRolePageControlList[index - 1].gameObject.transform.localPosition.x + g_OffsetX;
        }
        pageItemObj.transform.localPosition = new Vector3(lastPageObjPosition, 0, 0);
        pageItemObj.transform.localRotation = Quaternion.identity;
        pageItemObj.transform.localScale = Vector3.one;
        SelectRolePageControl pageController = pageItemObj.GetComponent<SelectRolePageControl>();
        // The new dot is added to the list only if the prefab carries a SelectRolePageControl.
        if (pageController != null)
        {
            mSelectRolePageControlList.Insert(index, pageController);
        }
        float offSetX = 22.5f;
        foreach (SelectRolePageControl item in mSelectRolePageControlList)
        {
            item.gameObject.transform.localPosition = new Vector3(item.gameObject.transform.localPosition.x - offSetX, 0, 0);
        }
        return pageController;
    }

    /// <summary>
    /// 更新多页面SelectRolePage配置
    /// </summary>
    private void UpdataCharaterUI()
    {
        // This local list shadows the field, and the loop stops at the shorter of the two lists.
        // Missing dots are created on first use, and each dot's state is set from unlocked alone.
        // UpdataSingCharaterUI then resets the current page and its neighbours, taking limited
        // into account.
        List<CharacterStats> characterList = GameProfile.SharedInstance.Characters;
        SelectRolePageControl pageController = null;
        for (int index = 0; index < characterList.Count; ++index)//当第一次进入选人界面，此界面控件不足，
        {
            if (index >= this.characterList.Count)
            {
                break;
            }
            else if (index >= mSelectRolePageControlList.Count)
            {
                pageController = InstancePageControl();
            }
            else
            {
                pageController = mSelectRolePageControlList[index];
            }
            eSelectPageState selectPageState = characterList[index].unlocked
                 ? eSelectPageState.eSelectPageState_NoSelectBuy
                 : eSelectPageState.eSelectPageState_NoSelectNoBuy;
            pageController.OpenPageControl(selectPageState);
        }
        UpdataSingCharaterUI();
    }

    /// <summary>
    /// 更新当前的SelectRolePage
    /// </summary>
    private void UpdataSingCharaterUI()
    {
        int index = mCurrentPage;
        UpdataRolePage(index);
        // Neighbours wrap around, e.g. with mMaxPage 5 and current page 4, the next page is 0 and
        // the previous page is 3.
        index = mCurrentPage + 1 >= mMaxPage ? mCurrentPage + 1 - mMaxPage : mCurrentPage + 1;
        UpdataRolePage(index);
        index = mCurrentPage - 1 < 0 ? mCurrentPage - 1 + mMaxPage : mCurrentPage - 1;
        UpdataRolePage(index);

    }

    /// <summary>
    /// 更新单个页面数据
    /// </summary>
    private void UpdataRolePage(int indexPage)
    {
        eSelectPageState selectPageState = eSelectPageState.eSelectPageState_NoSelectBuy;
        if (characterList == null)
        {
            return;
        }
        // The current page always gets the Select state; the others are buyable if unlocked or
        // limited.
        if (indexPage < characterList.Count)
        {
            if (indexPage == mCurrentPage)
            {
                selectPageState = eSelectPageState.eSelectPageState_Select;
            }
            else if (characterList[indexPage].unlocked || characterList[indexPage].limited)
            {
                selectPageState = eSelectPageState.eSelectPageState_NoSelectBuy;
            }
            else
            {
                selectPageState = eSelectPageState.eSelectPageState_NoSelectNoBuy;
            }
            mSelectRolePageControlList[indexPage].OpenPageControl(selectPageState);
        }
    }

    void setSelected(bool bSelected)
    {
        mSelectBg.SetActive(bSelected);
        if (bSelected)
        {
            NGUITools.SetActive(mSelectedBtn, true);
            NGUITools.SetActive(mUnSelectedBtn, false);
        }
        else
        {
            NGUITools.SetActive(mSelectedBtn, false);
            NGUITools.SetActive(mUnSelectedBtn, true);
        }
    }

    /// <summary>
    /// 按钮滑进滑出
    /// </summary>
    public void MoveInOrOut(bool isOut)
    {
        // Sliding out goes from the source to the destination, and sliding in goes the other way,
        // each as a 0.1 s linear move. Any tween already running is destroyed first so that two
        // moves never run at once.
        Transform destination = null;
        if (isOut)
        {
            mRightBtnControl.transform.position = mSourcePostion.position;
            destination = mDestinationPostion;
        }
        else
        {
            mRightBtnControl.transform.position = mDestinationPostion.position;
            destination = mSourcePostion;
        }
        iTween tITween = mRightBtnControl.GetComponent<iTween>();
        if (tITween != null)
        {
            Destroy(tITween);
        }
        iTween.MoveTo(mRightBtnControl, iTween.Hash(
                                                    "position", destination,
                                                    "time", 0.1f,
                                                    "easeType", iTween.EaseType.linear));

    }

    private void OnClickUnSelectedBtn(GameObject go)
    {
        PlayerStats mPlayerStats = GameProfile.SharedInstance.Player;
        if (characterList == null)
        {
            return;
        }
        CharacterStats charStat = characterList[mCurrentPage];
        if (charStat != null)
        {
            // Only an unlocked or limited character can be made active. Its id is saved to the
            // profile, and the shown theme, possibly 0, becomes the current theme.
            if (charStat.unlocked || charStat.limited)
            {
                mPlayerStats.activePlayerCharacter = charStat.characterId;
                GameProfile.SharedInstance.Serialize();
                setSelected(true);

                CharacterThemeData.Instance.currentThemeId = mCurrentThemeId;
            }
        }
    }

}
