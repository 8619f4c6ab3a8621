/*
 * Runs one collectable track item per object. Each frame, Update spins the item and, once it is
 * magnetised, moves it toward the player with rising speed. It then checks pickup distance, and
 * PlayerPickItem applies the effect for BonusType (score, boost, vacuum, shield, health, letters)
 * before SetItemActive hides the object or hands it back to its pool. Init captures the starting
 * local pose once, so ResetData can restore it whenever the item is reactivated. A Letter_Special
 * item does nothing itself: on activation it loads a child letter item chosen by game mode and
 * forwards its active state to that child.
 */
using UnityEngine;

public class MyBonusItem : MonoBehaviour
{
    /// <summary>
    /// Seconds a drop-created item waits before it can move or be collected; also passed as the
    /// duration of the coin-collect particle effect.
    /// </summary>
    private const float g_waitTime = 0.3f;

    /// <summary>
    /// Selects every behaviour in the class. Values after None up to and including Gem, in enum
    /// order, count as ordinary collectables that the vacuum can pull in and that use the small
    /// pickup radius.
    /// </summary>
    public BonusItemType BonusType = BonusItemType.None;
    /// <summary>
    /// Key into PropDataMgr for the item's configured value; Gem, letter and DropR items never look
    /// it up.
    /// </summary>
    public int nPropID;
    /// <summary>
    /// Only compared against zero to decide whether to spin; the spin amount itself comes from
    /// sDeltaRotation.
    /// </summary>
    public float AngularVelocity;
    public Vector3 RotationAxis = new Vector3(0, 0, 0);
    /// <summary>
    /// Child transform that spins; Init and ResetData save and restore its local rotation when it
    /// is set.
    /// </summary>
    public Transform mRotationTrans;
    public Transform Shadow;

    /// <summary>
    /// Assigned in Init; Update, ResetData and SetItemActive dereference it, so Init must have run
    /// first, either from Start or from SetItemActive.
    /// </summary>
    private Transform mCachedTransform;
    /// <summary>
    /// Local position saved by Init and restored by ResetData, so an item pulled away by the magnet
    /// returns to its spot when reused.
    /// </summary>
    private Vector3 mScrPos = Vector3.zero;
    private Quaternion mScrRotation = Quaternion.identity;
    /// <summary>
    /// While true, Update moves the item toward the player every frame and the pickup radius widens
    /// to 2.5.
    /// </summary>
    public bool IsMagnetized;
    /// <summary>
    /// Single letter taken from the end of the enum name in Init and reported through
    /// FinshOneLetter on pickup.
    /// </summary>
    public string mStrLetter = string.Empty;
    /// <summary>
    /// Makes Init run once, whether Start or SetItemActive reaches it first.
    /// </summary>
    private bool mInitData = false;
    private bool isFrist = false;
    private float mStartAngle = 0;
    /// <summary>
    /// Marks an instance taken from the "Coin" SpawnPool; SetItemActive despawns it there instead
    /// of toggling it.
    /// </summary>
    public bool mIsCreatePool = false;
    /// <summary>
    /// Marks an item spawned as a drop: it waits g_waitTime, is pulled in within vacuum range even
    /// without the Vacuum effect, and is destroyed or despawned in SetItemActive.
    /// </summary>
    public bool mIsCreateDrop = false;
    /// <summary>
    /// Unpaused time accumulated by a drop item until it reaches g_waitTime; nothing here resets
    /// it.
    /// </summary>
    public float mCanMoveTime;
    private float defaultBoostDistance;

    /// <summary>
    /// Resources path prefix used when there is no PreLoadController; the letter and "_prefab" are
    /// appended to it.
    /// </summary>
    private static string g_WayPath = "NonPathModels/NewPickItem/Letter";

    void Update()
    {
        // A Letter_Special item is only a container, so it skips all movement and pickup; its
        // child letter item runs its own Update.
        switch (BonusType)
        {
            case BonusItemType.Letter_Special:
                break;
            default:
                {
                    // While paused, with the player dead or with no controller, nothing moves or
                    // is collected; drop items keep spinning so they still look alive.
                    if (GameController.SharedInstance == null || GameController.SharedInstance.IsPaused||GamePlayer.SharedInstance.IsDead)
                    {
                        if (mIsCreateDrop)
                        {
                            mRotationTrans.rotation = mRotationTrans.rotation * sDeltaRotation;
                        }
                        return;
                    }

                    // Drop items stay still and uncollectable until g_waitTime of unpaused time
                    // has passed, e.g. about 18 frames at 60 fps.
                    if (mIsCreateDrop)
                    {
                        if (mCanMoveTime < g_waitTime)
                        {
                            mCanMoveTime += Time.deltaTime;
                            return;
                        }
                    }

                    if (mRotationTrans != null && AngularVelocity != 0 && mRotationTrans != null)
                    {
                        mRotationTrans.rotation = mRotationTrans.rotation * sDeltaRotation;
                    }

                    // Vector from the item to the player's collection point; its squared length
                    // serves the magnet-range, pickup and PvP checks without a square root, and it
                    // is measured before this frame's magnet step.
                    Vector3 playerPosition = GamePlayer.SharedInstance.positionForCoinCollection;
                    playerPosition -= mCachedTransform.position;
                    float distanceSqr = playerPosition.sqrMagnitude;
                    // Each frame the step equals currentSpeed along the direction, and then speed
                    // grows by speedAccela, e.g. 0.3, 0.315, 0.33075. The step is not scaled by
                    // frame time.
                    if (IsMagnetized)
                    {
                        playerPosition.Normalize();
                        playerPosition *= currentSpeed;
                        mCachedTransform.Translate(playerPosition, Space.World);
                        currentSpeed += currentSpeed * speedAccela;
                    }
                    else if (((int)BonusType > (int)BonusItemType.None && (int)BonusType <= (int)BonusItemType.Gem
                        && (GamePlayer.SharedInstance.HasBonusEffect(BonusItemType.Vacuum)))
                        || mIsCreateDrop)
                    {
                        // VacuumRangeRadius2 is compared against a squared distance, so it acts as
                        // a squared radius.
                        if(distanceSqr <= BonusItemProtoData.SharedInstance.VacuumRangeRadius2)
                        {
                            IsMagnetized = true;
                            // Starting homing step in world units per frame.
                            currentSpeed = 0.3f;
                        }
                    }

                    PlayerPickItem(distanceSqr);
                    // The PvP enemy can be credited only once per activation; ResetData clears
                    // bCheckedPvpEnemy.
                    if (GamePlayer.SharedInstance.mIsPVP && !bCheckedPvpEnemy)
                    {
                        PvpEnemyCheckPickItem(distanceSqr);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Fixed spin of -300 × 0.008 = -2.4 degrees about Y per frame, independent of frame time and
    /// of the value of AngularVelocity.
    /// </summary>
    private static Quaternion sDeltaRotation = Quaternion.Euler(new Vector3(0, -300, 0) * 0.008f);
    void Start()
    {
        if (!mInitData)
        {
            Init();
        }
    }
    /// <summary>
    /// Per-frame growth of the homing speed, as a fraction of the current speed.
    /// </summary>
    private float speedAccela = 0.05f;

    private bool bCheckedPvpEnemy = false;
    /// <summary>
    /// Credits the PvP enemy AI once the item is within squared distance 2 (a radius of about
    /// 1.41). The flag is set before the switch, so an item of any type is checked only once. Coins
    /// add the prop's value, the stars add a fixed 100 or 200, and Boost adds the prop value or
    /// 500.
    /// </summary>
    void PvpEnemyCheckPickItem(float distanceSqr)
    {
        if (distanceSqr < 2)
        {
            bCheckedPvpEnemy = true;
            switch (BonusType)
            {
                case BonusItemType.Coin:
                    {
                        PropBaseData data = PropDataMgr.Instance.GetPropBaseData(nPropID);
                        if (data != null)
                        {
                            ISingleton<PVPEnemyAI>.Instance.AddCoinScore(data.nPropFunctionValue);
                        }
                    }
                    break;
                case BonusItemType.Star1:
                    {
                        ISingleton<PVPEnemyAI>.Instance.AddStarScore(100);
                    }
                    break;
                case BonusItemType.Star2:
                    {
                        ISingleton<PVPEnemyAI>.Instance.AddStarScore(200);
                    }
                    break;
                case BonusItemType.Boost:
                    {
                        // Same distance the player would get from this boost.
                        float boostDistance = 500;
                        PropBaseData data = PropDataMgr.Instance.GetPropBaseData(nPropID);
                        if (data != null)
                        {
                            boostDistance = data.nPropFunctionValue;
                        }
                        ISingleton<PVPEnemyAI>.Instance.AddBoost(boostDistance);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Works out a pickup radius, compares it with the squared distance, applies the effect for
    /// BonusType, and then always deactivates the item through SetItemActive.
    /// </summary>
    void PlayerPickItem(float distanceSqr)
    {
        // While the player is on zero blood during the final sprint, only coins can be collected;
        // other items stay in place.
        if (GamePlayer.SharedInstance.PlayerCurrentBlood == 0
            && GamePlayer.SharedInstance.PlayerFinalSprinting && BonusType != BonusItemType.Coin)
        {
            return;
        }
        // The radii are compared with a squared distance, so 0.5 means a real radius of about
        // 0.71. Types outside the None–Gem range get 1.75 and magnetised items get 2.5. A boost
        // multiplies the result, e.g. 1.75 × 1.25 = 2.1875.
        float canPickUpRadius = 0.5f;
        if ((int)BonusType <= (int)BonusItemType.None || (int)BonusType > (int)BonusItemType.Gem)
        {
            canPickUpRadius = 1.75f;
        }
        else if (IsMagnetized)
        {
            canPickUpRadius = 2.5f;
        }
        else if (GamePlayer.SharedInstance.IsOnAZipline())
        {
            canPickUpRadius = 0.5f;
        }

        if (GamePlayer.SharedInstance.HasBoost)
        {
            canPickUpRadius *= 1.25f;
        }

        if (distanceSqr <= canPickUpRadius)
        {
            PropBaseData propData = null;
            // Gem, letter and DropR items have no prop data and keep propData null; every other
            // type looks it up and logs an error if it is missing.
            if (BonusType == BonusItemType.Gem || (BonusType >= BonusItemType.A && BonusType <= BonusItemType.Z_Second)
                || BonusType == BonusItemType.DropR)
            {

            }
            else
            {
                propData = PropDataMgr.Instance.GetPropBaseData(nPropID);
                if (propData == null)
                {
                    Debug.LogError("error====================================无道具ID=" + nPropID);
                }
            }

            // The first pickup of a prop that has a guide tip opens the tip UI, marks the shared
            // prop data as shown and saves the profile, so the tip does not show again.
            if (propData != null && !propData.bIsTip && !string.IsNullOrEmpty(propData.strGuidTip))
            {
                IngameUIMgr.Instance.OpenGuidTipUI(propData.nPropID, propData.strPropName, propData.strGuidTip);
                propData.bIsTip = true;

                GameProfile.SharedInstance.Serialize();
            }


            if (BonusType == BonusItemType.Coin)
            {
                if (propData != null)
                {
                    int coinValue = propData.nPropFunctionValue;
                    GamePlayer.SharedInstance.AddScore( coinValue );
                    ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_Coin, coinValue);
                    // With a combo above 1, every coin adds to it. At exactly 1, tempCoinCount
                    // alternates so that every second coin adds: the counter goes 0→1 with no add,
                    // then 1→0 with an add. A combo of 0 adds nothing.
                    if (GamePlayer.SharedInstance.ComboCount > 1)
                    {
                        GamePlayer.SharedInstance.AddComboCount(coinValue);
                    }
                    else if (GamePlayer.SharedInstance.ComboCount == 1)
                    {
                        if (GamePlayer.SharedInstance.tempCoinCount == 1)
                        {
                            GamePlayer.SharedInstance.tempCoinCount = 0;
                            GamePlayer.SharedInstance.AddComboCount(coinValue);
                        }
                        else
                        {
                            ++GamePlayer.SharedInstance.tempCoinCount;
                        }
                    }
                }

                // AddCoinsToScore counts one coin whatever the coin's value, and it runs even when
                // the prop data is missing.
                IsMagnetized = false;
                GamePlayer.SharedInstance.AddCoinsToScore(1);
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.CoinCollect, g_waitTime, true);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Get_Coin, false, 0.5f, 1f, false);
            }
            else if (BonusType == BonusItemType.DropR)
            {
                // DropR raises both the saved profile count and the per-run count; the on-screen
                // counter is updated only in Fuben, or in Endless outside PvP.
                GameProfile.SharedInstance.Player.nRCount++;
                GamePlayer.SharedInstance.RDropCount++;

                if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben
                    || (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless
                        && GamePlayer.SharedInstance.mIsPVP == false))
                {
                    IngameUIMgr.Instance.SetDropInGameUI(GamePlayer.SharedInstance.RDropCount);
                }
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.CoinCollect, g_waitTime, true);

                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Get_Coin, false, 0.5f, 1f, false);
            }
            else if (BonusType == BonusItemType.CoinDouble
                || BonusType == BonusItemType.CoinTriple
                )
            {
                // do nothing
            }
            else if (BonusType == BonusItemType.Boost)
            {
                // The distance defaults to 500 unless the prop data sets it; the effect time shown
                // in the UI is distance divided by the modified max run speed, e.g. 500 / 25 = 20
                // seconds.
                defaultBoostDistance = 500;
                if (propData != null)
                {
                    defaultBoostDistance = propData.nPropFunctionValue;
                }
                GamePlayer.SharedInstance.StartBoost(defaultBoostDistance, 4, 50);

                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.pickup_boost, false, 1.0f, 1f, false);
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1, true);

                float effectTime = defaultBoostDistance / GamePlayer.SharedInstance.getModfiedMaxRunVelocity();
                float timeliness = GamePlayer.SharedInstance.PropTimeliness(propData != null ? (ePropFuctionType)propData.nPropFunctionType : ePropFuctionType.ePropFuctionType_Boost, effectTime);
                IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Boost, PrizeGoodsType.PrizeGoods_Item, nPropID, timeliness);
            }
            else if (BonusType == BonusItemType.Vacuum)
            {
                // Prop values are stored in ten-thousandths of a second, e.g. 50000 gives 5
                // seconds; without prop data the default is 5 seconds.
                float effectTime = 5.0f;
                if (propData != null)
                {
                    effectTime = propData.nPropFunctionValue * 1.0f / 10000f;
                }
                GamePlayer.SharedInstance.StartVacuum(effectTime);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.pickup_Magnet, false, 1.0f, 1f, false);
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1, true);
                float timeliness = GamePlayer.SharedInstance.PropTimeliness(propData != null ? (ePropFuctionType)propData.nPropFunctionType : ePropFuctionType.ePropFuctionType_Vacuum, effectTime);
                IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Vacuum, PrizeGoodsType.PrizeGoods_Item, nPropID, timeliness);
            }
            else if (BonusType == BonusItemType.Shield)
            {
                // The prop value is the number of hits the shield blocks, while the UI duration
                // comes from the profile's shield duration boost instead.
                int blockCount = 1;
                if (propData != null)
                {
                    blockCount = propData.nPropFunctionValue;
                }
                GamePlayer.SharedInstance.StartShield(blockCount);

                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.pickup_shield, false, 1.0f, 1f, false);

                float timeliness = GamePlayer.SharedInstance.PropTimeliness(propData != null ? (ePropFuctionType)propData.nPropFunctionType : ePropFuctionType.ePropFuctionType_Shield, GameProfile.SharedInstance.GetShieldDurationBoost());
                IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Shield, PrizeGoodsType.PrizeGoods_Item, nPropID, timeliness);
            }
            else if (BonusType == BonusItemType.Gem)
            {
                GamePlayer.SharedInstance.AddGemsToScore(1);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false, 1f, 1f, false);
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1, true);
            }
            else if (BonusType == BonusItemType.MegaCoin)
            {
                // do nothing
            }
            else if (BonusType == BonusItemType.Medikit)
            {
                // do nothing
            }
            else if (BonusType == BonusItemType.Star1)
            {
                // Score added by the star; the prop value replaces the default of 100.
                int starValue = 100;
                if (propData != null)
                {
                    starValue = propData.nPropFunctionValue;
                }

                GamePlayer.SharedInstance.StartAddScroe(starValue);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.pickup_Star, false, 1f, 1f, false);
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.Get_Star, 1, true);
            }
            else if (BonusType == BonusItemType.Star2)
            {
                int starValue = 200;
                if (propData != null)
                {
                    starValue = propData.nPropFunctionValue;
                }

                GamePlayer.SharedInstance.StartAddScroe(starValue);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.pickup_Star, false, 1f, 1f, false);
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.Get_Star, 1, true);
            }
            else if (BonusType == BonusItemType.Physical1)
            {
                // Health items add nothing during the final sprint, yet SetItemActive below still
                // consumes them.
                if (!GamePlayer.SharedInstance.PlayerFinalSprinting)
                {
                    int phyValue = 100;
                    if (propData != null)
                    {
                        phyValue = propData.nPropFunctionValue;
                    }
                    GamePlayer.SharedInstance.AddPlayerCurrentBlood(phyValue);
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false, 1f, 1f, false);
                    GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1, true);
                }

            }
            else if (BonusType == BonusItemType.Physical2)
            {
                if (!GamePlayer.SharedInstance.PlayerFinalSprinting)
                {
                    int phyValue = 200;
                    if (propData != null)
                    {
                        phyValue = propData.nPropFunctionValue;
                    }
                    GamePlayer.SharedInstance.AddPlayerCurrentBlood(phyValue);
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false, 1f, 1f, false);
                    GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1, true);
                }
            }
            else if (BonusType == BonusItemType.Bulletproof)
            {
                // do nothing
            }
            else if (BonusType == BonusItemType.Tanke)
            {
                // do nothing
            }
            else if (BonusType == BonusItemType.Shoe)
            {
                // Same ten-thousandths conversion as Vacuum, with a 5-second default.
                float effectTime = 5.0f;
                if (propData != null)
                {
                    effectTime = propData.nPropFunctionValue * 1.0f / 10000f;
                }
                GamePlayer.SharedInstance.StartSuperShoe(effectTime);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false, 1f, 1f, false);
                GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1, true);

                float timeliness = GamePlayer.SharedInstance.PropTimeliness(propData != null ? (ePropFuctionType)propData.nPropFunctionType : ePropFuctionType.ePropFuctionType_RunningShoes, effectTime);
                IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_RunningShoes, PrizeGoodsType.PrizeGoods_Item, nPropID, timeliness);

                IngameUIMgr.Instance.mIngameMainUI.OnShowShoeEffect(transform.position,true);
            }
            else if (BonusType >= BonusItemType.A && BonusType <= BonusItemType.Z_Second)
            {
                GamePlayer.SharedInstance.FinshOneLetter(mStrLetter);
            }
            // Every collected item is hidden or returned to its pool, including types whose branch
            // does nothing.
            SetItemActive(false);
        }
    }
    /// <summary>
    /// Loads the letter prefab under this Letter_Special item and zeroes its local transform.
    /// Without a PreLoadController it instantiates from Resources; otherwise it finds or registers
    /// the prefab in the Prop pool and swaps an instance in, storing the pool in mPrefabPool.
    /// Returns null if loading fails or the prefab has no MyBonusItem.
    /// </summary>
    MyBonusItem LoacLetter(string letter)
    {
        // Recorded before loading, so SetItemActive will not retry the same letter even if this
        // load fails.
        preLoadLetter = letter;
        string path = string.Empty;
        GameObject childObj =null;
        MyBonusItem childBonusItem=null;
        if (PreLoadController.Instance == null)
        { 
            path = g_WayPath + preLoadLetter + "_prefab";

            //直接加载方式
            childObj = GameObject.Instantiate(Resources.Load(path)) as GameObject;
        }
        else
        {
            path = "Letter" + preLoadLetter + "_prefab";
            int nPrefabIndex = PreLoadTrackBuilder.GetPoolPrefabIndex(eSaveRoadState.eSaveRoadState_Prop, path);
            // -1 means not yet registered; registering can also give -1, which leaves childObj
            // null and returns null.
            if (nPrefabIndex == -1)
            {
                nPrefabIndex = PreLoadTrackBuilder.AddPrefabToPool(eSaveRoadState.eSaveRoadState_Prop, path);
            }
            if (nPrefabIndex != -1)
            {
                childObj = PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_Prop, nPrefabIndex, null, ref mPrefabPool).gameObject;
            }
        }
        if (childObj == null)
        {
            return null;
        }
        // Zeroing the local transform places the letter exactly on its parent's spot, whatever
        // pose the pooled instance had.
        childObj.transform.parent = this.transform;
        childObj.transform.localPosition = Vector3.zero;
        childObj.transform.localRotation = Quaternion.identity;
        childObj.transform.localScale = Vector3.one;

        childBonusItem = childObj.GetComponent<MyBonusItem>();
        if (childBonusItem == null)
        {
            Debug.LogError("path is error = " + path);
            return null;
        }
        return childBonusItem;
    }
    /// <summary>
    /// For ordinary items, toggles, destroys or despawns the object depending on where it came
    /// from, and resets it on activation. For Letter_Special, activation picks the next letter for
    /// the game mode, swaps the child if the letter changed, and then forwards the state to the
    /// child.
    /// </summary>
    public void SetItemActive(bool isActive)
    {
        if (BonusType != BonusItemType.Letter_Special)
        {
            // Ensures mCachedTransform and the saved pose exist even if Start has not run yet.
            if (!mInitData)
            {
                Init();
            }
            if (!mIsCreatePool)
            {
                if (!mIsCreateDrop)
                {
                    this.mCachedTransform.gameObject.SetActive(isActive);
                }
                else
                {
                    // Without a preload system a drop item is destroyed. Otherwise it is despawned
                    // to the Coin or Prop pool with its scale reset and its drop flag cleared, so
                    // a reused instance is treated as a plain item.
                    if (PreLoadController.Instance == null)
                    {
                        GameObject.Destroy(this.gameObject);
                    }
                    else
                    {
                        if (BonusType == BonusItemType.Coin)
                        {
                            eSaveRoadState saveState = eSaveRoadState.eSaveRoadState_Coin;
                            this.transform.localScale = Vector3.one;
                            mIsCreateDrop = false;
                            PreLoadTrackBuilder.OnDespawnPrefab(saveState, mPrefabPool, this.transform);
                            mPrefabPool = null;
                        }
                        else
                        {
                            eSaveRoadState saveState = eSaveRoadState.eSaveRoadState_Prop;
                            this.transform.localScale = Vector3.one;
                            mIsCreateDrop = false;
                            PreLoadTrackBuilder.OnDespawnPrefab(saveState, mPrefabPool, this.transform);
                            mPrefabPool = null;
                        }

                    }

                }
            }
            else
            {
                // Despawns into the "Coin" pool using its first per-prefab options and puts the
                // transform back under that pool.
                SpawnPool mSpawnPool = PoolManager.Pools["Coin"];
                if (mSpawnPool != null)
                {
                    mSpawnPool.Despawn(this.transform, mSpawnPool._perPrefabPoolOptions[0], true, true);
                    this.transform.parent = mSpawnPool.transform;
                }
            }
            // Activation restores the saved position and rotation and clears the magnet and PvP
            // flags.
            if (isActive)
            {
                ResetData();
            }
        }
        else
        {
            if (isActive)
            {
                string strletter = string.Empty;
                // Only Endless and Fuben supply a next letter; in any other mode the string stays
                // empty and an error is logged.
                if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless)
                {
                    strletter = GamePlayer.SharedInstance.EnlessNextLettr();
                }
                else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
                {
                    strletter = GamePlayer.SharedInstance.FubenNextLetter();
                }
                if (strletter != string.Empty)
                {
                    // The child is reloaded only when the letter changes; the old child is
                    // destroyed, or despawned when a pool reference is held.
                    if (preLoadLetter != strletter)
                    {
                        if (mChildBonusItem != null)
                        {
                            if (PreLoadController.Instance == null)
                            {
                                GameObject.Destroy(mChildBonusItem.gameObject);
                            }
                            else
                            {
                                if (mPrefabPool != null)
                                {
                                    PreLoadTrackBuilder.OnDespawnPrefab(eSaveRoadState.eSaveRoadState_Prop, mPrefabPool, mChildBonusItem.transform);
                                    mPrefabPool = null;
                                }
                            }
                        }
                        mChildBonusItem = LoacLetter(strletter);
                    }
                }
                else
                {
                    Debug.LogError("strletter is error");
                }

            }
            // Deactivating the container also deactivates the child, and with an unchanged letter
            // the existing child is reused.
            if (mChildBonusItem != null)
            {
                mChildBonusItem.SetItemActive(isActive);
            }

        }
    }

    private void ResetData()
    {
        this.mCachedTransform.localPosition = this.mScrPos;
        if (mRotationTrans != null)
        {
            mRotationTrans.localRotation = this.mScrRotation;
        }
        this.IsMagnetized = false;
        this.bCheckedPvpEnemy = false;
    }

    /// <summary>
    /// Caches the transform and the starting pose once. For letter types the letter is the last
    /// character of the enum name, e.g. a type named "A" gives "A".
    /// </summary>
    private void Init()
    {
        mCachedTransform = transform;
        mScrPos = mCachedTransform.localPosition;
        mStartAngle = UnityEngine.Random.Range(0f, 180f);

        if (mRotationTrans != null)
        {
            mScrRotation = mRotationTrans.localRotation;
        }
        mInitData = true;
        if (BonusType >= BonusItemType.A && BonusType <= BonusItemType.Z_Second)
        {
            mStrLetter = BonusType.ToString();
            mStrLetter = mStrLetter.Substring(mStrLetter.Length - 1, 1);
        }
    }
    /// <summary>
    /// Homing step per frame; it is set to 0.3 when the magnet starts and grows each frame.
    /// </summary>
    private float currentSpeed;

    /// <summary>
    /// Letter item currently parented under a Letter_Special item.
    /// </summary>
    private MyBonusItem mChildBonusItem;
    /// <summary>
    /// Pool this instance, or for Letter_Special its child, was taken from; cleared after each
    /// despawn.
    /// </summary>
    public PrefabPool mPrefabPool;
    /// <summary>
    /// Last letter requested through LoacLetter; SetItemActive compares against it to avoid
    /// reloading.
    /// </summary>
    private string preLoadLetter = string.Empty;

}
