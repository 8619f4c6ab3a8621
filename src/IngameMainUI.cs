/*
 * Runs the in-run HUD: the pause panel, the coin, score and distance readouts, the hint panels
 * that slide in, the escape QTE, the skill button and its cooldown, and a timed quiz popup. Awake
 * publishes the component through the static Instance, and Start wires the NGUI click and drag
 * listeners. Update then polls each frame to refresh distance, pulse the speed-up banner, trigger
 * newbie guides, advance the skill cooldown and count down the quiz. Pausing, resuming and leaving
 * the run go through GameController, while SetUIPauseGameState keeps the pause button, centre
 * panel and black backdrop in step. The skill flow depends on call order: InitSpellsBtnUI picks
 * the spell and starts the cooldown, Update fills the slot, a click runs SpellsCrateProp, and
 * ResetSpellsData restarts the cooldown when the matching bonus ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component to handle the interface in the ingame play
/// 游戏场景中，游戏的主要UI交互组件类
/// </summary>
public class IngameMainUI : MonoBehaviour
{
    private Vector3 mUpPostion = Vector3.zero;
    private Vector3 mDownPostion = Vector3.zero;

    public GameObject mPauseGameBtn;

    public DropCoinIngameMgr DropCoinMgr;

    // 点击暂停后出现的UI
    public GameObject mCenterPanel;

    /// <summary>
    /// ControlCollider(false) activates this blocker and ControlCollider(true) hides it, so its
    /// active state is the inverse of the flag passed in.
    /// </summary>
    public GameObject mCancelCollider;  //防止点击后面的

    // 点击暂停后面关闭按钮
    public GameObject mCloseButton;

    // 菜单按钮
    public GameObject mExitButton;
    public UISprite mExitBtnBase;

    // 返回按钮
    public GameObject mReturnButton;

    // 分享
    public GameObject shareButton;

    //用于显示Mine地区的提示（左右可躲避障碍，没有交通工具）
    public UILabel mTipsText;

    // 金币
    public NumberPictureControl mCoinNumberPicControl;

    // 分数
    public NumberPictureControl mScoreNumberPicControl;

    // 游戏里程
    public NumberPictureControl mDistanceNumberPicControl;

    //最高分容器（上边的+1000不在这个范围)
    public GameObject mHighestScoreContainer;
    //最高分容器
    public NumberPictureControl mHighestScoreNumberPicControl;

    // 等待游戏开始记数值
    public UILabel mWaitGameCountDownSprite;
    /// <summary>
    /// Container that SetWaitGameCountDown shows and hides together with the countdown label; the
    /// black backdrop is refreshed on every change.
    /// </summary>
    public GameObject mWaitGmaeObj;
    // 黑底
    public GameObject mHeiDi;

    //技能释放按钮
    public GameObject mReleaseSkillBtn;
    //技能充满特效
    public GameObject mSkillFullUI;
    //技能道具图片
    public UISprite mSpellsItemIcon;
    //技能槽进度条
    public UISprite mSlotsProcess;

    //距离显示是否从左上角掉出屏外
    private bool mIsDistanceMeterOnScreen = false;

    //最后一个距离值
    private int mRunLastDistance = 0;

    private int mEarlyRunSpan = 250;
    private int mEarlyLataSpan = 500;
    private int mDivEarlyRunDistance = 1249;

    /// <summary>
    /// UpdataPlayerBlood, ShowBloodTipEff and CloseBloodTipEff forward here, and OpenIngameMainUI
    /// refreshes its character head.
    /// </summary>
    public HeadControl mHeadControl;

    /// <summary>
    /// SetTipTrack swaps this sprite's name and resizes it to pixel-perfect before showing
    /// mTipsTrackPanel; FadeOutTipTrack and OpenIngameMainUI fade or close the panel.
    /// </summary>
    public UISprite mTipTrackSprite;
    public PanelFadeOut mTipsTrackPanel;

    #region tearMonkeyControl(撕警如何显示指示层的隐藏布局)
    /// <summary>
    /// Serializable so each instance can be edited in the Inspector; MoveItem snaps the item's
    /// local x to startX, then eases it to endX over time seconds.
    /// </summary>
    [System.Serializable]
    public class MoveItemParam
    {
        public float startX;
        public float endX;
        public float time;
        /// <summary>
        /// Applied to the item's localScale before the slide starts; defaults to one so an unedited
        /// entry leaves the item at its prefab size.
        /// </summary>
        public Vector3 scale = Vector3.one;
    }

    // 离开地铁指示层的布局
    [SerializeField]
    private UIEventListener tearCollider;
    [SerializeField]
    private GameObject tearTips;                    //撕警时显示的提示信息

    /// <summary>
    /// Shown by ShowMoveInItem for values 1, 2, 3, 6 and 7, using mTearParam for its slide and
    /// scale; that field must be assigned in the Inspector because the setter reads it without a
    /// null check.
    /// </summary>
    [SerializeField]
    private MoveInItem moveInItemTear;              //撕警后显示的动态提示项

    /// <summary>
    /// Shown by ShowMoveInItem for values 4 and 5, using mBoxParam; each of the two items is hidden
    /// whenever the other is shown.
    /// </summary>
    [SerializeField]
    private MoveInItem moveInItemBox;               //玩家遇到宝箱后显示的动态提示项

    /// <summary>
    /// Turned on by EnemyShowStarted and turned off 3 seconds later by HideEnemyShowItem;
    /// OpenIngameMainUI also hides it at the start of a run.
    /// </summary>
    [SerializeField]
    private GameObject mEnemyShowItem;              //遭遇敌对角色（警察、盲人、电视）的提示项

    /// <summary>
    /// EnemyShowStarted sets its sprite from a three-name table indexed by the enemy type minus
    /// one.
    /// </summary>
    [SerializeField]
    private UISprite mEnemyShowLabel;               //遭遇敌对角色后改变提示项的图片、文字

    [SerializeField]
    private GameObject TopAnchor;                   //顶部控件的整体锚点
    /// <summary>
    /// WaitToSetMainUIActive toggles this anchor and TopRightAnchor together to hide or restore the
    /// top HUD during the escape QTE.
    /// </summary>
    [SerializeField]
    private GameObject TopLeftAnchor;
    [SerializeField]
    private GameObject TopRightAnchor;
    /// <summary>
    /// setBloodCircleEffectState activates this object and restarts every child Animation and
    /// ParticleSystem, or simply deactivates it.
    /// </summary>
    [SerializeField]
    private GameObject bloodCircleEffect;               // 跑到血光时的边框发光提示玩家技能的释放效果
    /// <summary>
    /// Handed to the shoe fly effect once, when OnShowShoeEffect first creates it; later changes to
    /// this field do not reach an effect that already exists.
    /// </summary>
    [SerializeField]
    private Transform shoeFlyDesTransform;              // 超级跑鞋飞道具的目标位置
    /// <summary>
    /// Created lazily by OnShowShoeEffect and reused; DestoryShoeEffect destroys it and resets it
    /// to null, so the next call loads the prefab again.
    /// </summary>
    private SuperShoeFlyEffectController mShoeFlyEffect;    // 超级跑鞋道具飞行特效  
    public bool bTearRight = false;                     // 冥想掩盖的qte扣血提示是否在右边
    //获得撕警猴名牌时，土豪金边的位置、缩放倍数
    //当撕警猴弹出时土豪金从左边进，当有其他角色出现时从右边进
    [SerializeField]
    private MoveItemParam mTearParam = null;
    [SerializeField]
    private MoveItemParam mBoxParam = null;

    /// <summary>
    /// OpenIngameMainUI picks this sprite from the profile's best-score character id and theme.
    /// </summary>
    [SerializeField]
    private UISprite mHighScoreShortHead;               // 历史分数的小人头像

    #endregion
    //属性显示
    [SerializeField]
    private Transform mPropCountDownRoot;

    #region AddSpeedTip

    /// <summary>
    /// While true, Update calls updateShowAddSpeedUI every frame; it is cleared when the show time
    /// runs out.
    /// </summary>
    private bool IsShowAddSpeedUI = false;
    /// <summary>
    /// Direction of the alpha pulse on the speed-up banner: true fades in by 0.06 per frame, false
    /// fades out by 0.03 per frame.
    /// </summary>
    private bool IsAdd = false;
    public GameObject AddSpeedUI;
    /// <summary>
    /// Fetched from AddSpeedUI on the first update tick; the alpha pulse is skipped on that frame.
    /// </summary>
    private UIPanel AddSpeedUIPanel;
    /// <summary>
    /// Delay in seconds that fadeOutTearedDownCard waits before showing the name-card tip.
    /// </summary>
    private const float DEFAULT_TEAR_CARD_OUT_OF_TIME = 3.0f;   //如果当前角色的撕警猴出现的时间比较早，就将提示动画停留3.0秒

    #endregion

    #region ButtonShow

    public GameObject pauseUI;

    #endregion

    #region Instance
    /// <summary>
    /// Last instance whose Awake ran; Instance returns null until some instance has run Awake.
    /// </summary>
    private static IngameMainUI inc;

    public static IngameMainUI Instance
    {
        get
        {
            return inc;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // If more than one instance exists, the one that wakes last is what Instance returns.
        inc = this;
    }
    #endregion

    // Use this for initialization
    void Start()
    {

        // Each handler is added with +=, and Start runs once per component, so each button gets
        // one subscription. mCloseButton and mReturnButton both resume the game through the same
        // handler.
        UIEventListener.Get(mPauseGameBtn).onClick += OnClickPauseGameBtn;
        UIEventListener.Get(mCloseButton).onClick += OnClickUnPauseGameBtn;
        UIEventListener.Get(mExitButton).onClick += OnClickExitBtn;
        UIEventListener.Get(mReturnButton).onClick += OnClickUnPauseGameBtn;
        UIEventListener.Get(shareButton).onClick += OnClickShareBtn;

        // Moves _showMoveInItem from its initial -1 to 0 and hides both slide-in items.
        ShowMoveInItem = 0;
        UIEventListener.Get(mReleaseSkillBtn).onClick += OnClickReleaseSkillBtn;
        // Any drag over the tear collider, whatever its delta, goes to OnDragTear.
        UIEventListener.Get(tearCollider.gameObject).onDrag += OnDragTear;

        //初始化新手引导状态
        InitialNewbieGuideState();
    }

    /// <summary>
    /// Last value written through ShowMoveInItem: -1 before Start, 0 when nothing is shown.
    /// OnDragTear reads 2 as "already handled" and ignores further drags.
    /// </summary>
    private int _showMoveInItem = -1;

    void Update()
    {
        if (IsShowAddSpeedUI)
        {
            updateShowAddSpeedUI();
        }

        //记录距离值
        int intDistance = (int)GameController.SharedInstance.DistanceTraveled;
        // Distance is truncated, not rounded, before display and the guide checks; for example,
        // 40.9 becomes 40, which does not pass the "> 40" test.
        SetDistance(intDistance);

        // Each guide opens at most once per showing because its Show method sets the matching
        // IsShow flag. The TiTong check comes first, so the fat-woman guide is tested only on
        // frames where the TiTong condition fails.
        if (IsStartNewbieGuide)
        {
            // The TiTong guide needs the profile flag, more than 40 units of distance and level id
            // 300002. The fat-woman guide needs its flag, the player's mIsBearWoman state and
            // level id 300003.
            if (IsTiTongNewbieGuide && !IsShowTiTongNewbieGuide && intDistance > 40 && GameLevelMgr.SharedInstance.LevelToPlay == 300002)
            {
                ShowTiTongNewbieGuide();
            }
            else if (IsFatWomanNewbieGuide && !IsShowFatWomanNewbieGuide && GamePlayer.SharedInstance.mIsBearWoman && GameLevelMgr.SharedInstance.LevelToPlay == 300003)
            {
                ShowFatWomanNewbieGuide();
            }
        }


        //技能按钮的CD
        if (bIsSpellsExist && !WndResurrectUIMgr.Instance.GetIsActive())
        {
            // The cooldown only advances while bIsSpellsExist is set and the resurrect window is
            // closed. With a 30 s duration, 12 s in, the slot shows 12 / 30 = 0.4. On reaching the
            // duration the timer stops and the button is enabled and filled.
            fTimeSinceSpellsStart += Time.deltaTime;
            if (fTimeSinceSpellsStart >= fSpellsDuration)
            {
                bIsSpellsExist = false;
                IngameUIMgr.Instance.UpdateSpellsBtnUI(true);
            }
            else
            {
                //按钮进度值
                float progressValue = (fTimeSinceSpellsStart / fSpellsDuration);
                IngameUIMgr.Instance.UpdateSkillSlotsProcess(progressValue);
            }
        }

        // The quiz timer stalls while GameController is in its countdown.
        if (isQuizWindowTimerOn && !GameController.SharedInstance.IsInCountdown)
        {
            quizWindowCountdown -= Time.deltaTime;
            if (quizWindowCountdown <= 0)
            {
                isQuizWindowTimerOn = false;
                DoSomethingAfterQuizCountdown();
            }

            // The label shows the whole part of the remaining time plus one: 2.3 s shows "3", 0.4
            // s shows "1". On the expiring frame the text is still written, so -0.01 shows "0".
            mQuizControl.QuizCountNumber.text = string.Format("{0}", System.Convert.ToString((int)(quizWindowCountdown + 1)));
        }
    }

    /// <summary>
    /// IsTiTongNewbieGuide and IsFatWomanNewbieGuide mean a guide is still pending in the profile;
    /// the public IsShow flags mean it is on screen now, and PauseGame refuses to pause while
    /// either is set.
    /// </summary>
    private bool IsTiTongNewbieGuide = false;
    public bool IsShowTiTongNewbieGuide = false;
    private bool IsFatWomanNewbieGuide = false;
    public bool IsShowFatWomanNewbieGuide = false;
    /// <summary>
    /// Master switch for the guide checks in Update; it is set only by InitialNewbieGuideState,
    /// which Start calls.
    /// </summary>
    private bool IsStartNewbieGuide = false;
    #region NewbieGuideMethodcs

    //收到新手引导-显示体瞳偷吃界面
    private void ShowTiTongNewbieGuide()
    {
        PELRIMEXNewbieGuideMgr.Instance.OpenTipTiTongUI();
        IsShowTiTongNewbieGuide = true;
    }

    //隐藏体瞳偷吃界面
    public void FinishTiTongNewbieGuide()
    {
        // Closing the guide UI comes before the flags are cleared and the profile is saved.
        PELRIMEXNewbieGuideMgr.Instance.ClosePELRIMEXNewbieGuideUI();
        IsShowTiTongNewbieGuide = false;
        //保存
        IsTiTongNewbieGuide = GameProfile.SharedInstance.IsTiTongNewbieGuide = false;
        // The pending flag is written to the profile and saved, so this guide does not start again
        // in later runs. IsStartNewbieGuide stays set, so the fat-woman guide can still trigger in
        // this run.
        GameProfile.SharedInstance.Serialize();
    }

    //收到新手引导-显示吃货界面
    private void ShowFatWomanNewbieGuide()
    {
        PELRIMEXNewbieGuideMgr.Instance.OpenTipFatWomanUI();
        IsShowFatWomanNewbieGuide = true;
    }

    //隐藏吃货界面
    public void FinishFatWomanNewbieGuide()
    {
        // Unlike the TiTong finish, this also clears IsStartNewbieGuide, which stops Update from
        // checking either guide for the rest of this component's life.
        PELRIMEXNewbieGuideMgr.Instance.ClosePELRIMEXNewbieGuideUI();

        IsStartNewbieGuide = IsShowFatWomanNewbieGuide = false;
        //保存
        IsFatWomanNewbieGuide = GameProfile.SharedInstance.IsFatWomanNewbieGuide = false;
        GameProfile.SharedInstance.Serialize();
    }

    //接收新手引导状态正确性（是否需要开启）
    private void InitialNewbieGuideState()
    {
        // Both guides are off by default and are enabled only in Fuben mode from the profile
        // flags; the master switch is on if either one is pending.
        IsStartNewbieGuide = IsTiTongNewbieGuide = IsFatWomanNewbieGuide = false;
        //副本模式、新手引导未完成
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            IsTiTongNewbieGuide = GameProfile.SharedInstance.IsTiTongNewbieGuide;
            IsFatWomanNewbieGuide = GameProfile.SharedInstance.IsFatWomanNewbieGuide;
            if (IsTiTongNewbieGuide || IsFatWomanNewbieGuide)
            {
                IsStartNewbieGuide = true;
            }
        }
    }

    #endregion

    #region ShowAddSpeedTip

    /// <summary>
    /// Seconds left for the speed-up banner. It counts down in updateShowAddSpeedUI and is reset to
    /// FixedShowAddSpeedUITime when it expires.
    /// </summary>
    private float ShowAddSpeedUITime = 2.0f;
    private const float FixedShowAddSpeedUITime = 2.0f;

    /// <summary>
    /// Calling again while the banner is showing restarts its timer with the new showTime; the
    /// pulse always begins by fading out.
    /// </summary>
    public void OpenAddSpeedUI(float showTime = 2.0f)
    {
        IsAdd = false;
        IsShowAddSpeedUI = true;
        ShowAddSpeedUITime = showTime;
        NGUITools.SetActive(AddSpeedUI, true);
    }

    /// <summary>
    /// Called only by Update while IsShowAddSpeedUI is set. The step is per frame, not per second:
    /// fading from 1 down to 0.03 takes about 33 frames and fading back takes about 17.
    /// </summary>
    public void updateShowAddSpeedUI()
    {
        ShowAddSpeedUITime -= Time.deltaTime;
        if (ShowAddSpeedUITime <= 0)
        {
            ShowAddSpeedUITime = FixedShowAddSpeedUITime;
            IsShowAddSpeedUI = false;
            // On expiry the alpha is restored to 1, but the pulse branch below still runs on that
            // frame, so the panel is left at 0.97 when it is hidden.
            if (AddSpeedUI != null)
            {
                IsAdd = false;
                AddSpeedUIPanel.alpha = 1.0f;
                NGUITools.SetActive(AddSpeedUI, false);
            }
        }
        if (AddSpeedUIPanel == null)
        {
            AddSpeedUIPanel = AddSpeedUI.gameObject.GetComponent<UIPanel>();
        }
        else
        {
            if (IsAdd == true)
            {
                AddSpeedUIPanel.alpha += 0.06f;
                if (AddSpeedUIPanel.alpha >= 1)
                {
                    IsAdd = false;
                }
            }
            else
            {
                AddSpeedUIPanel.alpha -= 0.03f;
                // The direction turns at 0.03 instead of 0, so the banner does not stay fully
                // transparent for a frame before fading back in.
                if (AddSpeedUIPanel.alpha <= 0.03)
                {
                    IsAdd = true;
                }
            }
        }


    }
    #endregion

    #region BottomLeftAnchor
    /// <summary>
    /// Loads the prefab from Resources, adds it as a child and points it at shoeFlyDesTransform
    /// only when no effect exists yet. Every call then restarts the flight from itempos, passing
    /// isCalculate through.
    /// </summary>
    public void OnShowShoeEffect(Vector3 itempos, bool isCalculate = true)
    {
        if (mShoeFlyEffect == null)
        {
            mShoeFlyEffect = NGUITools.AddChild(this.gameObject, Resources.Load("UI/SuperShoeFlyEffectPrefab", typeof(GameObject)) as GameObject).GetComponent<SuperShoeFlyEffectController>();
            mShoeFlyEffect.setDesTrans(shoeFlyDesTransform);
        }

        mShoeFlyEffect.StartPlayEffect(itempos, isCalculate);
    }

    /// <summary>
    /// Destroys the effect object and clears the reference so OnShowShoeEffect creates a fresh one
    /// next time; it does nothing if no effect exists.
    /// </summary>
    public void DestoryShoeEffect()
    {
        if (mShoeFlyEffect != null)
        {
            Destroy(mShoeFlyEffect.gameObject);
            mShoeFlyEffect = null;
        }
    }

    /// <summary>
    /// Starts one fade coroutine per ParticleSystem under the shoe effect; it does nothing if the
    /// effect has not been created.
    /// </summary>
    public void StartTransparentParticle()
    {
        if (mShoeFlyEffect != null)
        {
            ParticleSystem[] transparentParticles = mShoeFlyEffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem transparentParticle in transparentParticles)
            {
                StartCoroutine(TransparentParticleRender(transparentParticle.renderer.material));
            }
        }
    }

    /// <summary>
    /// Fades the material's _TintColor alpha from its starting value toward 0 over 0.5 s of
    /// Time.time, keeping the RGB read at the start. At 0.25 s the alpha is half the original.
    /// </summary>
    private IEnumerator TransparentParticleRender(Material mat)
    {
        float startTime = Time.time;
        float duration = 0.5f;
        Color matColor = mat.GetColor("_TintColor");
        // The loop exits before the interpolation factor reaches 1 and makes no final write, so
        // the alpha is left at the last value just above zero.
        while (Time.time - startTime < duration)
        {
            mat.SetColor("_TintColor", new Color(matColor.r, matColor.g, matColor.b, Mathf.Lerp(matColor.a, 0, (Time.time - startTime) / duration)));
            yield return null;             // Let the current "draw frame" finish.
        }
    }

    /// <summary>
    /// Showing replays every child Animation and ParticleSystem each time, even if the effect is
    /// already active; hiding only deactivates the root.
    /// </summary>
    public void setBloodCircleEffectState(bool bShow)
    {
        if (bShow)
        {
            NGUITools.SetActive(bloodCircleEffect.gameObject, true);

            Animation[] animations = bloodCircleEffect.GetComponentsInChildren<Animation>();
            foreach (Animation animation in animations)
            {
                animation.Play();
            }

            ParticleSystem[] particles = bloodCircleEffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                particle.Play();
            }
        }
        else
        {
            NGUITools.SetActive(bloodCircleEffect.gameObject, false);
        }
    }
    #endregion

    #region tearMonkeyControl(撕警/盲人来后显示的动画及点击撕警QTE界面)
    // 拖拽离开地铁指示层
    public void OnDragTear(GameObject go, Vector2 delta)
    {
        // Once item 2 is showing, further drags are ignored, so the NPC state change and the
        // 1000-point award happen once per showing.
        if (_showMoveInItem == 2)
        {
            return;
        }

        // Only the first queued NPC is marked TearedDown; the count check guards the [0] index
        // when the queue is empty or null.
        if ((NPCPlayer.QueuedNPCPlayers != null) && (NPCPlayer.QueuedNPCPlayers.Count > 0))
        {
            NPCPlayer.QueuedNPCPlayers[0].CurrentState = NPCPlayerState.TearedDown;
        }
        // Value 2 slides in the tear item with bAdd set, so HideMoveInItem adds 1000 points after
        // 3 seconds.
        ShowMoveInItem = 2;
    }

    //敌对角色进来
    public void EnemyShowStarted(int iType)
    {

        // iType selects the sprite: 1, 2 or 3 map to the three names below, and any other value
        // makes the array index throw.
        if (mEnemyShowItem != null)
        {
            NGUITools.SetActive(mEnemyShowItem, true);
            string[] spriteName = new[] { "enemyShowLabel", "mysteryBoxShow", "PretectYourCard" };
            mEnemyShowLabel.spriteName = spriteName[iType - 1];
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.SmallWindowTips, false);


            // Stopping by name cancels only a pending hide that was started by name, so a second
            // enemy within 3 seconds gets a full new 3-second display. Unity will not start a
            // coroutine on an inactive object, which is why the activeInHierarchy check guards the
            // start.
            StopCoroutine("HideEnemyShowItem");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("HideEnemyShowItem", new Hide_Item_Struct { mItem = mEnemyShowItem, dWaitTime = 3.0f });
            }
        }
    }

    /// <summary>
    /// Waits dWaitTime seconds, then deactivates the item passed in the struct.
    /// </summary>
    IEnumerator HideEnemyShowItem(Hide_Item_Struct mItem)
    {
        yield return new WaitForSeconds(mItem.dWaitTime);
        NGUITools.SetActive(mItem.mItem, false);
    }

    private bool _bShowAvoidTearedQTE = false;
    /// <summary>
    /// Side the player dodges to when the QTE succeeds; set by the shouldShowAvoidTeared setter and
    /// read by QTECallBack.
    /// </summary>
    public bool bAvoidTearRight = false;
    /// <summary>
    /// Writes are dropped entirely while the player is dead, so neither the flag nor
    /// GameController's guide state changes. Setting true hides the top HUD and the skill button
    /// and opens the finger-tip QTE; setting false only closes the QTE.
    /// </summary>
    public bool shouldShowAvoidTeared
    {
        get
        {
            return _bShowAvoidTearedQTE;
        }
        set
        {
            if (!GamePlayer.SharedInstance.IsDead)
            {
                _bShowAvoidTearedQTE = value;
                GameController.SharedInstance.IsGuideingAvoidTearCard = _bShowAvoidTearedQTE;
                if (_bShowAvoidTearedQTE)
                {
                    setMainUIActive(false);
                }
                if (_bShowAvoidTearedQTE == true)
                {
                    // The dodge direction points away from the edge the player is aiming at: Left
                    // goes right, Right goes left, and Middle picks randomly. Random.Range(0, 2)
                    // returns 0 or 1, so each side has an equal chance.
                    switch (GameController.SharedInstance.CurrentPlayerAimLocation)
                    {
                        case GameModeSubwayRoad.Left:
                            bAvoidTearRight = true;
                            break;

                        case GameModeSubwayRoad.Middle:
                            int result = UnityEngine.Random.Range(0, 2);
                            bAvoidTearRight = (result == 0);
                            break;

                        case GameModeSubwayRoad.Right:
                            bAvoidTearRight = false;
                            break;
                    }

                    // offsetY is overwritten with 0 before use, so the tip opens at (0, 0, 0).
                    // time is TearYouDownCount + 1 capped at 1: a count of 0 gives 1 and a count
                    // of 3 gives 4, capped to 1. With time 1 the third argument is 3.
                    float offsetY = 433;
                    int time = GamePlayer.SharedInstance.TearYouDownCount + 1;
                    time = time > 1 ? 1 : time;
                    offsetY = 0;
                    FingerTipMgr.Instance.RandomTimeOpenFingerTipUI(time, new Vector3(0, -offsetY, 0), 3 * time,
                        QTECallBack);

                    IsShowSpellsBtn(false);
                    SkillBtnMgr.Instance.CloseIngameBtnMainUI();
                }
                else
                {
                    FingerTipMgr.Instance.CloseFingerTipUI();
                }
            }
        }
    }
    /// <summary>
    /// isAllow true means the player beat the QTE: the guide flag clears, the first tear NPC is
    /// marked TearFailed, the player moves to the chosen side, and item 6 (which awards 1000
    /// points) slides in. False leaves the guide flag set and marks the NPC as the winner.
    /// </summary>
    private void QTECallBack(bool isAllow)
    {
        if (isAllow)
        {
            GameController.SharedInstance.IsGuideingAvoidTearCard = false;
            if ((TearYouNPCPlayer.QueuedTearYouNPCPlayers != null) && (TearYouNPCPlayer.QueuedTearYouNPCPlayers.Count > 0))
            {
                TearYouNPCPlayer.QueuedTearYouNPCPlayers[0].CurrentState = TearYouNPCState.TearFailed;
            }
            if (bAvoidTearRight)
            {
                GameController.SharedInstance.MoveSubwayPosRight();
            }
            else
            {
                GameController.SharedInstance.MoveSubwayPosLeft();
            }

            ShowMoveInItem = 6;
        }
        else
        {
            if ((TearYouNPCPlayer.QueuedTearYouNPCPlayers != null) && (TearYouNPCPlayer.QueuedTearYouNPCPlayers.Count > 0))
            {
                // The NPC gets TearWinDead instead of TearWin when the player is already dead at
                // callback time.
                TearYouNPCPlayer.QueuedTearYouNPCPlayers[0].CurrentState = (GamePlayer.SharedInstance.IsDead)
                    ? TearYouNPCState.TearWinDead : TearYouNPCState.TearWin; //撕警成功
            }
        }
    }
    // 根据当前类型显示不同的提示
    public int ShowMoveInItem
    {
        // Write-only property. 0 hides both items; 1, 2, 3, 6 and 7 show the tear item; 4 and 5
        // show the box item. Any other value is stored but changes no object and schedules no
        // hide.
        set
        {
            _showMoveInItem = value;

            bool bAdd = false;
            MoveInItem item = null;
            switch (_showMoveInItem)
            {
                case 0:
                    NGUITools.SetActive(moveInItemTear.gameObject, false);
                    NGUITools.SetActive(moveInItemBox.gameObject, false);
                    break;

                case 1:
                case 2:
                case 3:
                case 6:
                case 7:
                    NGUITools.SetActive(moveInItemTear.gameObject, true);
                    NGUITools.SetActive(moveInItemBox.gameObject, false);
                    moveInItemTear.transform.localScale = mTearParam.scale;
                    MoveItem(moveInItemTear.transform, mTearParam.startX, mTearParam.endX, mTearParam.time);
                    moveInItemTear.setup(_showMoveInItem);
                    // Only values 2 and 6 carry the 1000-point award into HideMoveInItem.
                    bAdd = _showMoveInItem == 2 || _showMoveInItem == 6;
                    item = moveInItemTear;
                    break;

                case 4:
                case 5:
                    NGUITools.SetActive(moveInItemBox.gameObject, true);
                    NGUITools.SetActive(moveInItemTear.gameObject, false);
                    moveInItemBox.transform.localScale = mBoxParam.scale;
                    MoveItem(moveInItemBox.transform, mBoxParam.startX, mBoxParam.endX, mBoxParam.time);
                    moveInItemBox.setup(_showMoveInItem);
                    item = moveInItemBox;
                    break;
            }

            // Each new value cancels the pending hide and starts a fresh 3-second one, so only the
            // latest item's hide and award run. The slide coroutine from MoveItem is not
            // cancelled.
            if (_showMoveInItem != 0 && item != null)
            {
                StopCoroutine("HideMoveInItem");
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine("HideMoveInItem", new Hide_Item_Struct { mItem = item.gameObject, dWaitTime = 3.0f, bAdd = bAdd });
                }
            }
        }
    }

    /// <summary>
    /// After DEFAULT_TEAR_CARD_OUT_OF_TIME seconds, it looks up the last torn-down character id in
    /// the config. Ids 0, 1001 and 1002 are skipped, and an id missing from the config shows
    /// nothing. The tip uses NGUI [RRGGBB]...[-] colour markup around the character name.
    /// </summary>
    IEnumerator fadeOutTearedDownCard()
    {
        yield return new WaitForSeconds(DEFAULT_TEAR_CARD_OUT_OF_TIME);
        CharacterInitData charInitData = null;
        int charId = NPCPlayer.LastTearedDownCharacterId;
        if ((charId != 0) && (charId != 1001) && (charId != 1002))
        {
            LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(charId, out charInitData);
            if (charInitData != null)
            {
                string strTips = "[FE776D]恭喜获得[-] [ffff00]" + charInitData.characterName + "名牌[-] [FE776D]！[-]";
                CommonDialogMgr.Instance.OpenCommFadeOutTip(strTips);
            }
        }
    }

    /// <summary>
    /// After the wait, the item is hidden. For the award case, the verify record, the score
    /// increase and the score label update happen together so the verified total matches the shown
    /// score. The top HUD and skill button are then restored.
    /// </summary>
    IEnumerator HideMoveInItem(Hide_Item_Struct mItem)
    {
        yield return new WaitForSeconds(mItem.dWaitTime);
        NGUITools.SetActive(mItem.mItem, false);
        if (mItem.bAdd)
        {
            GainAttributeTipMgr.Instance.GainAttributeTip(eGainType.eGainType_Score, 1000);
            //撕警猴的加分验证
            ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_OtherScore, 1000);
            GamePlayer.SharedInstance.Score += 1000;
            SetScore(GamePlayer.SharedInstance.Score);
        }
        setMainUIActive(true);
        IngameUIMgr.Instance.IsShowSkillBtn(true);

        //隐藏撕警QTE后，若目前不是冲刺状态，则也应该显示技能按钮
        if (!GamePlayer.SharedInstance.PlayerFinalSprinting && !GamePlayer.SharedInstance.IsDead)
        {
            SkillBtnMgr.Instance.OpenIngameBtnMainUI(false);
        }
    }

    /// <summary>
    /// The item is first snapped to startX, keeping its y and z, so each call restarts the slide
    /// from the same place whatever its current position.
    /// </summary>
    private void MoveItem(Transform ts, float startX, float EndX, float duration)
    {
        Vector3 localPos = ts.transform.localPosition;
        localPos.x = startX;
        ts.transform.localPosition = localPos;

        Vector3 toPos = new Vector3(EndX, localPos.y, localPos.z);
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(MoveGameObject(ts, duration, toPos));
        }
    }

    /// <summary>
    /// Eases with 0.5 * (sin((f - 0.5)π) + 1), which gives 0 at f = 0, 0.5 at f = 0.5 and 1 at f =
    /// 1, slow at both ends. At 60 fps with a 0.5 s duration f rises about 0.033 per frame, taking
    /// about 30 frames. Destroying the transform mid-slide ends the loop.
    /// </summary>
    private IEnumerator MoveGameObject(Transform trans, float duration, Vector3 toPos)  //(移动时间，离开位置)
    {
        if (trans != null)
        {
            Vector3 fromPos = trans.localPosition;
            float factor = 0;
            while (factor < 1 && trans != null)
            {
                factor += Time.deltaTime / duration;
                factor = Mathf.Clamp01(factor);
                trans.localPosition = Vector3.Lerp(fromPos, toPos, 0.5f * (Mathf.Sin((factor - 0.5f) * Mathf.PI) + 1f));
                yield return null;
            }

            if (trans != null)
            {
                // The final snap places the item exactly at toPos after the last eased step.
                trans.localPosition = toPos;
            }
        }
    }
    #endregion

    #region buttonSelect(任何前面的玩法需要回到暂停-返回 、退出、重新开始（不在键盘返回键里面处理）)
    /// <summary>
    /// Does nothing when isOK is false. Otherwise it ends the run: it restores timeScale to 1,
    /// clears tutorial ids, ends the game, unpauses animations, resets the camera, and removes
    /// flying coins, drop items and the first tear NPC before closing the HUD. It then opens the
    /// next screen according to the play mode.
    /// </summary>
    private void CommonDialogCallBack(bool isOK)
    {
        if (isOK)
        {
            Time.timeScale = 1.0f;
            if (GameController.SharedInstance.IsMineTutoriailMode)
            {
                GameController.SharedInstance.TutorialMineID = -1;
                GameController.SharedInstance.TutorialMineSegmentID = 0;
            }
            GameController.SharedInstance.IsMineTutoriailMode = false;

            if (GameController.SharedInstance.IsTutorialMode)
            {
                GameController.SharedInstance.TutorialID = -1;
                GameController.SharedInstance.TutorialSegmentID = 0;
            }

            // LosePower and IsGameOver are set before doEndGame(0, false) runs.
            GameController.SharedInstance.LosePower();
            GameController.SharedInstance.IsGameOver = true;
            GameController.SharedInstance.doEndGame(0, false);

            if (GameController.SharedInstance.Monkey != null)
            {
                GameController.SharedInstance.Monkey.doUnPauseAnimation();
            }

            GameCamera.SharedInstance.doUnPauseAnimation();
            GamePlayer.SharedInstance.Hold = true;
            GameCamera.SharedInstance.Reset();

            GameController.SharedInstance.IsGameStarted = false;
            GameController.SharedInstance.RemoveFlyCoins();
            DropItem.RemoveFlyDropItem();
            GainAttributeTipMgr.Instance.CloseAllItem();

            // Only the first queued tear NPC is unspawned, and only if that entry is not null.
            if (TearYouNPCPlayer.QueuedTearYouNPCPlayers.Count > 0 && TearYouNPCPlayer.QueuedTearYouNPCPlayers[0] != null)
            {
                TearYouNPCPlayer.QueuedTearYouNPCPlayers[0].unSpawn();
            }
            CloseIngameMainUI();

            // Endless mode goes to the PK page route in PVP, reporting -1 to PVPLogic and setting
            // the shop's back callback, and to character select otherwise. Boss mode resets the
            // boss and goes to character select. Fuben mode refreshes the level state and opens
            // the level map. Other modes open no screen here.
            if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless) //无尽模式
            {
                if (GamePlayer.SharedInstance.mIsPVP)
                {
                    //退出 pvp 对战的结束  -1 判负
                    ISingleton<PVPLogic>.Instance.OnExitGame(-1, 0);
                    PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PkPage.Instance.Open;
                }
                else
                {
                    WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
                }
            }
            else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
            {
                BossManager.Instance.Reset();
                WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
            }
            else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
            {
                GameLevelMgr.SharedInstance.UpdateLevelState();
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
                PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;
            }
            // Cleared only after the mode branch above, which reads mIsPVP to choose the PVP
            // route.
            GamePlayer.SharedInstance.mIsPVP = false;// 无论何时退出 恢复 是否为pvp　玩法


            //此处由于变身动画播放途中可以暂停结束游戏，所以做隐藏动画效果
            IngameUIMgr.Instance.CloseTipsUI();
            //防止变身动画播放途中可以暂停，调用者CharacterMana不会被重置
            SkillBtnMgr.Instance.CloseIngameBtnMainUI();
        }
    }

    // 退出按钮
    private void OnClickExitBtn(GameObject go)
    {
        // Skips the confirmation dialog and ends the run immediately by passing true.
        CommonDialogCallBack(true);
    }

    //安卓版废弃
    private void OnClickMenuBtn(GameObject go)
    {
        // Opens the confirmation dialog and subscribes CommonDialogCallBack to its click delegate,
        // so the run ends only if the dialog reports OK.
        CommonDialogMgr.Instance.OpenCommonDialogUI(StringZh.Txt("MyCommonDialogTip_1"));
        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += CommonDialogCallBack;
    }

    // 重新开始游戏按钮
    private void OnRestartGame(GameObject go)
    {
        // Resets time scale, tutorial ids, animations and camera like the exit path, but calls
        // OnRestartClickedUI instead of doEndGame, then hides the pause panel and countdown before
        // closing the HUD.
        Time.timeScale = 1.0f;
        if (GameController.SharedInstance.IsTutorialMode)
        {
            GameController.SharedInstance.TutorialID = -1;
            GameController.SharedInstance.TutorialSegmentID = 0;
        }

        if (GameController.SharedInstance.Monkey != null)
        {
            // 恢复动画
            GameController.SharedInstance.Monkey.doUnPauseAnimation();
        }

        GameCamera.SharedInstance.doUnPauseAnimation();
        GamePlayer.SharedInstance.Hold = true;
        GameCamera.SharedInstance.Reset();

        GameController.SharedInstance.OnRestartClickedUI();

        SetUIPauseGameState(false);
        SetWaitGameCountDown(-1);

        CloseIngameMainUI();
    }

    private void OnClickPauseGameBtn(GameObject go)
    {
        PauseGame();
    }

    // 点击游戏继续按钮
    private void OnClickUnPauseGameBtn(GameObject go)
    {
        // Returning early when not paused means the Close and Return buttons cannot unpause twice.
        if (!GameController.SharedInstance.IsPaused)
        {
            return;
        }
        if (mCenterPanel != null)
        {
            NGUITools.SetActive(mCenterPanel.gameObject, false);
        }

        GameController.SharedInstance.OnUnPauseClickedUI();
    }

    //点击分享
    private void OnClickShareBtn(GameObject go)
    {
        // Passes this HUD's GameObject to the share manager.
        ShareManager.Instance.OpenOnPause(gameObject);
    }

    // 设置为暂停游戏状态
    public void SetUIPauseGameState(bool isPause)
    {
        // The pause button is visible exactly when not paused and the centre panel exactly when
        // paused. The backdrop is refreshed last so it follows the centre panel's new state.
        if (mPauseGameBtn != null)
        {
            NGUITools.SetActive(mPauseGameBtn, !isPause);
        }

        if (mCenterPanel != null)
        {
            NGUITools.SetActive(mCenterPanel.gameObject, isPause);
            if (isPause)
            {
                // Share is hidden on the operator version or when GlobalConfig.closeShare is set.
                // The exit and return buttons are then moved to x = -104 and x = 104 to fill the
                // space, and this class never moves them back.
                NGUITools.SetActive(shareButton, !SkyNet.IsOperatorVersion() && !GlobalConfig.closeShare);
                if (SkyNet.IsOperatorVersion() || GlobalConfig.closeShare)
                {
                    Vector3 exitButtonPos = mExitButton.transform.localPosition;
                    exitButtonPos.x = -104;
                    mExitButton.transform.localPosition = exitButtonPos;
                    Vector3 returnButtonPos = mReturnButton.transform.localPosition;
                    returnButtonPos.x = 104;
                    mReturnButton.transform.localPosition = returnButtonPos;
                }
            }
        }
        updateBgState();
    }

    //遇到撕警、爽翻，500米前或安全区 - 等待时间
    public void SetWaitGameCountDown(int number)
    {
        // -1, or a missing label, hides the countdown. Only 1 to 3 are displayed: 0 or 4 and above
        // also hide it and disable the label. For example, 2 shows "2" at scale 1.1.
        if ((mWaitGameCountDownSprite == null) || (number == -1))
        {
            NGUITools.SetActive(mWaitGmaeObj, false);
            updateBgState();
            return;
        }
        if (number <= 0 || number >= 4)
        {
            mWaitGameCountDownSprite.enabled = false;
            NGUITools.SetActive(mWaitGmaeObj, false);
            updateBgState();
            return;
        }
        mWaitGameCountDownSprite.enabled = true;
        NGUITools.SetActive(mWaitGmaeObj, true);
        // Concatenating with string.Empty converts the int to its decimal text.
        mWaitGameCountDownSprite.text = number + string.Empty;

        float fAnimationScale = 1.1f;
        mWaitGameCountDownSprite.transform.localScale = new Vector3(fAnimationScale, fAnimationScale, fAnimationScale);
        updateBgState();
    }

    /// <summary>
    /// The black backdrop mirrors mCenterPanel.activeInHierarchy unless bForceShow is true; it is
    /// skipped when mHeiDi is unassigned.
    /// </summary>
    private void updateBgState(bool bForceShow = false)
    {
        if (mHeiDi != null)
        {
            NGUITools.SetActive(mHeiDi, (bForceShow ? true : mCenterPanel.activeInHierarchy));
        }
    }

    /// <summary>
    /// Last value passed to SetScore; OpenIngameMainUI compares it with the best score to decide
    /// whether to show the high-score container.
    /// </summary>
    public int currentScore = 0;   //当前的分数
    public void SetCoin(int coin)
    {

        mCoinNumberPicControl.SetNum(coin, eNumState.eNumState_Coin, true, true);
    }

    /// <summary>
    /// Below the endless best score, the gap is shown; for example, a best of 5000 and a score of
    /// 3200 shows 1800. At or above the best, both the container and the gap are hidden.
    /// </summary>
    public void SetScore(int score)
    {
        currentScore = score;
        mScoreNumberPicControl.SetNum(score, eNumState.eNumState_Score, false, true);

        //如果超过最高分，则显示如上图，1000米，+1000  小于最高分显示如下图
        if (score < GameProfile.SharedInstance.Player.endlessBestScore)
        {
            // The container is turned on only in non-PVP Endless mode, but the gap number is
            // activated and updated in every mode while the score is below the best.
            if (!GamePlayer.SharedInstance.mIsPVP && GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless)
                NGUITools.SetActive(mHighestScoreContainer.gameObject, true);

            NGUITools.SetActive(mHighestScoreNumberPicControl.gameObject, true);
            mHighestScoreNumberPicControl.SetNum(GameProfile.SharedInstance.Player.endlessBestScore - score, eNumState.eNumState_Score, false, true);
        }
        else
        {
            NGUITools.SetActive(mHighestScoreContainer.gameObject, false);
            NGUITools.SetActive(mHighestScoreNumberPicControl.gameObject, false);
        }
    }

    /// <summary>
    /// Called every frame from Update with the truncated distance.
    /// </summary>
    public void SetDistance(int distance)
    {
        mDistanceNumberPicControl.SetNum(distance, eNumState.eNumState_Distance, false, true);
    }
    #endregion

    #region PlayerBlood
    /// <summary>
    /// The blood and head calls are ignored while this object is inactive, so mHeadControl is only
    /// touched when the HUD is visible.
    /// </summary>
    public void UpdataPlayerBlood()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        mHeadControl.UpdataHeadControl();
    }

    public void ShowBloodTipEff()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        mHeadControl.ShowBloodEff();
    }

    public void CloseBloodTipEff()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        mHeadControl.CloseBloodEff();
    }

    public void UpdataPickDropItemNum()
    {
    }
    #endregion

    #region PropCountDown
    /// <summary>
    /// Resources path of the prefab that InstanceItem instantiates for each prop countdown row.
    /// </summary>
    private const string g_ItemPath = "UI/PELRIMEXPropCountDownItem";

    /// <summary>
    /// Pool of countdown rows; ShowPropEffectsUI reuses entries, and the list's size sets each new
    /// row's height.
    /// </summary>
    private List<PELRIMEXPropCountDownItem> mPELRIMEXPropCountDownItem = new List<PELRIMEXPropCountDownItem>();
    /// <summary>
    /// Vertical spacing between rows: the n-th created row sits at y = n × 100 under
    /// mPropCountDownRoot.
    /// </summary>
    private const float g_ItemOffsetY = 100.0f;
    #endregion

    #region PropSpellsOperation
    private bool _bShowWithSpt = true;
    /// <summary>
    /// SPELLS_MAX means the character has no spell; InitSpellsBtnUI sets a real type and ResetData
    /// restores SPELLS_MAX.
    /// </summary>
    private CHARACTER_SPELLS_TYPE ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_MAX;
    /// <summary>
    /// Set when an effect spell is cast; ResetSpellsData restarts the cooldown only while it is set
    /// and the ending bonus matches the spell.
    /// </summary>
    private bool bIsPerformSpells = false;
    /// <summary>
    /// While true, Update advances the cooldown; it is cleared when the cooldown completes and set
    /// again when the cooldown restarts.
    /// </summary>
    private bool bIsSpellsExist = false;
    /// <summary>
    /// Set only when InitSpellsBtnUI finds a spell; IsShowSpellsBtn will not show the button
    /// without it.
    /// </summary>
    private bool bIsShowSkillBtn = false;
    //记录当前技能的时效
    private float fSpellsDuration = 30.0f;
    /// <summary>
    /// Seconds of cooldown elapsed; it is compared against fSpellsDuration in Update.
    /// </summary>
    private float fTimeSinceSpellsStart = 0f;

    #region TearMonkeyOperation

    /// <summary>
    /// Clears spell state and hides the slide-in items and tear tips. fSpellsDuration is kept,
    /// because InitSpellsBtnUI reloads it from config.
    /// </summary>
    public void ResetData()
    {
        ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_MAX;
        bIsPerformSpells = false;
        bIsSpellsExist = false;
        bIsShowSkillBtn = false;
        fTimeSinceSpellsStart = 0.0f;

        NGUITools.SetActive(moveInItemBox.gameObject, false);
        NGUITools.SetActive(moveInItemTear.gameObject, false);
        NGUITools.SetActive(tearTips.gameObject, false);
    }

    /// <summary>
    /// bTrigger becomes true for every owned spell type and stays false when ownPropType is
    /// SPELLS_MAX. On a trigger the button is disabled and the slot emptied until the cooldown
    /// refills it.
    /// </summary>
    private void OnClickReleaseSkillBtn(GameObject go)
    {
        bool bTrigger = false;
        SpellsCrateProp(ref bTrigger);
        if (bTrigger)
        {
            UpdateSpellsBtnUI(false);
        }
    }
    #endregion

    //游戏中
    public void PauseGame()
    {
        // Pausing is refused when already paused, when the level has ended, or while either newbie
        // guide is on screen.
        if (GameController.SharedInstance.IsPaused || GameLevelMgr.SharedInstance.IsLevelEnd || IsShowFatWomanNewbieGuide || IsShowTiTongNewbieGuide)   //在吃货新手引导完后 暂停后游戏直接结束BUG
        {
            return;
        }
        // in game play scene, show ingame UI
        if (!gameObject.active)
        {
            // The HUD is opened first because OpenIngameMainUI resets the pause state to unpaused;
            // SetUIPauseGameState(true) below then overrides that.
            OpenIngameMainUI();
        }
        GameController.SharedInstance.OnPauseClickedUI();
        SetUIPauseGameState(true);
        AudioManager.SharedInstance.PauseAudio();
    }
    //游戏中
    public void UnPauseGame()
    {
        // Ignored when the game is not paused; otherwise it resumes through GameController and
        // hides the pause panel.
        if (!GameController.SharedInstance.IsPaused)
        {
            // game not pause, don't show
            return;
        }

        GameController.SharedInstance.OnUnPauseClickedUI();
        SetUIPauseGameState(false);
    }

    #region PropsTipTrack
    /// <summary>
    /// Ignored while the HUD is inactive. The sprite is named from the appear object, and
    /// MakePixelPerfect resizes it to that sprite's native size before the panel shows.
    /// </summary>
    public void SetTipTrack(eAppearObject apearObj)
    {
        if (!gameObject.activeSelf)
            return;

        string apear = TipContentMgr.GetStringAppearObject(apearObj);
        // Concatenating with string.Empty turns a null name into an empty one.
        mTipTrackSprite.spriteName = string.Empty + apear;
        mTipTrackSprite.MakePixelPerfect();
        mTipsTrackPanel.ShowPanel();
    }

    public void FadeOutTipTrack()
    {
        mTipsTrackPanel.StartFadeOutPanel();
    }
    #endregion

    #region MainUIOpenAndClose
    /// <summary>
    /// Resets the whole HUD for a run. It activates the object and refreshes the coin, pause,
    /// countdown, blood and skill displays, then decides which score widgets show for the mode. It
    /// also applies a start-of-run sprint prop once per player flag, and opens the target progress
    /// UI in Fuben mode.
    /// </summary>
    public void OpenIngameMainUI()
    {
        NGUITools.SetActive(gameObject, true);
        DropCoinMgr.TryOpenDropCoinIngameUI();

        SetCoin(GamePlayer.SharedInstance.CoinCountTotal);
        setMainUIActive(true); //IngameMainUI显示了
        SetUIPauseGameState(false);
        SetWaitGameCountDown(-1);
        UpdataPlayerBlood();
        UpdataPickDropItemNum();
        InitSpellsBtnUI();  //如果存在角色的特性技能，初始化技能按钮
        mTipsTrackPanel.ClosePanel();

        // The container shows only in non-PVP Endless mode with a positive bestScore and
        // currentScore below it; SetScore compares against endlessBestScore instead.
        mHighestScoreContainer.SetActive(!GamePlayer.SharedInstance.mIsPVP && GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless && GameProfile.SharedInstance.Player.bestScore > 0 && currentScore < GameProfile.SharedInstance.Player.bestScore);
        // Score and distance readouts are hidden in Boss mode and shown in every other mode.
        mScoreNumberPicControl.gameObject.SetActive(!(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss));
        mDistanceNumberPicControl.gameObject.SetActive(!(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss));

        mHeadControl.UpdataCharacterHead();
        ShowMoveInItem = 0;


        // A best-score character id below 1000 uses the fixed "Face1001" sprite. Otherwise a
        // non-zero theme takes its icon from the theme config, and a zero theme builds "Face" plus
        // the character's ranking head id. Both dictionary indexers throw if the key is missing.
        if (GameProfile.SharedInstance.Player.bestScoreCharacterId < 1000)
        {
            // 成为怪兽的历史最高分
            mHighScoreShortHead.spriteName = "Face1001";
        }
        else
        {
            int headResId;
            if (GameProfile.SharedInstance.Player.bestScoreCharacterTheme != 0)
            {
                //表示是属于皮肤类型的角色怪兽，从皮肤配置表里面取相应的图标  最高分里面的角色标签图标设置
                mHighScoreShortHead.spriteName = LoadConfigMgr.Instance.mCharacterThemeConfigData[GameProfile.SharedInstance.Player.bestScoreCharacterTheme].strIcon;
            }
            else
            {
                headResId = LoadConfigMgr.Instance.mDicCharaterInitData[GameProfile.SharedInstance.Player.bestScoreCharacterId].nRankingHeadID;
                mHighScoreShortHead.spriteName = "Face" + headResId;
            }
        }

        //属性结束
        foreach (PELRIMEXPropCountDownItem item in mPELRIMEXPropCountDownItem)
        {
            // Rows are deactivated and then forgotten by the list, but their objects stay under
            // mPropCountDownRoot. New rows therefore start again at y = 0.
            NGUITools.SetActive(item.gameObject, false);
        }
        mPELRIMEXPropCountDownItem.Clear();

        // IsTipStartSprint makes the prewar sprint apply at most once per player, even if the HUD
        // is opened again later.
        if (!GamePlayer.SharedInstance.IsTipStartSprint)
        {
            GamePlayer.SharedInstance.IsTipStartSprint = true;

            //判断对局翻牌得到的冲刺道具是否生效

            bool bValidBeginSort = false;
            bool bValidStartQuicknessSprint = false;
            GamePlayer.SharedInstance.bPrewarPropsStates.TryGetValue(PrewarPropEffectType.BeginSprint, out bValidBeginSort);
            GamePlayer.SharedInstance.bPrewarPropsStates.TryGetValue(PrewarPropEffectType.StartQuicknessSprint, out bValidStartQuicknessSprint);

            // If both sprint props are active, the quickness variant wins; the other remains
            // flagged in bPrewarPropsStates.
            if (bValidBeginSort || bValidStartQuicknessSprint)
            {
                PrewarPropEffectType effectType = (bValidStartQuicknessSprint) ?
                    PrewarPropEffectType.StartQuicknessSprint : PrewarPropEffectType.BeginSprint;

                PrewarPropType propType = (bValidStartQuicknessSprint) ?
                    PrewarPropType.StartQuickness_Sprint : PrewarPropType.Start_Sprint;

                // The chosen effect is marked spent before it is applied, and one prop of that
                // type is deducted below.
                GamePlayer.SharedInstance.bPrewarPropsStates[effectType] = false;

                PlayerStats ownerStats = GameProfile.SharedInstance.Player;
                if (ownerStats != null)
                {
                    ownerStats.ChangePropsCount((int)propType, -1);

                    // The config value is used as a boost distance. The countdown duration derives
                    // from it: for example, 500 ÷ a max run velocity of 25 gives 20, which then
                    // goes through PropTimeliness.
                    float distance = ownerStats.mPrewarPropsDataMgr.PrewarPropsEffectValue(effectType);
                    //此处要拿奖励值来判断
                    GamePlayer.SharedInstance.StartBoost(distance, 4f, 50.0f);

                    if (propType == PrewarPropType.Start_Sprint)
                    {
                        IngameUIMgr.Instance.OpenSpecialTipUI(eSpecialTip.eSpecialTip_StartSprint);
                    }
                    else if (propType == PrewarPropType.StartQuickness_Sprint)
                    {
                        IngameUIMgr.Instance.OpenSpecialTipUI(eSpecialTip.StartQuickness_Sprint);
                    }

                    float tmpVelocity = distance / GamePlayer.SharedInstance.getModfiedMaxRunVelocity();
                    float tmpDuration = GamePlayer.SharedInstance.PropTimeliness(ePropFuctionType.ePropFuctionType_Boost, tmpVelocity);
                    //此处的Vacnum显示还是为了用直接识别类型来显示属性
                    ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Boost, PrizeGoodsType.PrizeGoods_Prop, (int)propType, tmpDuration);
                }
            }
        }

        //BOSSUI
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            // Only Fuben mode shows the level's target progress UI.
            int levelId = GameLevelMgr.SharedInstance.LevelToPlay;
            IngameUIMgr.Instance.OpenTargetProgressUI(levelId);
        }

        NGUITools.SetActive(mEnemyShowItem, false);
    }

    /// <summary>
    /// Closes the related IngameUIMgr panels before deactivating this object; deactivation also
    /// runs OnDisable, which resets the quiz.
    /// </summary>
    public void CloseIngameMainUI()
    {
        IngameUIMgr.Instance.CloseTargetProgressUI();
        IngameUIMgr.Instance.CloseComboMainUI();
        IngameUIMgr.Instance.CloseTutorialUI();
        IngameUIMgr.Instance.CloseLevelRunProgressBar();
        NGUITools.SetActive(gameObject, false);

        // Cancels a pending Invoke of that method name if one is scheduled on this component.
        if (IsInvoking("OutTopScreenDianceMeter"))
        {
            CancelInvoke("OutTopScreenDianceMeter");
        }
    }
    #endregion

    #region skillButttonOperation
    /// <summary>
    /// The first owned spell in this fixed order wins. Its number is used as the icon's sprite
    /// name, and the last two types share sprite 4002. ownPropType is not cleared here, so a value
    /// left from an earlier run stays unless ResetData ran first.
    /// </summary>
    public void InitSpellsBtnUI()
    {
        //根据角色选择技能按钮icon
        CharacterStats charStats = GameProfile.SharedInstance.GetActiveCharacter();

        if (charStats.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_GET_MAGNET))
        {
            ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_GET_MAGNET;
            mSpellsItemIcon.spriteName = string.Empty + 2001;
        }
        else if (charStats.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_GET_SHIELD))
        {
            ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_GET_SHIELD;
            mSpellsItemIcon.spriteName = string.Empty + 2006;
        }
        else if (charStats.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_GET_SPRINT))
        {
            ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_GET_SPRINT;
            mSpellsItemIcon.spriteName = string.Empty + 2004;
        }
        else if (charStats.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_GET_SUPERSHOES))
        {
            ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_GET_SUPERSHOES;
            mSpellsItemIcon.spriteName = string.Empty + 2005;
        }
        else if (charStats.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_SPRINT))
        {
            ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_SPRINT;
            mSpellsItemIcon.spriteName = string.Empty + 4001;
        }
        else if (charStats.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_CLEAROBS))
        {
            ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_CLEAROBS;
            mSpellsItemIcon.spriteName = string.Empty + 4002;
        }
        else if (charStats.IsOwnSpells(CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_SHOT))
        {
            ownPropType = CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_SHOT;
            mSpellsItemIcon.spriteName = string.Empty + 4002;
        }

        // Any type other than SPELLS_MAX starts the cooldown at once; fTimeSinceSpellsStart keeps
        // whatever value it had, which is 0 after ResetData.
        if (ownPropType != CHARACTER_SPELLS_TYPE.SPELLS_MAX)  //说明有属性技能，且此枚举里面没有对应的最大值
        {
            bIsSpellsExist = true;
            bIsShowSkillBtn = true;
        }

        if (bIsSpellsExist)
        {
            CharacterSpellsData outData = null;
            if (LoadConfigMgr.Instance.mDicCharacterSpellsData.TryGetValue(ownPropType, out outData))
            {
                // Cooldown length comes from spellsFunctionValue; if the type is missing from the
                // config, the previous value (30 by default) is kept.
                fSpellsDuration = outData.spellsFunctionValue;
            }

            NGUITools.SetActive(mReleaseSkillBtn, true);
            // The button is visible but disabled until Update completes the first cooldown and
            // enables it.
            mReleaseSkillBtn.GetComponent<UIButton>().isEnabled = false;
            NGUITools.SetActive(mSkillFullUI, false);
        }
        else
        {
            NGUITools.SetActive(mReleaseSkillBtn, false);
        }
    }

    //控制显示技能按钮
    public void IsShowSpellsBtn(bool bIshow)
    {
        // The button shows only when the character has a spell and bIshow is true; every other
        // case hides it.
        if (bIsShowSkillBtn && bIshow == true)
        {
            NGUITools.SetActive(mReleaseSkillBtn, true);
        }
        else
        {
            NGUITools.SetActive(mReleaseSkillBtn, false);
        }
    }

    //当关卡结束时禁止断后按钮按钮
    public void CloseReleaseSkillBtnOnLevelEnd()
    {
        // Hides the release button only if it is currently active.
        if (mReleaseSkillBtn.activeSelf)
        {
            NGUITools.SetActive(mReleaseSkillBtn, false);
        }
    }
    #endregion

    #region PropButtonAndEffectOperation
    /// <summary>
    /// An existing row with the same function type is reused, active or not, so a repeated prop
    /// restarts its timer instead of adding a row. Otherwise the first inactive row is reused, and
    /// only then is a new one instantiated.
    /// </summary>
    public void ShowPropEffectsUI(ePropFuctionType funcType, PrizeGoodsType goodsType, int goodsID, float countDownTime)
    {
        PELRIMEXPropCountDownItem targetItem = null;
        targetItem = mPELRIMEXPropCountDownItem.Find((PELRIMEXPropCountDownItem data) =>
            {
                return data.mFunctionType == funcType;
            });


        if(targetItem == null)
        {
            foreach(PELRIMEXPropCountDownItem item in mPELRIMEXPropCountDownItem)
            {
                if(!NGUITools.GetActive(item.gameObject))
                {
                    targetItem = item;
                    break;
                }
            }
        }

        if(targetItem == null)
        {
            targetItem = InstanceItem();
        }

        targetItem.OpenPELRIMEXPropCountDownItem(funcType, goodsType, goodsID, countDownTime);
    }

    /// <summary>
    /// Closes every pooled row without removing it from the list; null entries are skipped.
    /// </summary>
    public void HidePropEffectsUI()
    {
        foreach(PELRIMEXPropCountDownItem item in mPELRIMEXPropCountDownItem)
        {
            if(item != null)
            {
                item.ClosePELRIMEXPropCountDownItem();
            }
        }
    }

    /// <summary>
    /// Parents the new row under mPropCountDownRoot, then sets its local position, rotation and
    /// scale explicitly. The rows stack by list size: 0, 100, 200 and so on. If the prefab lacks
    /// the component, it logs, returns null and leaves the list unchanged.
    /// </summary>
    private PELRIMEXPropCountDownItem InstanceItem()
    {
        GameObject item = Instantiate(Resources.Load(g_ItemPath)) as GameObject;
        item.transform.parent = mPropCountDownRoot;
        item.transform.localPosition = new Vector3(0.0f, mPELRIMEXPropCountDownItem.Count * g_ItemOffsetY, 0.0f);
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = Vector3.one;
        PELRIMEXPropCountDownItem result = item.GetComponent<PELRIMEXPropCountDownItem>();
        if(result == null)
        {
            UnityEngine.Debug.LogError("not find item path = UI/PELRIMEXPropCountDownItem");
        }
        else
        {
            mPELRIMEXPropCountDownItem.Add(result);
        }
        return result;
    }

    /// <summary>
    /// progressValue is an NGUI fill amount from 0 (empty) to 1 (full); Update passes elapsed ÷
    /// duration.
    /// </summary>
    public void UpdateSkillSlotsProcess(float progressValue)
    {
        mSlotsProcess.fillAmount = progressValue;
    }

    /// <summary>
    /// True enables the button, shows the full-slot effect and fills the slot; false disables,
    /// hides and empties them.
    /// </summary>
    public void UpdateSpellsBtnUI(bool isCanTrigger)
    {
        if (isCanTrigger == true)
        {
            mReleaseSkillBtn.GetComponent<UIButton>().isEnabled = true;
            NGUITools.SetActive(mSkillFullUI, true);
            mSlotsProcess.fillAmount = 1.0f;
        }
        else
        {
            mReleaseSkillBtn.GetComponent<UIButton>().isEnabled = false;
            NGUITools.SetActive(mSkillFullUI, false);
            mSlotsProcess.fillAmount = 0.0f;
        }

    }

    /// <summary>
    /// Casts the spell for ownPropType and sets TriggerSpells for every handled type. The effect
    /// types set bIsPerformSpells and rely on ResetSpellsData to restart the cooldown, while
    /// SPELLS_SECONDD_SHOT restarts it here.
    /// </summary>
    private void SpellsCrateProp(ref bool TriggerSpells)
    {
        switch (ownPropType)
        {
            case CHARACTER_SPELLS_TYPE.SPELLS_GET_MAGNET:
                {
                    bIsPerformSpells = true;
                    TriggerSpells = true;
                    //道具窗口计时
                    PropBaseData propData = PropDataMgr.Instance.GetPropBaseData(2001);
                    // A missing prop config only logs; the duration then falls back to its
                    // default, 5 s here.
                    if (propData == null)
                    {
                        Debug.LogError("error====================================无道具ID=" + 2001);
                    }
                    float tmpDuration = 5.0f;
                    if (propData != null)
                    {
                        // The config value is stored scaled by 10000; for example, 80000 becomes
                        // 8.0 seconds.
                        tmpDuration = propData.nPropFunctionValue * 1.0f / 10000;
                    }
                    //磁铁带来的金币效果
                    GamePlayer.SharedInstance.StartVacuum(tmpDuration);
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false);

                    float modifiedDuration = GamePlayer.SharedInstance.PropTimeliness((ePropFuctionType)(propData.nPropFunctionType), tmpDuration);
                    IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Vacuum, PrizeGoodsType.PrizeGoods_Item,
                        (int)propData.nPropID, modifiedDuration);// 屏幕出现图标
                }
                break;
            case CHARACTER_SPELLS_TYPE.SPELLS_GET_SHIELD:
                {
                    bIsPerformSpells = true;
                    TriggerSpells = true;
                    //道具窗口计时
                    PropBaseData propData = PropDataMgr.Instance.GetPropBaseData(2006);
                    if (propData == null)
                    {
                        Debug.LogError("error====================================无道具ID=" + 2006);
                    }
                    // The shield takes the config value as an int, falling back to 1. The
                    // countdown row instead uses the profile's shield duration boost passed
                    // through PropTimeliness.
                    int tmpDuration = 1;
                    if (propData != null)
                    {
                        tmpDuration = propData.nPropFunctionValue;
                    }
                    //护盾的生成
                    GamePlayer.SharedInstance.StartShield(tmpDuration);
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false);

                    float modifiedDuration = GamePlayer.SharedInstance.PropTimeliness((ePropFuctionType)(propData.nPropFunctionType),
                        GameProfile.SharedInstance.GetShieldDurationBoost());
                    IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Shield,
                        PrizeGoodsType.PrizeGoods_Item, propData.nPropID, modifiedDuration);
                }
                break;
            case CHARACTER_SPELLS_TYPE.SPELLS_GET_SPRINT:
                {
                    bIsPerformSpells = true;
                    TriggerSpells = true;
                    //道具窗口计时
                    PropBaseData propData = PropDataMgr.Instance.GetPropBaseData(2004);
                    if (propData == null)
                    {
                        Debug.LogError("error====================================无道具ID=" + 2004);
                    }
                    // This value is a boost distance, 500 by default. The row's duration divides
                    // it by the max run velocity: 500 ÷ 25 gives 20 before PropTimeliness.
                    float tmpDuration = 500.0f;
                    if (propData != null)
                    {
                        tmpDuration = propData.nPropFunctionValue;
                    }
                    //冲刺持续时间
                    GamePlayer.SharedInstance.StartBoost(tmpDuration, 4f, 50.0f);
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false);

                    float tmpVelocity = (tmpDuration) / GamePlayer.SharedInstance.getModfiedMaxRunVelocity();
                    float modifiedDuration = GamePlayer.SharedInstance.PropTimeliness((ePropFuctionType)(propData.nPropFunctionType), tmpVelocity);
                    IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Boost, PrizeGoodsType.PrizeGoods_Item, (int)propData.nPropID, modifiedDuration);
                }
                break;
            case CHARACTER_SPELLS_TYPE.SPELLS_GET_SUPERSHOES:
                {
                    bIsPerformSpells = true;
                    TriggerSpells = true;
                    //飘飘鞋窗口计时
                    PropBaseData propData = PropDataMgr.Instance.GetPropBaseData(2005);
                    if (propData == null)
                    {
                        Debug.LogError("error====================================无道具ID=" + 2005);
                    }
                    // Same 10000 scaling as the magnet, with a 5 s default.
                    float tmpDuration = 5.0f;
                    if (propData != null)
                    {
                        tmpDuration = propData.nPropFunctionValue * 1.0f / 10000;
                    }
                    //飞行持续时间
                    GamePlayer.SharedInstance.StartSuperShoe(tmpDuration);
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false);

                    float modifiedDuration = GamePlayer.SharedInstance.PropTimeliness((ePropFuctionType)(propData.nPropFunctionType), tmpDuration);
                    IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_RunningShoes,
                        PrizeGoodsType.PrizeGoods_Item, propData.nPropID, modifiedDuration);

                    // The fly effect starts from the skill button's world position with
                    // isCalculate set to false.
                    OnShowShoeEffect(mReleaseSkillBtn.transform.position, false);
                }
                break;
            case CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_SPRINT:
                {
                    bIsPerformSpells = true;
                    TriggerSpells = true;
                    //道具窗口计时
                    PropBaseData propData = PropDataMgr.Instance.GetPropBaseData(2004);
                    if (propData == null)
                    {
                        Debug.LogError("error====================================无道具ID=" + 2004);
                    }

                    // Uses a fixed 10 instead of the config value: StartBoost(10, -1, 0.01)
                    // followed by a velocity of 30.
                    float tmpDuration = 10.0f;
                    //冲刺持续时间
                    GamePlayer.SharedInstance.StartBoost(tmpDuration, -1f, tmpDuration * 0.001f);

                    GamePlayer.SharedInstance.SetPlayerVelocity(30.0f, true);

                    // If a boost is already running after the cast, the cooldown restarts
                    // immediately through ResetSpellsData.
                    if (GamePlayer.SharedInstance.HasBoost)
                    {
                        ResetSpellsData(BonusItemType.Boost);
                    }

                }
                break;
            case CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_CLEAROBS:
                {
                    // bBoostNow is true when the player is not boosting, and it is passed to
                    // SiteClearing together with a range of 200. When a boost was already active,
                    // the cooldown restarts immediately.
                    bool bBoostNow = !GamePlayer.SharedInstance.HasBoost;    //此时角色是否不在冲刺状态
                    bIsPerformSpells = true;
                    TriggerSpells = true;
                    int covery = 200;
                    //清障碍物屏幕
                    GamePlayer.SharedInstance.SiteClearing(covery, bBoostNow);
                    if (!bBoostNow)
                    {
                        ResetSpellsData(BonusItemType.Boost);
                    }
                }
                break;
            case CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_SHOT:
                // The missile spell does not set bIsPerformSpells; it restarts the cooldown at
                // once and fires.
                fTimeSinceSpellsStart = 0.0f;
                bIsSpellsExist = true;
                TriggerSpells = true;
                // 导弹
                NewBullet.FireBullet();
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.MissileFlying, false);
                break;
        }
    }

    /// <summary>
    /// Restarts the cooldown from zero only when the ending bonus type matches this character's
    /// spell and that spell was actually cast. Boost covers the sprint, second sprint and
    /// clear-obstacles spells; the missile spell matches no type.
    /// </summary>
    public void ResetSpellsData(BonusItemType specificType)
    {
        if (specificType == BonusItemType.Vacuum)
        {
            if (ownPropType == CHARACTER_SPELLS_TYPE.SPELLS_GET_MAGNET && bIsPerformSpells == true)
            {
                bIsPerformSpells = false;
                bIsSpellsExist = true;
                fTimeSinceSpellsStart = 0.0f;
            }
        }
        else if (specificType == BonusItemType.Boost)
        {
            if (ownPropType == CHARACTER_SPELLS_TYPE.SPELLS_GET_SPRINT || ownPropType == CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_SPRINT
                || ownPropType == CHARACTER_SPELLS_TYPE.SPELLS_SECONDD_CLEAROBS)
            {
                if (bIsPerformSpells == true)
                {
                    bIsPerformSpells = false;
                    bIsSpellsExist = true;
                    fTimeSinceSpellsStart = 0.0f;
                }
            }
        }
        else if (specificType == BonusItemType.Shield)
        {
            if (ownPropType == CHARACTER_SPELLS_TYPE.SPELLS_GET_SHIELD && bIsPerformSpells == true)
            {
                bIsPerformSpells = false;
                bIsSpellsExist = true;
                fTimeSinceSpellsStart = 0.0f;
            }
        }
        else if (specificType == BonusItemType.Shoe)
        {
            if (ownPropType == CHARACTER_SPELLS_TYPE.SPELLS_GET_SUPERSHOES && bIsPerformSpells == true)
            {
                bIsPerformSpells = false;
                bIsSpellsExist = true;
                fTimeSinceSpellsStart = 0.0f;
            }
        }
    }
    #endregion
    #region PVP
    public void PVP_SetEnemyScore(int nScore)
    {

    }

    public void PVP_SetEnemyIcon(int nEnemy)
    {

    }

    #endregion

    #endregion

    #region SocialContact
    /// <summary>
    /// Guards ShowQuizWindow so a second call while the popup is up does nothing.
    /// </summary>
    public bool mIsQuizWindowPopup = false;
    /// <summary>
    /// While true, Update counts quizWindowCountdown down and updates the label.
    /// </summary>
    private bool isQuizWindowTimerOn = false;
    public QuizControl mQuizControl;

    /// <summary>
    /// Marks the popup shown, prepares and activates the quiz control, and starts the countdown
    /// from the profile value.
    /// </summary>
    public void ShowQuizWindow()
    {
        if (mIsQuizWindowPopup)
            return;

        mIsQuizWindowPopup = true;

        mQuizControl.setQuizPopup();
        mQuizControl.gameObject.SetActive(true);

        QuizWindowStartTimer();
    }

    /// <summary>
    /// The countdown length comes from GameProfile's QuizBoardClodDown on every start.
    /// </summary>
    private void QuizWindowStartTimer()
    {
        quizWindowCountdown = GameProfile.SharedInstance.QuizBoardClodDown;
        isQuizWindowTimerOn = true;
    }

    /// <summary>
    /// Hides the popup first, which also stops the timer, and then plays the ice-breaking
    /// animation.
    /// </summary>
    private void DoSomethingAfterQuizCountdown()
    {
        HideQuizWindow();
        mQuizControl.animateIceBroken();
    }

    /// <summary>
    /// Clears both popup flags and the player's answer state (answered false, answer result -1)
    /// before hiding the popup object.
    /// </summary>
    public void HideQuizWindow()
    {
        mIsQuizWindowPopup = false;
        isQuizWindowTimerOn = false;
        GamePlayer.SharedInstance.isQuizAnswered = false;
        GamePlayer.SharedInstance.isQuizAnswerWasRight = -1;

        mQuizControl.QuizPopup.SetActive(false);
    }

    /// <summary>
    /// Also clears the collision flag and hides both answer objects; the popup-on-game answer
    /// object is optional and is skipped when null.
    /// </summary>
    public void resetQuizWindow()
    {
        HideQuizWindow();
        GamePlayer.SharedInstance.isQuizStartCollisionWentThrough = false;
        if (mQuizControl.QuizAnswerObjectForPopupOnGame != null)
        {
            mQuizControl.QuizAnswerObjectForPopupOnGame.SetActive(false);
        }
        mQuizControl.QuizAnswerObjectWithIce.SetActive(false);
    }

    //混淆提问弹出板
    public Vector3 mQuizYesAnswerObjectPos = Vector3.zero;
    public Vector3 mQuizNoAnswerObjectPos = Vector3.zero;

    /// <summary>
    /// Initial value only; QuizWindowStartTimer overwrites it before each countdown.
    /// </summary>
    private float quizWindowCountdown = 6.0f;
    #endregion
    #region ButtonController(保证只有冲刺状态出现的时候不可可用，而进行暂停和进行红包时不可用)
    public void ControlCollider(bool isCanCollider)
    {
        if (isCanCollider == true)
        {
            mCancelCollider.SetActive(false);
        }
        else
        {
            mCancelCollider.SetActive(true);
        }
    }

    /// <summary>
    /// The change is deferred through a coroutine, which needs this object active, so calls made
    /// while the HUD is inactive are dropped.
    /// </summary>
    public void setMainUIActive(bool bActive)
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(WaitToSetMainUIActive(bActive));
        }
    }

    /// <summary>
    /// Waits for the end of the current frame, then toggles the top-left and top-right anchors and
    /// the combo UI together.
    /// </summary>
    IEnumerator WaitToSetMainUIActive(bool bActive)
    {
        yield return new WaitForEndOfFrame();
        NGUITools.SetActive(TopLeftAnchor, bActive);
        NGUITools.SetActive(TopRightAnchor, bActive);
        NGUITools.SetActive(IngameUIMgr.Instance.mComboMainUI.gameObject, bActive);
    }

    #region EnableOrDisable

    /// <summary>
    /// Hides the quiz popup each time the HUD becomes active, including the first time, before
    /// Start runs.
    /// </summary>
    void OnEnable()
    {
        mQuizControl.QuizPopup.SetActive(false);
    }

    /// <summary>
    /// Any deactivation, such as CloseIngameMainUI, fully resets the quiz popup and its answer
    /// objects.
    /// </summary>
    void OnDisable()
    {
        resetQuizWindow();     //直接解冻效果
    }
    #endregion
    #endregion
}
