/*
 * Shows caught mystery boxes one at a time. Open picks the box type from the play mode and starts
 * StartInitData, which sizes the container array and calls MoveToNextPrize to spawn the first box
 * under slot. The first tap, or five idle seconds counted in Update, runs HandleOpenBox, which
 * reveals the prize and grants it to the player. A later tap either hurries the box off screen
 * through SpeedUpMovePrize or moves on to the next prize. After the last prize, Close clears the
 * rewards and invokes closeCallBack. The flags bHasOpend, haveShowRealPrize,
 * haveStartSpeedUpCoroutine and waiting decide which phase a tap belongs to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MysteryBoxUIPanel : MonoBehaviour
{
    #region variable

    [SerializeField]
    private UIEventListener mFingerListener;
    [SerializeField]
    private GameObject slot;
    [SerializeField]
    private GameObject mysteryBoxPrefab;
    [SerializeField]
    private UILabel mTips;

    /// <summary>
    /// Rebuilt in StartInitData with one slot per prize. Close destroys its entries and sets it to
    /// null.
    /// </summary>
    private GameObject[] prizeContainerList;

    public System.Action closeCallBack;

    /// <summary>
    /// False while a box waits to be opened. The first tap sets it true, so later taps advance or
    /// speed up instead of opening again.
    /// </summary>
    private bool bHasOpend = false;
    private bool stopIdleAnim = false;
    
    
    
    /// <summary>
    /// StartInitData sets it to -1 so that the first pre-increment in MoveToNextPrize lands on 0.
    /// </summary>
    private int currentPrizeIndex;
    private GameObject currentMysteryItem;
    private GameObject currentOtherItem;
    private bool bRotateOtherItem = false;
    
    /// <summary>
    /// Set once per Open and passed to every RewardManager call, so counting, fetching and clearing
    /// all use the same reward list.
    /// </summary>
    private Mystery_Box_Prop.MYSTERY_BOX_TYPE type;
    /// <summary>
    /// Target of the tween that slides the opened box away after its prize is shown.
    /// </summary>
    private Vector3 _outOfScreenPosition = new Vector3(0, -1200, 0);
    private Vector3 prizeItem_start_position = new Vector3(0, -20, -700);
    private Vector3 prizeItem_idle_rotation = new Vector3(0, 720, 0);
    private const float BOX_IDLE_ANIM_SPEED = 2;
    private const float BOX_IDLE_ANIM_AMOUNT = 10;
    private const float BOX_IDLE_ANIM_END_SPEED = 20;
    private const float REMOVE_CELEBRATION_POPUP_AFTER_OPEN = 0.7f;
    private static readonly Vector3 FIRST_SLOT_POSITION = new Vector3(0, 15, -50);
    private static readonly Vector3 OTHER_SLOT_OFFSET = new Vector3(0, 0, 9370);

    #endregion
    #region system lifecycle
    void Awake()
    {
        // Subscribed once. The collider on this same listener is switched off and on later to
        // block taps during animations.
        mFingerListener.onClick += OnFingerClick;
    }

    #endregion
    #region api
    public void Open()
    {
        // The panel is activated before the coroutine starts, because Unity cannot start a
        // coroutine on an inactive object.
        NGUITools.SetActive(gameObject, true);

        // Fuben mode uses box type 2 (RewardManager keeps a level's caught boxes there); every other mode uses type 0.
        type = GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben ? Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_noraml_fuben : Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box;

        // Destroys containers left over from an earlier opening before the array is replaced.
        if (prizeContainerList != null)
        {
            for (int i = 0; i < prizeContainerList.Length; ++i)
            {
                Destroy(prizeContainerList[i]);
            }
        }
        StartCoroutine("StartInitData");
    }
    #endregion
    
    #region helper
    IEnumerator StartInitData()
    {
        yield return new WaitForEndOfFrame();
        
        // For example, a count of 3 gives a three-slot array, and prizes 0, 1 and 2 are shown in
        // turn.
        int iPrizeCount = RewardManager.getPrizeCountById(type);
        prizeContainerList = new GameObject[iPrizeCount];

        bRotateOtherItem = false;
        currentPrizeIndex = -1;
        mTips.text = string.Empty;
        MoveToNextPrize();
    }

    /// <summary>
    /// Returns false, without touching the scene, once the index passes the last prize;
    /// OnFingerClick then closes the panel. Otherwise it tears down the previous box and its 3D
    /// prize and starts StartToInitPrizeItem. With 2 prizes, successive calls give index 0 (true),
    /// 1 (true) and 2 (false).
    /// </summary>
    bool MoveToNextPrize()
    {
        ++currentPrizeIndex;

        if (currentPrizeIndex >= RewardManager.getPrizeCountById(type))
        {
            return false;
        }
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.BoxUIOpen);
        bHasOpend = false;
        if (currentMysteryItem != null)
        {
            Destroy(currentMysteryItem);
            currentMysteryItem = null;
        }
        if (currentOtherItem != null)
        {
            Destroy(currentOtherItem);
            currentOtherItem = null;
        }
        mTips.text = string.Empty;
        ThreeDUIController.Instance.ClearMysteryPrizeItem();
        StartCoroutine(StartToInitPrizeItem());
        return true;
    }

    IEnumerator StartToInitPrizeItem()
    {
        yield return new WaitForEndOfFrame();
        
        // Taps stay blocked from spawning until the fly-in has slowed, so a half-placed box can't
        // be opened.
        mFingerListener.gameObject.collider.enabled = false;
        CelebrationReward prize = RewardManager.getDataByIndex(currentPrizeIndex, type);

        currentMysteryItem = NGUITools.AddChild(slot, mysteryBoxPrefab);
		if(currentMysteryItem == null){Debug.LogError("=========currentMysteryItem");}
        currentMysteryItem.animation.Play();//播放序列动画
        
        // Only a descendant's Animation is used, because the root's animation is the sequence that
        // was just played.
        Animation childAni = GetAnimationOnlyInChild(currentMysteryItem);//我们只动模型的动画
        if (childAni != null)
        {
            // Fly runs at speed 2 for 0.37 seconds and then drops to speed 1 below.
            childAni["Fly"].speed = BOX_IDLE_ANIM_SPEED;
            childAni.Play("Fly");

        }
        NGUITools.SetLayer(currentMysteryItem, gameObject.layer);

        bRotateOtherItem = true;

        
        
        yield return new WaitForSeconds(0.37f);

        childAni["Fly"].speed = 1f;
        mTips.text = "点击打开";
        mFingerListener.gameObject.collider.enabled = true;

        // Arms the idle timer in Update, so a box left alone opens itself after 5 seconds.
        waiting = true;
        waitingDuration = 0;
    }

    /// <summary>
    /// Returns the first Animation found on a descendant, skipping one on obj itself. Returns null
    /// for a null obj or when only obj carries an Animation.
    /// </summary>
    private Animation GetAnimationOnlyInChild(GameObject obj)
    {
        if (obj == null) return null;
        Animation[] child = obj.GetComponentsInChildren<Animation>();
        foreach (var item in child)
        {
            if (item.gameObject.Equals(obj) == false) return item;
        }
        return null;
    }

    /// <summary>
    /// Clears the stored rewards and the 3D prize, hides the panel, destroys the containers, and
    /// only then calls closeCallBack.
    /// </summary>
    void Close()
    {
        RewardManager.ClearReward(type);

        // 关闭界面。
        ThreeDUIController.Instance.ClearMysteryPrizeItem();
        NGUITools.SetActive(gameObject, false);
        // 销毁所有。
        for (int i = 0; i < prizeContainerList.Length; ++i)
        {
            Destroy(prizeContainerList[i]);
        }
        prizeContainerList = null;
		if(closeCallBack != null)
		{
			closeCallBack();
		}
    }

    /// <summary>
    /// Taps are blocked for 0.53 seconds until the prize appears and is granted. About 0.3 seconds
    /// later taps are allowed again and the box tweens out. One second after that,
    /// haveShowRealPrize lets the next tap advance.
    /// </summary>
    IEnumerator HandleOpenBox()
    {
        mFingerListener.gameObject.collider.enabled = false;
        Animation ani = GetAnimationOnlyInChild(currentMysteryItem);
        // The Open clip plays only when the child animation actually has it.
        if (ani != null && ani["Open"])
        {
            ani.Play("Open");
        }
        
        currentMysteryItem.GetComponentInChildren<ParticleSystem>().Play();

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.OpenBox);
        
        yield return new WaitForSeconds(0.53f);//完整动画长度是0.7f  只播动画中间点左右过渡自然

        CelebrationReward prize = RewardManager.getDataByIndex(currentPrizeIndex, type);

        ThreeDUIController.Instance.startToShowPrizeItem(prize);
        mTips.text = prize.infos;


        // 储存结算。
        PrizeShowData item = new PrizeShowData();
        item.eGoodsType = (PrizeGoodsType)prize.itemtype;
        item.nGoodsId = prize.id;
        item.nGoodsNum = prize.amount;
        string dec = string.Empty;
        PlayerStats player = GameProfile.SharedInstance.Player;
		ItemData tItemData = null;
		// A description code is set only for coin and diamond items; other items, or pelrimex missing
		// from mDicItemData, pass an empty string.
		if(LoadConfigMgr.Instance.mDicItemData.TryGetValue(item.nGoodsId,out tItemData))
		{
        eItemType itemType = (eItemType)tItemData.nItemType;

        if (itemType == eItemType.ItemType_Coin)
        {
            dec = 6 + string.Empty;
        }
        else if (itemType == eItemType.ItemType_Diamond)
        {
            dec = 22 + string.Empty;
        }
		}
        // The award is added before the money display refreshes, so the refresh shows the new
        // balance.
        player.CommonAddAwardItem(item.eGoodsType, item.nGoodsId, item.nGoodsNum, dec);
        WndCharacterSelectUIMgr.Instance.mPlayBgMgr.UpdataPlayerMoney();
        

        yield return new WaitForSeconds(0.3f);
        mFingerListener.gameObject.collider.enabled = true;
        
        StartCoroutine(ISingleton<MyTweenManager>.Instance.MoveGameObject(currentMysteryItem.transform, REMOVE_CELEBRATION_POPUP_AFTER_OPEN, _outOfScreenPosition));

        waiting = true;
        waitingDuration = 0;
        

        yield return new WaitForSeconds(1.0f);
        // Until this is true, a tap takes the speed-up path instead of advancing.
        haveShowRealPrize = true;
    }

    /// <summary>
    /// The first tap opens the box. After that, a tap advances or closes only when the prize has
    /// been shown. An earlier tap triggers one speed-up, and further early taps return without
    /// resetting the idle timer. Update calls this with null when the timer fires.
    /// </summary>
    private void OnFingerClick(GameObject go)
    {
        if (!bHasOpend)
        {
            bHasOpend = true;
            haveShowRealPrize = false;
            haveStartSpeedUpCoroutine = false;
            StartCoroutine(HandleOpenBox());
        }
        else
        {
            if (haveShowRealPrize)
            {
                if (!MoveToNextPrize()){
                    Close();
                }
            }
            else
            {
                if (!haveStartSpeedUpCoroutine)
                {
                    // Stops every coroutine started on this component, including HandleOpenBox's
                    // pending waits and the 0.7-second exit tween, before the faster version
                    // begins.
                    StopAllCoroutines();
                    StartCoroutine(SpeedUpMovePrize());
                    haveStartSpeedUpCoroutine = true;
                }
                else
                {
                    return;
                }
            }
        }
        // Each handled tap disarms the idle timer; the next coroutine phase arms it again.
        waiting = false;
        waitingDuration = 0;
    }

    private bool haveShowRealPrize;
    private bool haveStartSpeedUpCoroutine;
    /// <summary>
    /// Replaces the 0.7-second exit with a 0.2-second one and hurries the 3D prize, then allows
    /// advancing after one second.
    /// </summary>
    IEnumerator SpeedUpMovePrize()
    {
        StartCoroutine(ISingleton<MyTweenManager>.Instance.MoveGameObject(currentMysteryItem.transform, 0.2f, _outOfScreenPosition));
        ThreeDUIController.Instance.SpeedUpMovingGameObject();

        yield return new WaitForSeconds(1.0f);
        haveShowRealPrize = true;
    }

    private bool waiting = false;
    private float waitingDuration = 0;
    void Update()
    {
        if (waiting)
        {
            waitingDuration += Time.deltaTime;
            // Timed with Time.deltaTime, so the auto-tap comes after five seconds of frames,
            // whatever the frame rate.
            if (waitingDuration >= 5f)
            {
                OnFingerClick(null);
            }
        }
    }

    #endregion
}
