using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家类: the state of the runner and the actions that GamePlayer.cs, .Update.cs and .SpecialMoves.cs and the rest
/// of the game call (movement along the track, lanes, jump, slide, crash and death, power-ups,
/// scores and counters).
/// </summary>
public partial class GamePlayer : MonoBehaviour
{
    public static GamePlayer SharedInstance = null;

    /// <summary>
    /// Clip names indexed by AnimType; callers index it both by int and by AnimType.
    /// </summary>
    public class AnimNameTable
    {
        private readonly string[] mNames;

        public AnimNameTable(string[] names)
        {
            mNames = names;
        }

        public int Length
        {
            get { return mNames.Length; }
        }

        public string this[int index]
        {
            get { return mNames[index]; }
        }

        public string this[AnimType animType]
        {
            get { return mNames[(int)animType]; }
        }
    }

    #region 常量

    // Lanes: Left is -MaxOffsetX, Middle 0, Right +MaxOffsetX (see GamePlayer.Update.cs).
    public float MaxOffsetX = TrackPiece.MaxHorzOffset;
    // Gravity while on the ground; Update doubles it in the air.
    public float PlayerGravity = -15f;
    public float PlayerGravityFastDown = -60f;
    public float JumpVelocity = 11f;
    // Jump speed of a long bounce, also the sideways speed of a lane change.
    public float FlyVerticalSpeed = 8.5f;
    // Forward speed while gliding in a long bounce.
    public float FlyHorizontalSpeed = 30f;
    public float SlideDuration = 0.8f;
    public float StumbleDuration = 0.5f;
    // Run speed gained per second while below the stage speed, and lost per second above it.
    public float RunAcceleration = 10f;
    public float RunDeceleration = 20f;
    // Boost runs at the stage speed times this factor.
    public float BoostVelocityScale = 1.5f;
    // Obstacle damage per HP stage in endless and boss runs (stage 1, 2, 3 gives 100, 200, 300).
    public int ObstacleHurtBase = 100;
    // Seconds the death pose shows before the resurrect offer.
    public int DeathShowTime = 2;
    // Seconds without a new combo step before the combo falls back to 1.
    public float ComboKeepTime = 2f;
    public float LaneChangeTime = 0.3f;
    public int MaxResurgenceTimes = 3;

    #endregion

    #region 对象

    public Transform CachedTransform;
    public GameObject CharacterModelx;
    public Animation AnimateObject;
    public Renderer RenderObject;
    public SphereCollider PlayerCollider;
    public Camera ShadowCamera;
    public Transform BlobShadow;
    public Transform CharacterHead;
    public Transform CharacterLHand;
    public Transform CharacterRHand;
    public Transform MineWheelBackLeft;
    public Transform MineWheelBackRight;
    public ParticleSystem shieldPS;
    // Playing effect per PlayerParticleEffect (index 3 boost, 4 shield).
    public Transform[] playingParticleFX;
    public Animation mEnemyAnimation;
    public LayerMask WaterColliderLayerMask;

    private GameObject mCharacterInstance = null;
    private int mCharacterId = -1;
    private EnemyDropPropItem mEnemyDropPropItem = null;

    /// <summary>
    /// The character model root (CharacterModelx); the model of the active character is loaded
    /// under it on first use and again when the active character changes.
    /// </summary>
    public Transform CharacterModelCacheTransform
    {
        get
        {
            SetupCharacterModel();
            return CharacterModelx != null ? CharacterModelx.transform : null;
        }
    }

    private AnimNameTable mAnimTypeMap = null;
    public AnimNameTable AnimTypeMap
    {
        get
        {
            if (mAnimTypeMap == null)
            {
                string[] names = new string[(int)AnimType.kAnimTypeTotal];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = StringAnimation.sharedInstance.GetAnimationName((AnimType)i, eWeaponType.eWeaponType_One);
                }
                mAnimTypeMap = new AnimNameTable(names);
            }
            return mAnimTypeMap;
        }
    }

    #endregion

    #region 状态

    public bool Hold = true;
    public bool IsDead = false;
    public DeathTypes DeathType = DeathTypes.Fall;
    public bool HasDeathRotation = false;
    public Quaternion DeathRotationQuat = Quaternion.identity;
    public bool mIsPVP = false;
    public GameType mCurrentGameType = GameType.GameType_Nomal;

    public bool IsJumping = false;
    public bool IsJumpingUpPhase = false;
    public bool JumpAfterDelay = false;
    public float JumpDelay = 0f;
    public bool AllowJump2 = true;
    public bool ShouldFastDown = false;
    public bool IsSliding = false;
    public bool IsDucking = false;
    public float TimeSinceSlideStart = 0f;
    public bool IsStumbling = false;
    public bool StumbleAfterDelay = false;
    public float StumbleDelay = 0f;
    public float TimeSinceStumbleStart = 0f;
    public float StumbleKillTimer = 0f;
    public bool IsFalling = false;
    public float TimeSinceFallStart = 0f;
    public bool IsOnGround = true;
    public bool IsOverGround = true;
    public bool IsOnMineCart = false;
    public bool IsHangingFromWire = false;
    public float lastZiplineRotation = 0f;
    public bool IsLongBounce = false;
    public float FlyDistanceTraveled = 0f;
    public bool IsJumpFromBull = false;
    public bool IsGuidingBullJump = false;
    public bool IsSmoothJumpingThree = false;
    public bool IsSmoothCamera = false;
    public float mSmoothJumpingHeight = 0f;
    public bool IsFubenPlayerRotation = false;
    public Vector3 axis = Vector3.up;
    public bool autoTurn = true;

    public bool mIsCrash = false;
    public bool mJumpCrash = false;
    public float mCrashTime = 0f;
    public float mTotleCrashTime = 1f;
    public bool mIsTeared = false;
    public float mTearTime = 0f;
    public float mTotleTearTime = 2f;
    public bool mIsBearWoman = false;
    public float mBearFatWomanTime = 0f;
    public bool mIsDown = false;
    public bool mIsBounce = false;
    public bool mIsCancelGravity = false;
    public float mCancelGravityTime = 0f;
    public bool mIsControlGravity = true;
    public bool mDrop = false;
    public bool mIsJoint = false;
    public float mJointOffsetY = 0f;
    public float mJointEndY = 0f;
    private GROUND_STATE mGroundState = GROUND_STATE.IN_FIRST_GROUND;
    public float mFixedPositionYBySecondFloor = 0f;
    public float offsetY = 0f;
    public bool isOffestY = false;
    public float changeScaleTime = 0f;

    public Vector3 PlayerForce = Vector3.zero;
    public bool HasForce
    {
        get { return PlayerForce.sqrMagnitude > 0f; }
    }

    #endregion

    #region 位置和速度

    public TrackPiece OnTrackPiece = null;
    public TrackPiece LastTrackPiece = null;
    public int currentSegment = 0;
    public Vector3 currentPosition = Vector3.zero;
    public Vector3 currentDirection = Vector3.forward;
    public Vector3 PreviousLocation = Vector3.zero;
    public Vector3 tempVec3 = Vector3.zero;
    public float newPlayerY = 0f;
    public Vector3 PlayerVelocity = Vector3.zero;
    public float CurrentJumpVelocity = 0f;

    // Sideways offset (Subway lanes) or correction (Normal mode); see GamePlayer.Update.cs.
    public float distanceAlongRight = 0f;
    public float PlayerXOffset = 0f;
    public TransferDirection CurrentTransferDir = TransferDirection.None;
    public float CurrentTransferDirEffect = 0f;
    public float jumpForLeftRightTime = 0f;

    public Vector3 positionForCoinCollection = Vector3.zero;
    public Vector3 coinCollectScreenPosition = Vector3.zero;
    public int timeToReCalcCoinCollectScreenPosition = 0;
    public int lastCollidedLayer = 0;
    public int turnCount = 0;
    public int obstacleCount = 0;
    public float timeSinceLastCountRefesh = 0f;
    public float doHandleInterval = 1f;
    public int slepDir = -1;

    // Distance already run along the current path segment.
    private float mSegmentDistance = 0f;
    private int mLastMoveFrame = -1;
    // Distance run along the track this run, and the part doUpdateHighSpeedRun has counted.
    private float mRunDistanceTotal = 0f;
    private float mRunDistanceCounted = 0f;
    // Base run speed (stage speed, ramped) and the stage speed it ramps to.
    private float mRunVelocity = 0f;
    private float mMaxRunVelocity = 0f;
    private float mBoostAcceleration = 50f;
    private List<Vector3> mStartMovePoints = new List<Vector3>();
    private int mStartMoveIndex = 0;
    private GameModeSubwayRoad mLastAimLocation = GameModeSubwayRoad.Middle;

    public float PlayerMagnitude
    {
        get { return PlayerVelocity.magnitude; }
    }

    public float DistanceAlongRight
    {
        get { return distanceAlongRight; }
    }

    #endregion

    #region 血量

    public int mPlayerMaxBlood = 1000;
    public int mPlayerCurrentBlood = 1000;
    public int PlayerCurrentBlood
    {
        get { return mPlayerCurrentBlood; }
        set { mPlayerCurrentBlood = value; }
    }

    public bool mIsResurrect = false;
    public int mResurrectAddBlood = 0;
    public float mResurrectRunDistance = 0f;
    public float mDropRunDistance = 0f;
    public float mDropHpRate = 1f;
    public float mExtraDropHpRate = 0f;
    public bool mIsExtraAddDiffHpRate = false;
    public float mSpecialTrackDistance = 0f;
    public bool mIsStatistics = false;
    public int mStatisticsStartDistanceSubePhy = 0;
    public bool mIsThreeRoadNotShedHp = false;
    public bool mbIsFinalSprinting = false;
    public bool PlayerFinalSprinting
    {
        get { return mbIsFinalSprinting; }
    }

    // Stage tables (GamePlayer.cs).
    public int mDropHpStage = 1;
    public int mMinDistance = 0;
    public int mMaxDistance = 0;
    public int mDistanceIndex = 0;
    public bool mIsDistanceEndless = false;
    public int mMinDistanceForEndlessSpeed = 0;
    public int mMaxDistanceForEndlessSpeed = 0;
    public int mIndexForEndlessSpeed = 0;
    public bool mIsEndlessMaxSpeed = false;
    public int mEndlessSpeedStage = 0;
    public float minDistanceInLevelMode = 0f;
    public float maxDistanceInLevelMode = 0f;
    public int indexInLevelMode = 0;
    public bool bIsEndSpeedUpInLevelMode = false;

    #endregion

    #region 道具

    public bool HasBoost = false;
    public bool mIsWildBoost = false;
    public float BoostDistanceLeft = 0f;
    public bool HasInvincibility = false;
    public float InvincibilityTimeLeft = 0f;
    public bool HasShield = false;
    public float ShieldDuration = 0f;
    private int mShieldBlockCount = 0;
    public float VacuumDuration = 0f;
    public float SuperShoeDuration = 0f;
    public float TimeSinceLastPowerup = 0f;
    public bool mbBonusTypeBoostEffect = false;
    public bool mbBonusTypeShieldEffect = false;
    public bool mbBonusTypeVacuumEffect = false;
    // The settings' effects switch, kept in the profile with its other settings.
    public bool IsAllowSpawnPlayerParticleEffect
    {
        get { return GameProfile.SharedInstance.IsAllowSpawnPlayerParticleEffect; }
        set { GameProfile.SharedInstance.IsAllowSpawnPlayerParticleEffect = value; }
    }
    private float mAlpha = 1f;
    private float mTintTime = 0f;

    public List<PlayerBuffData> mPlayerBuffDataList = new List<PlayerBuffData>();
    public Dictionary<PrewarPropEffectType, bool> bPrewarPropsStates = new Dictionary<PrewarPropEffectType, bool>();
    public List<PackageTrackTransData> mDropItems = new List<PackageTrackTransData>();

    #endregion

    #region 分数和计数

    public int Score = 0;
    public int CoinCountTotal = 0;
    public int GemCountTotal = 0;
    public int ComboCount = 1;
    public int MaxComboCount = 0;
    public float ExtraScore = 0f;
    public int tempCoinCount = 0;
    private float mComboTime = 0f;
    private float mDistanceScoreRest = 0f;
    public int mScorAddition = 0;

    public int TearDownCount = 0;
    public int TearYouDownCount = 0;
    public int JumpFromBullCount = 0;
    public int QuizRightAnswerCount = 0;
    public int mBearFatWomanNum = 0;
    public int mCrashNum = 0;
    public int nFinshJumpNum = 0;
    public int nFinshSliderNum = 0;
    public int nFinshSliderTong = 0;
    public int nResurgenceTimes = 0;
    public int nShootEnemyNum = 0;
    public int nCatchEnemyNum = 0;
    public int nPickDropNum = 0;
    public int RDropCount = 0;
    public int EndlessRCount = 0;
    public int LevelRCount = 0;
    public Dictionary<int, int> mDicTearBrandData = new Dictionary<int, int>();
    public List<LetterData> mLetterDatas = new List<LetterData>();

    public bool IsTipStartSprint = false;
    public bool isQuizStartCollisionWentThrough = false;
    public bool isQuizAnswered = false;
    public int isQuizAnswerWasRight = -1;

    public bool mIsMoveStartPiece = false;

    #endregion

    #region 生命周期

    void Awake()
    {
        SharedInstance = this;
        CachedTransform = transform;
        if (playingParticleFX == null || playingParticleFX.Length <= (int)PlayerParticleEffect.JumpBullt)
        {
            playingParticleFX = new Transform[(int)PlayerParticleEffect.JumpBullt + 1];
        }
        if (CharacterModelx == null)
        {
            Transform model = transform.Find("CharacterModel");
            if (model == null)
            {
                model = new GameObject("CharacterModel").transform;
                model.parent = transform;
                model.localPosition = Vector3.zero;
                model.localRotation = Quaternion.identity;
                model.localScale = Vector3.one;
            }
            CharacterModelx = model.gameObject;
        }
        AnimateObject = CharacterModelx.GetComponent<Animation>();
        if (AnimateObject == null)
        {
            AnimateObject = CharacterModelx.AddComponent<Animation>();
        }
        // The running and idle cycles repeat until another clip takes over.
        AnimType[] cycles = { AnimType.kMyRun, AnimType.kMyIdle, AnimType.kMyIdle01, AnimType.kZiplineIdle, AnimType.kMinecartIdle, AnimType.kMyPushRun };
        foreach (AnimType cycle in cycles)
        {
            AnimateObject[AnimTypeMap[cycle]].wrapMode = WrapMode.Loop;
        }
        if (PlayerCollider == null)
        {
            PlayerCollider = GetComponent<SphereCollider>();
            if (PlayerCollider == null)
            {
                PlayerCollider = gameObject.AddComponent<SphereCollider>();
            }
        }
        PlayerCollider.isTrigger = true;
        PlayerCollider.radius = 0.44f;
        PlayerCollider.center = new Vector3(0f, 0.6f, 0f);
        if (BlobShadow == null)
        {
            BlobShadow = transform.Find("BlobShadow");
        }
    }

    void OnDestroy()
    {
        if (SharedInstance == this)
        {
            SharedInstance = null;
        }
    }

    /// <summary>
    /// Loads the active character's model under CharacterModelx, once per character, and takes the
    /// renderer and bones the run code uses from it.
    /// </summary>
    private void SetupCharacterModel()
    {
        if (CharacterModelx == null || GameProfile.SharedInstance == null || GameProfile.SharedInstance.Player == null
            || AssetMgr.Instance == null)
        {
            return;
        }
        CharacterStats character = GameProfile.SharedInstance.GetActiveCharacter();
        if (character == null || character.characterId == mCharacterId)
        {
            return;
        }
        mCharacterId = character.characterId;
        if (mCharacterInstance != null)
        {
            Destroy(mCharacterInstance);
            mCharacterInstance = null;
        }
        mCharacterInstance = AssetMgr.Instance.AddChlidTrans(CharacterModelx.transform, character.strPath, eAssetType.eAssetType_Character);
        if (mCharacterInstance == null)
        {
            return;
        }
        RenderObject = mCharacterInstance.GetComponentInChildren<SkinnedMeshRenderer>();
        Transform root = mCharacterInstance.transform;
        // The root bone: the intro, the level end and the item drops place things by it.
        FindBone(root, "Bip01");
        CharacterHead = FindBone(root, "Bip01 Head");
        CharacterLHand = FindBone(root, "Bip01 L Hand");
        CharacterRHand = FindBone(root, "Bip01 R Hand");
        SetAlpha(mAlpha);
    }

    private Transform FindBone(Transform root, string boneName)
    {
        Transform bone = AssetMgr.Instance.GetTransObj(boneName, root);
        if (bone == null)
        {
            bone = root.Find(boneName);
        }
        return bone != null ? bone : root;
    }

    /// <summary>
    /// The first T on trans or above it. Looks only at the components there (GetComponents), so
    /// nothing is added to a stand-in object while searching.
    /// </summary>
    private static T FindInParents<T>(Transform trans) where T : Component
    {
        while (trans != null)
        {
            T[] components = trans.GetComponents<T>();
            if (components.Length > 0)
            {
                return components[0];
            }
            trans = trans.parent;
        }
        return null;
    }

    #endregion

    #region 开局

    /// <summary>
    /// Clears everything a run counts or changes, so the next run starts fresh.
    /// </summary>
    public void ResetRunData()
    {
        SetupCharacterModel();

        Score = 0;
        CoinCountTotal = 0;
        GemCountTotal = 0;
        ComboCount = 1;
        MaxComboCount = 0;
        ExtraScore = 0f;
        tempCoinCount = 0;
        mComboTime = 0f;
        mDistanceScoreRest = 0f;
        TearDownCount = 0;
        TearYouDownCount = 0;
        JumpFromBullCount = 0;
        QuizRightAnswerCount = 0;
        mBearFatWomanNum = 0;
        mCrashNum = 0;
        nFinshJumpNum = 0;
        nFinshSliderNum = 0;
        nFinshSliderTong = 0;
        nResurgenceTimes = 0;
        nShootEnemyNum = 0;
        nCatchEnemyNum = 0;
        nPickDropNum = 0;
        RDropCount = 0;
        EndlessRCount = 0;
        LevelRCount = 0;
        turnCount = 0;
        obstacleCount = 0;
        mSpecialTrackDistance = 0f;
        mStatisticsStartDistanceSubePhy = 0;
        mDicTearBrandData.Clear();
        mDropItems.Clear();
        mPlayerBuffDataList.Clear();
        IsTipStartSprint = false;
        isQuizStartCollisionWentThrough = false;
        isQuizAnswered = false;
        isQuizAnswerWasRight = -1;

        IsDead = false;
        HasDeathRotation = false;
        IsJumping = false;
        IsJumpingUpPhase = false;
        JumpAfterDelay = false;
        StumbleAfterDelay = false;
        IsSliding = false;
        IsStumbling = false;
        IsFalling = false;
        IsOnGround = true;
        IsOverGround = true;
        IsOnMineCart = false;
        IsHangingFromWire = false;
        IsSmoothJumpingThree = false;
        IsSmoothCamera = false;
        IsFubenPlayerRotation = false;
        mIsCrash = false;
        mJumpCrash = false;
        mIsTeared = false;
        mIsBearWoman = false;
        mIsCancelGravity = false;
        mIsResurrect = false;
        mResurrectAddBlood = 0;
        mbIsFinalSprinting = false;
        CurrentJumpVelocity = 0f;
        distanceAlongRight = 0f;
        PlayerXOffset = 0f;
        jumpForLeftRightTime = 0f;
        mDropRunDistance = 0f;
        ResetLongBounceData();
        ResetSecondFloor();
        ResetEndlessSpeedData();
        ResetDistanceScore();
        ResteLevelSpeedStats();
        ResetBonusTypeEffect(BonusItemType.None);

        OnTrackPiece = null;
        LastTrackPiece = null;
        currentSegment = 0;
        mSegmentDistance = 0f;
        mRunDistanceTotal = 0f;
        mRunDistanceCounted = 0f;
        mRunVelocity = 0f;
        mMaxRunVelocity = 0f;
        PlayerVelocity = Vector3.zero;
        mIsMoveStartPiece = false;
        mLastAimLocation = GameController.SharedInstance != null ? GameController.SharedInstance.CurrentPlayerAimLocation : GameModeSubwayRoad.Middle;
        if (CharacterModelx != null)
        {
            ResetModelPose();
        }

        PlayerStats player = GameProfile.SharedInstance != null ? GameProfile.SharedInstance.Player : null;
        if (player != null && bPrewarPropsStates.Count == 0)
        {
            // The props owned now are this run's; each is spent once.
            player.mPrewarPropsDataMgr.StatOwnPrewarProps(bPrewarPropsStates);
            player.mPrewarPropsDataMgr.ResetPropsCostEachRound();
            player.mPrewarPropsDataMgr.OpeningPropsCost();
        }

        mPlayerMaxBlood = 1000;
        CharacterStats character = GameProfile.SharedInstance != null ? GameProfile.SharedInstance.GetActiveCharacter() : null;
        if (character != null && character.initHp > 0)
        {
            mPlayerMaxBlood = character.initHp;
        }
        // The HP props add their points ("体力上限提高#点"); the boss one's only in a boss fight.
        bool boss = GameController.SharedInstance != null && GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss;
        if (player != null && IsPrewarPropOn(PrewarPropEffectType.IntensifyHp))
        {
            mPlayerMaxBlood += player.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.IntensifyHp);
        }
        if (player != null && boss && IsPrewarPropOn(PrewarPropEffectType.Boss_IntensifyHp))
        {
            mPlayerMaxBlood += player.mPrewarPropsDataMgr.PrewarPropsEffectValue(PrewarPropEffectType.Boss_IntensifyHp);
        }
        mPlayerCurrentBlood = mPlayerMaxBlood;
        if (boss)
        {
            // The attack props' percent on what the boss takes per hit, for this fight.
            int attack = 0;
            PrewarPropEffectType[] attackTypes = {
                PrewarPropEffectType.Super_AttkHurt_0, PrewarPropEffectType.Super_AttkHurt_1, PrewarPropEffectType.Super_AttkHurt_2, PrewarPropEffectType.Boss_AttkHurt };
            foreach (PrewarPropEffectType type in attackTypes)
            {
                if (IsPrewarPropOn(type) && player != null)
                {
                    attack += player.mPrewarPropsDataMgr.PrewarPropsEffectValue(type);
                }
            }
            BossManager.Instance.AttackAdd = 1f + attack / 100f;
        }
        mDropHpStage = 1;
        mDropHpRate = 1f;

        InitLetterData();
    }

    private bool IsPrewarPropOn(PrewarPropEffectType type)
    {
        bool value = false;
        return bPrewarPropsStates.TryGetValue(type, out value) && value;
    }

    /// <summary>
    /// Called when the intro hands the runner over: the run starts here. The runner first runs
    /// through the given start points, then onto the first track piece (MoveStartTrackPiece).
    /// </summary>
    public void StartMoveOneTrackPiece(List<Transform> startMovePosList)
    {
        ResetRunData();
        Hold = false;
        mStartMovePoints.Clear();
        mStartMoveIndex = 0;
        if (startMovePosList != null)
        {
            foreach (Transform trans in startMovePosList)
            {
                if (trans != null)
                {
                    mStartMovePoints.Add(trans.position);
                }
            }
        }
        PreviousLocation = currentPosition;
        newPlayerY = currentPosition.y;
        doPlayAnimation(AnimType.kMyRun, false, false, 0.1f);
    }

    /// <summary>
    /// Runs the runner toward the next start point, then toward the start of the first track
    /// piece; on arriving it is on the track and the run proper (HP drain) begins.
    /// </summary>
    private void MoveStartTrackPiece()
    {
        if (OnTrackPiece == null)
        {
            return;
        }
        List<Vector3> path = GetGeneratedPath();
        if (path == null || path.Count < 2)
        {
            return;
        }
        if (mRunVelocity <= 0f)
        {
            mRunVelocity = mMaxRunVelocity > 0f ? mMaxRunVelocity : GameProfile.SharedInstance.GetMaxSpeed();
        }
        float step = getRunVelocity() * Time.deltaTime;
        while (step > 0f)
        {
            Vector3 target = mStartMoveIndex < mStartMovePoints.Count ? mStartMovePoints[mStartMoveIndex] : path[0];
            Vector3 toTarget = target - currentPosition;
            float distance = toTarget.magnitude;
            if (distance > step)
            {
                currentDirection = toTarget / distance;
                currentPosition += currentDirection * step;
                break;
            }
            currentPosition = target;
            step -= distance;
            if (mStartMoveIndex < mStartMovePoints.Count)
            {
                mStartMoveIndex++;
                continue;
            }
            // On the track: the run along the path starts from its first point.
            mIsMoveStartPiece = true;
            currentSegment = 0;
            mSegmentDistance = 0f;
            currentDirection = (path[1] - path[0]).normalized;
            break;
        }
        tempVec3 = currentDirection;
        tempVec3.y = 0f;
        if (tempVec3.sqrMagnitude > float.Epsilon)
        {
            transform.forward = tempVec3;
        }
        SetPlayerVelocity(getRunVelocity(), false);
        transform.position = currentPosition;
        newPlayerY = currentPosition.y;
        PreviousLocation = currentPosition;
    }

    /// <summary>
    /// Carries on the shrink of the model that the intro started (NewStartingTemple).
    /// </summary>
    private void ChangeScale()
    {
        Transform model = CharacterModelx != null ? CharacterModelx.transform : null;
        if (model == null || changeScaleTime <= 0f)
        {
            return;
        }
        changeScaleTime += Time.deltaTime * 0.01f;
        model.localScale = Vector3.Lerp(model.localScale, Vector3.one * 0.6f, changeScaleTime);
    }

    #endregion

    #region 沿赛道移动

    /// <summary>
    /// Makes piece the one the runner is on, starting at its first segment. Entering a piece builds
    /// its path when that has not happened yet.
    /// </summary>
    public void ChooseNextTrackPiece(TrackPiece piece)
    {
        OnTrackPiece = piece;
        currentSegment = 0;
        if (piece == null)
        {
            return;
        }
        if ((piece.GeneratedPath == null || piece.GeneratedPath.Count < 2) && piece.NextTrackPiece != null)
        {
            piece.CreateSpline();
        }
        if (!piece.IsAZipLine && IsHangingFromWire)
        {
            IsHangingFromWire = false;
            // Off the wire: the model hangs no more, and the jump that grabbed it is over.
            ResetModelPose();
            ResetSecondFloor();
            doPlayAnimation(AnimType.kZiplineExit, false, true, 0.1f);
            doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
        }
        // The mine is ridden in a cart, from its entrance to its exit.
        if (piece.TrackType == TrackPiece.PieceType.kTPMineEntrance && !IsOnMineCart && !IsDead)
        {
            IsOnMineCart = true;
            lastZiplineRotation = 0f;
            doPlayAnimation(AnimType.kMinecartEnter, false, true, 0.1f);
            doPlayAnimation(AnimType.kMinecartIdle, true, true, 0.1f);
        }
        else if (piece.TrackType == TrackPiece.PieceType.kTPMineExit && IsOnMineCart)
        {
            IsOnMineCart = false;
            ResetModelPose();
            doPlayAnimation(AnimType.kMinecartExit, false, true, 0.1f);
            doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
        }
    }

    /// <summary>
    /// The model back on the runner, as a wire (hanging from the hands) or a cart (tilting on a wheel) may have moved it.
    /// </summary>
    private void ResetModelPose()
    {
        CharacterModelx.transform.localPosition = Vector3.zero;
        CharacterModelx.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Moves the runner along the path of the piece it is on by this frame's run distance (once
    /// per frame), passing on to the next piece at the end of the path. Gives the point on the
    /// path and its direction, and returns how far along the current segment the point is (0..1).
    /// </summary>
    public float CalcPointAlongTrackPiece(TrackPiece piece, float currentY, out Vector3 point, out Vector3 direction)
    {
        point = currentPosition;
        point.y = currentY;
        direction = currentDirection;
        if (piece == null)
        {
            return 0f;
        }
        List<Vector3> path = GetGeneratedPath();
        if (path == null || path.Count < 2)
        {
            return 0f;
        }
        if (Time.frameCount != mLastMoveFrame)
        {
            mLastMoveFrame = Time.frameCount;
            float step = PlayerVelocity.magnitude * Time.deltaTime;
            mSegmentDistance += step;
            mRunDistanceTotal += step;
        }

        float segmentLength = 0f;
        while (true)
        {
            if (currentSegment >= path.Count - 1)
            {
                TrackPiece next = OnTrackPiece.UseAlternatePath && OnTrackPiece.Alternate_NextTrackPiece != null ? OnTrackPiece.Alternate_NextTrackPiece : OnTrackPiece.NextTrackPiece;
                if (next == null)
                {
                    // Nothing built ahead yet: wait at the end of the path.
                    currentSegment = path.Count - 2;
                    mSegmentDistance = (path[currentSegment + 1] - path[currentSegment]).magnitude;
                    break;
                }
                ChooseNextTrackPiece(next);
                path = GetGeneratedPath();
                if (path == null || path.Count < 2)
                {
                    point = currentPosition;
                    return 0f;
                }
                continue;
            }
            segmentLength = (path[currentSegment + 1] - path[currentSegment]).magnitude;
            if (mSegmentDistance <= segmentLength)
            {
                break;
            }
            mSegmentDistance -= segmentLength;
            currentSegment++;
        }

        segmentLength = (path[currentSegment + 1] - path[currentSegment]).magnitude;
        float percent = segmentLength > float.Epsilon ? Mathf.Clamp01(mSegmentDistance / segmentLength) : 1f;
        point = Vector3.Lerp(path[currentSegment], path[currentSegment + 1], percent);
        if (segmentLength > float.Epsilon)
        {
            direction = (path[currentSegment + 1] - path[currentSegment]) / segmentLength;
        }
        return percent;
    }

    /// <summary>
    /// The track dropped by a unit or more in one frame: the runner falls onto it instead of
    /// snapping down.
    /// </summary>
    private void DownHillPath()
    {
        IsJumping = true;
        IsOnGround = false;
        CurrentJumpVelocity = 0f;
        mSmoothJumpingHeight = transform.position.y;
    }

    private bool IsAffectedByGravity()
    {
        return !IsHangingFromWire && !IsOnMineCart;
    }

    public bool IsOnAZipline()
    {
        return IsHangingFromWire || (OnTrackPiece != null && OnTrackPiece.IsAZipLine && IsJumping);
    }

    private void onStartZipLineHang(TrackPiece piece, int segment)
    {
        IsHangingFromWire = true;
        lastZiplineRotation = 0f;
        doPlayAnimation(AnimType.kZiplineEnter, false, true, 0.1f);
        doPlayAnimation(AnimType.kZiplineIdle, true, true, 0.1f);
    }

    public float getRunVelocity()
    {
        return mRunVelocity;
    }

    /// <summary>
    /// The boost speed: the stage speed raised by the boost factor.
    /// </summary>
    public float getModfiedMaxRunVelocity()
    {
        float max = mMaxRunVelocity > 0f ? mMaxRunVelocity : GameProfile.SharedInstance.GetMaxSpeed();
        return max * BoostVelocityScale;
    }

    /// <summary>
    /// Sets the stage speed the run speed ramps to; the first stage of a run is its speed at once.
    /// </summary>
    private void SetMaxRunVelocity(float velocity)
    {
        if (mMaxRunVelocity <= 0f)
        {
            mRunVelocity = velocity;
        }
        mMaxRunVelocity = velocity;
    }

    /// <summary>
    /// Velocity along the track direction. Without onlyThisFrame the speed also becomes the run
    /// speed; with it only this frame's movement uses it (slow-downs while torn or dying).
    /// </summary>
    public void SetPlayerVelocity(float velocity, bool onlyThisFrame = false)
    {
        if (!onlyThisFrame)
        {
            mRunVelocity = velocity;
        }
        Vector3 dir = currentDirection.sqrMagnitude > float.Epsilon ? currentDirection.normalized : transform.forward;
        PlayerVelocity = dir * velocity;
    }

    private void doResetForce()
    {
        PlayerForce = Vector3.zero;
    }

    /// <summary>
    /// Per frame while running: ramps the run speed, spends the boost distance, scores the distance
    /// run, times out the combo and notices lane changes. The HP stage is the drain per unit run in
    /// endless and boss runs; level runs drain 1 per unit (their stage is the obstacle damage).
    /// </summary>
    private void doUpdateHighSpeedRun()
    {
        if (IsDead)
        {
            // Died this frame: the runner stops.
            PlayerVelocity = Vector3.zero;
            return;
        }
        float runDistance = mRunDistanceTotal - mRunDistanceCounted;
        mRunDistanceCounted = mRunDistanceTotal;
        mDropHpRate = GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben ? 1f : mDropHpStage;

        // Until the first speed stage is read the runner keeps its speed.
        float target = mMaxRunVelocity > 0f ? mMaxRunVelocity : mRunVelocity;
        float acceleration = RunAcceleration;
        if (HasBoost)
        {
            BoostDistanceLeft -= runDistance;
            if (BoostDistanceLeft < 0f)
            {
                BoostDistanceLeft = 0f;
            }
            if (BoostDistanceLeft > BonusItemProtoData.SharedInstance.BoostStartSlowDownDistance)
            {
                target = getModfiedMaxRunVelocity();
                acceleration = mBoostAcceleration;
            }
        }
        if (!IsLongBounce)
        {
            if (mRunVelocity < target)
            {
                mRunVelocity = Mathf.Min(target, mRunVelocity + acceleration * Time.deltaTime);
            }
            else if (mRunVelocity > target)
            {
                mRunVelocity = Mathf.Max(target, mRunVelocity - RunDeceleration * Time.deltaTime);
            }
        }

        UpdateDistanceScore(runDistance);

        if (ComboCount > 1)
        {
            mComboTime += Time.deltaTime;
            if (mComboTime >= ComboKeepTime)
            {
                BreakCombo();
            }
        }

        if (mbIsFinalSprinting && !HasBoost)
        {
            mbIsFinalSprinting = false;
            Kill(DeathTypes.Fall, "FinalSprintEnd");
        }

        GameController gameController = GameController.SharedInstance;
        if (gameController.CurrentGameMode == GameMode.Subway && gameController.CurrentPlayerAimLocation != mLastAimLocation)
        {
            OnLaneChanged(gameController.CurrentPlayerAimLocation > mLastAimLocation);
            mLastAimLocation = gameController.CurrentPlayerAimLocation;
        }

        UpdateSecondFloor();

        // A springboard under the runner bounces it the length its LongBounceLenght gives.
        Transform springboard = OnTrackPiece != null && !IsLongBounce ? OnTrackPiece.GetSpringboard(transform.position, transform.forward, transform.right) : null;
        if (springboard != null)
        {
            LongBounceLenght length = springboard.GetComponent<LongBounceLenght>();
            PlayerLongBounce(length != null ? length.Lenght : 100f);
        }

        // Where the runner is across the track (ledges and ziplines read it): the lane offset in
        // Subway mode, the aimed side in Normal mode and in a cart (which keeps to its rails and
        // leans to the side aimed at).
        if (gameController.CurrentGameMode == GameMode.Subway && !IsOnMineCart)
        {
            PlayerXOffset = distanceAlongRight;
        }
        else
        {
            PlayerXOffset = gameController.CurrentPlayerAimLocation == GameModeSubwayRoad.Left ? -MaxOffsetX
                : gameController.CurrentPlayerAimLocation == GameModeSubwayRoad.Right ? MaxOffsetX : 0f;
        }
    }

    /// <summary>
    /// A lane change shows the sideways jump; in the air gravity holds while crossing the lane.
    /// </summary>
    private void OnLaneChanged(bool toRight)
    {
        if (IsDead)
        {
            return;
        }
        jumpForLeftRightTime = LaneChangeTime;
        if (IsJumping)
        {
            mIsCancelGravity = true;
            mCancelGravityTime = 0f;
        }
        else if (!IsSliding && !mIsCrash && !mIsBearWoman)
        {
            doPlayAnimation(toRight ? AnimType.kMyRightJump : AnimType.kMyLeftJump, false, true, 0.1f);
            doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
        }
    }

    /// <summary>
    /// Score per unit run, by the distance stage: the score table in endless and boss runs, the
    /// level's score ratios in level runs.
    /// </summary>
    private void UpdateDistanceScore(float runDistance)
    {
        if (runDistance <= 0f)
        {
            return;
        }
        int rate = 1;
        GameController gameController = GameController.SharedInstance;
        if (gameController.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            FubenConfigData fubenData = null;
            if (LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(GameLevelMgr.SharedInstance.LevelToPlay, out fubenData)
                && fubenData.scoreRatios != null && fubenData.scoreRatios.Length > 0)
            {
                rate = fubenData.scoreRatios[Mathf.Clamp(indexInLevelMode - 1, 0, fubenData.scoreRatios.Length - 1)];
            }
        }
        else
        {
            TrackDistanceRateConfigData scoreData = null;
            if (LoadConfigMgr.Instance.mDicTrackDistanceRateConfigData.TryGetValue((int)eDistanceRateState.eDistanceRateState_Score, out scoreData))
            {
                int distance = (int)gameController.DistanceTraveled;
                for (int i = 0; i < scoreData.nRate.Length; i++)
                {
                    rate = scoreData.nRate[i];
                    if (scoreData.bEndless[i] || (distance >= scoreData.nMinDistanceStage[i] && distance < scoreData.nMaxDistanceStage[i]))
                    {
                        break;
                    }
                }
            }
        }
        mDistanceScoreRest += runDistance * rate;
        int add = (int)mDistanceScoreRest;
        if (add > 0)
        {
            mDistanceScoreRest -= add;
            AddScore(add);
        }
    }

    #endregion

    #region 跳跃和滑铲

    public void Jump(float delay = 0f)
    {
        if (delay > 0f)
        {
            JumpAfterDelay = true;
            JumpDelay = delay;
            return;
        }
        JumpAfterDelay = false;
        if (IsDead || Hold || IsJumping || IsFalling || mIsBearWoman)
        {
            return;
        }
        // Where the zip line's wire can be grabbed (JumpToSecondFloor's segments), the jump goes up to it.
        if (OnTrackPiece != null && OnTrackPiece.IsAZipLine && currentSegment >= 3 && currentSegment <= 5 && JumpToSecondFloor())
        {
            nFinshJumpNum++;
            return;
        }
        if (IsSliding)
        {
            StopSliding();
            RecoverPlayingParticleFXLocalPosition();
        }
        float velocity = JumpVelocity;
        if (SuperShoeDuration > 0f)
        {
            velocity *= 1.4f;
        }
        CurrentJumpVelocity = velocity;
        IsJumping = true;
        IsJumpingUpPhase = true;
        IsOnGround = false;
        nFinshJumpNum++;
        if (AudioManager.SharedInstance != null)
        {
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PlayerJump);
        }
        doPlayAnimation(AnimType.kMyJump, false, false, 0.1f);
    }

    /// <summary>
    /// Slides under low obstacles for SlideDuration; in the air it first drops the runner fast.
    /// </summary>
    public void Slide()
    {
        if (IsDead || Hold || IsFalling || IsHangingFromWire || mIsBearWoman)
        {
            return;
        }
        if (IsJumping)
        {
            ShouldFastDown = true;
            CurrentJumpVelocity = Mathf.Min(CurrentJumpVelocity, PlayerGravityFastDown * 0.25f);
        }
        if (!IsSliding)
        {
            nFinshSliderNum++;
        }
        IsSliding = true;
        TimeSinceSlideStart = 0f;
        if (PlayerCollider != null)
        {
            tempVec3 = PlayerCollider.center;
            tempVec3.y = 0.3f;
            PlayerCollider.center = tempVec3;
            PlayerCollider.radius = 0.3f;
        }
        IsDucking = IsOnMineCart;   // in a cart the slide is a duck
        doPlayAnimation(IsDucking ? AnimType.kMinecartDuck : AnimType.kMySlide, false, true, 0.1f);
        SpawnPlayerParticleEffect(PlayerParticleEffect.DustSlide, SlideDuration, true);
    }

    public void StopSliding()
    {
        IsSliding = false;
        IsDucking = false;
        TimeSinceSlideStart = 0f;
        if (PlayerCollider != null)
        {
            tempVec3 = PlayerCollider.center;
            tempVec3.y = 0.6f;
            PlayerCollider.center = tempVec3;
            PlayerCollider.radius = 0.44f;
        }
        ResetEffect(PlayerParticleEffect.DustSlide);
        if (!IsDead && !IsJumping && !mIsBearWoman)
        {
            doPlayAnimation(AnimType.kMyRun, false, true, 0.1f);
        }
    }

    public void Stumble(float delay = 0f)
    {
        if (delay > 0f)
        {
            StumbleAfterDelay = true;
            StumbleDelay = delay;
            return;
        }
        StumbleAfterDelay = false;
        if (IsDead)
        {
            return;
        }
        IsStumbling = true;
        TimeSinceStumbleStart = 0f;
        StumbleKillTimer = 0f;
        doPlayAnimation(AnimType.kMyStumble, false, true, 0.1f);
        doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
    }

    #endregion

    #region 碰撞

    void OnTriggerEnter(Collider other)
    {
        if (IsDead || Hold || other == null)
        {
            return;
        }
        string otherName = other.name;
        if (otherName.Contains("QuizStartCollider"))
        {
            isQuizStartCollisionWentThrough = true;
            IngameUIMgr.Instance.mIngameMainUI.ShowQuizWindow();
            return;
        }
        if (otherName.Contains("QuizEndCollider"))
        {
            if (isQuizAnswerWasRight == 1)
            {
                QuizRightAnswerCount++;
                updateQuizCorrectResult();
            }
            IngameUIMgr.Instance.mIngameMainUI.resetQuizWindow();
            return;
        }

        BullObstacle bull = FindInParents<BullObstacle>(other.transform);
        if (bull != null)
        {
            if (IsJumping && !IsJumpingUpPhase)
            {
                doJumpFromBull(bull, other);
            }
            else
            {
                HitObstacle(other, null);
            }
            return;
        }

        FatWomanMgr fatWoman = FindInParents<FatWomanMgr>(other.transform);
        if (fatWoman != null)
        {
            if (!mIsBearWoman && !HasBoost)
            {
                mIsBearWoman = true;
                mBearFatWomanNum++;
                mBearFatWomanTime = 3f;
                doPlayAnimation(AnimType.kMyBearUp, false, true, 0.1f);
            }
            return;
        }

        if (getObstacleInParent(other.transform) != null)
        {
            HitObstacle(other, FindInParents<EnemyColliderType>(other.transform));
        }
    }

    /// <summary>
    /// An obstacle reached the runner. A boost knocks it away; the dodge its collider asks for
    /// (jump or slide) passes it; a shield takes the hit; otherwise it is a crash, and a lane
    /// obstacle also pushes the runner to the lane beside it.
    /// </summary>
    private void HitObstacle(Collider other, EnemyColliderType colliderType)
    {
        if (HasBoost || mIsWildBoost)
        {
            HitOtherFly(other);
            return;
        }
        if (colliderType != null)
        {
            if (colliderType.colliderType == ColliderType.jump && IsJumping)
            {
                return;
            }
            if (colliderType.colliderType == ColliderType.slide && IsSliding)
            {
                nFinshSliderTong++;
                return;
            }
        }
        if (HasInvincibility)
        {
            return;
        }
        if (HasShield)
        {
            HurtShield(1);
            HitOtherFly(other);
            return;
        }
        if (colliderType != null && GameController.SharedInstance.CurrentGameMode == GameMode.Subway)
        {
            if (colliderType.colliderType == ColliderType.turnToLeft)
            {
                GameController.SharedInstance.MoveSubwayPosLeft();
            }
            else if (colliderType.colliderType == ColliderType.turnToRight)
            {
                GameController.SharedInstance.MoveSubwayPosRight();
            }
        }
        Crash(GetObstacleHurt(), IsJumping);
    }

    /// <summary>
    /// Damage of one obstacle: the level's hurt of the current stage in level runs, the HP stage
    /// times ObstacleHurtBase otherwise, less the ReduceHurt prop in use.
    /// </summary>
    private int GetObstacleHurt()
    {
        int hurt = GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben ? mDropHpStage : mDropHpStage * ObstacleHurtBase;
        PlayerStats player = GameProfile.SharedInstance.Player;
        PrewarPropEffectType[] reduceTypes = {
            PrewarPropEffectType.ReduceHurt_0, PrewarPropEffectType.ReduceHurt_1, PrewarPropEffectType.ReduceHurt_2,
            PrewarPropEffectType.Super_ReduceHurt_0, PrewarPropEffectType.Super_ReduceHurt_1, PrewarPropEffectType.Super_ReduceHurt_2 };
        int reduce = 0;
        foreach (PrewarPropEffectType type in reduceTypes)
        {
            if (IsPrewarPropOn(type) && player != null)
            {
                reduce = player.mPrewarPropsDataMgr.PrewarPropsEffectValue(type);
            }
        }
        return hurt * Mathf.Clamp(100 - reduce, 0, 100) / 100;
    }

    /// <summary>
    /// The runner is hit: loses hurt HP, the combo breaks, the runner reels for mTotleCrashTime
    /// and is briefly invincible. knock marks a hit in the air, which rolls on landing. With no HP
    /// left the run ends.
    /// </summary>
    public void Crash(int hurt, bool knock)
    {
        if (IsDead)
        {
            return;
        }
        mCrashNum++;
        mIsCrash = true;
        mJumpCrash = knock && IsJumping;
        mCrashTime = 0f;
        mTintTime = 0.5f;
        BreakCombo();
        if (IsSliding)
        {
            StopSliding();
        }
        SpawnPlayerParticleEffect(PlayerParticleEffect.Crash_Prefab, 1f, true);
        if (AudioManager.SharedInstance != null)
        {
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.hurt_male, false);
        }

        mPlayerCurrentBlood -= hurt;
        if (mPlayerCurrentBlood <= 0)
        {
            mPlayerCurrentBlood = 0;
            IngameUIMgr.Instance.UpdataPlayerBlood();
            Kill(DeathTypes.SceneryRock, "Crash");
            return;
        }
        IngameUIMgr.Instance.UpdataPlayerBlood();

        HasInvincibility = true;
        InvincibilityTimeLeft = Mathf.Max(InvincibilityTimeLeft, 1.5f);
        doPlayAnimation(mJumpCrash ? AnimType.kMyJumpCrash : AnimType.kMyCrash, false, true, 0.1f);
        if (!mJumpCrash)
        {
            doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
        }
    }

    public Obstacle getObstacleInParent(Transform trans)
    {
        return FindInParents<Obstacle>(trans);
    }

    /// <summary>
    /// Takes the obstacles off the piece the runner is on and the next count pieces (1 when a rival
    /// tears, 2 when the runner is about to die, so nothing is hit meanwhile).
    /// </summary>
    public void ClearObstacle(int count)
    {
        TrackPiece piece = OnTrackPiece;
        for (int i = 0; i <= count && piece != null; i++)
        {
            piece.SetOriginObstacleState(false);
            piece = piece.NextTrackPiece;
        }
    }

    /// <summary>
    /// Clears the obstacles ahead: over clearTrackNum pieces when given, otherwise over the pieces
    /// starting within covery units ahead. notBoosting shows the clearing effect on the runner.
    /// </summary>
    public void SiteClearing(int covery, bool notBoosting, int clearTrackNum = 0)
    {
        if (clearTrackNum > 0)
        {
            ClearObstacle(clearTrackNum);
        }
        else
        {
            float distance = 0f;
            TrackPiece piece = OnTrackPiece;
            while (piece != null && distance <= covery)
            {
                piece.SetOriginObstacleState(false);
                distance += piece.GeneratedPathLength > 0f ? piece.GeneratedPathLength : piece.EstimatedPathLength;
                if (piece.GeneratedPathLength <= 0f && piece.EstimatedPathLength <= 0f)
                {
                    break;
                }
                piece = piece.NextTrackPiece;
            }
        }
        if (notBoosting)
        {
            SpawnPlayerParticleEffect(PlayerParticleEffect.Boost_Hit_obstacle, 1f, true);
        }
    }

    #endregion

    #region 死亡和复活

    /// <summary>
    /// Ends the runner's life. With no HP left and an unused end-sprint prop the runner sprints on
    /// instead, until that boost ends. Otherwise the run ends (GameController.doEndGame): after
    /// DeathShowTime the resurrect offer opens, or the run fails once the resurrections are used up.
    /// </summary>
    public void Kill(DeathTypes type, string reason, bool byTear = false)
    {
        if (IsDead)
        {
            return;
        }
        if (!byTear && mPlayerCurrentBlood <= 0 && !mbIsFinalSprinting && StartFinalSprint())
        {
            return;
        }
        IsDead = true;
        DeathType = type;
        mbIsFinalSprinting = false;
        IsSliding = false;
        IsStumbling = false;
        mIsCrash = false;
        mIsBearWoman = false;
        ResetBonusTypeEffect(BonusItemType.None);
        BreakCombo();
        PlayerVelocity = Vector3.zero;
        Debug.Log("GamePlayer Kill " + type + " " + reason);

        if (byTear)
        {
            doPlayAnimation(AnimType.kMyDeathTearCard, false, true, 0.1f);
        }
        else if (type == DeathTypes.Fall && mPlayerCurrentBlood <= 0)
        {
            doPlayAnimation(AnimType.KMyDown, false, true, 0.1f);
        }
        else if (type == DeathTypes.Fall || type == DeathTypes.Ledge || type == DeathTypes.MineLedge || type == DeathTypes.WaterFall)
        {
            doPlayAnimation(AnimType.kDeathFall, false, true, 0.1f);
        }
        else
        {
            doPlayAnimation(AnimType.kMyFailDown, false, true, 0.1f);
        }
        if (IngameUIMgr.Instance != null)
        {
            IngameUIMgr.Instance.CloseBloodTipEffect();
        }
        GameController.SharedInstance.doEndGame(DeathShowTime, true);
    }

    private bool StartFinalSprint()
    {
        PrewarPropEffectType type = IsPrewarPropOn(PrewarPropEffectType.EndQuicknessSprint) ? PrewarPropEffectType.EndQuicknessSprint : PrewarPropEffectType.EndSprint;
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (!IsPrewarPropOn(type) || player == null)
        {
            return false;
        }
        bPrewarPropsStates[type] = false;
        mbIsFinalSprinting = true;
        StartBoost(player.mPrewarPropsDataMgr.PrewarPropsEffectValue(type), 4f, 50f);
        return true;
    }

    public void StartDeathRotation(bool towardRight)
    {
        HasDeathRotation = true;
        Transform model = CharacterModelx != null ? CharacterModelx.transform : transform;
        DeathRotationQuat = model.rotation * Quaternion.AngleAxis(towardRight ? -90f : 90f, Vector3.forward);
    }

    /// <summary>
    /// Puts the runner back on the track, running, with the obstacles just ahead cleared and a few
    /// seconds of invincibility.
    /// </summary>
    public void ResurrectPlayer()
    {
        IsDead = false;
        Hold = false;
        HasDeathRotation = false;
        IsFalling = false;
        IsJumping = false;
        IsSliding = false;
        IsStumbling = false;
        IsHangingFromWire = false;
        mIsCrash = false;
        mJumpCrash = false;
        mIsTeared = false;
        IsOnGround = true;
        IsOverGround = true;
        CurrentJumpVelocity = 0f;
        TimeSinceFallStart = 0f;
        if (CharacterModelx != null)
        {
            CharacterModelx.transform.localPosition = Vector3.zero;
            CharacterModelx.transform.localRotation = Quaternion.identity;
        }
        transform.position = currentPosition;
        newPlayerY = currentPosition.y;
        PreviousLocation = currentPosition;
        ClearObstacle(2);
        HasInvincibility = true;
        InvincibilityTimeLeft = 3f;
        SetPlayerVelocity(getRunVelocity(), false);
        doPlayAnimation(AnimType.kMyRun, false, true, 0.1f);
        SpawnPlayerParticleEffect(PlayerParticleEffect.Activate, 1f, true);
        IngameUIMgr.Instance.UpdataPlayerBlood();
    }

    /// <summary>
    /// A resurrection was granted: the runner comes back and HP refills as it runs (UpdataPlayerBlood).
    /// </summary>
    public void FightSuccess()
    {
        mIsResurrect = true;
        mResurrectRunDistance = 0f;
        mResurrectAddBlood = mPlayerMaxBlood - mPlayerCurrentBlood;
        IngameUIMgr.Instance.mIngameMainUI.setBloodCircleEffectState(true);
        ResurrectPlayer();
    }

    /// <summary>
    /// No resurrection: the run is over.
    /// </summary>
    public void FightFail()
    {
        mIsResurrect = false;
        Hold = true;
        PlayerVelocity = Vector3.zero;
        ResetBonusTypeEffect(BonusItemType.None);
    }

    /// <summary>
    /// The runner tore down a rival's name tag.
    /// </summary>
    public void TearedDown()
    {
        TearDownCount++;
        doPlayAnimation(AnimType.kMyTearDown, false, true, 0.1f);
        doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
    }

    private void OnFlootFinishBack()
    {
        if (!IsDead)
        {
            doPlayAnimation(AnimType.kMyRun, false, true, 0.1f);
        }
    }

    private void FatWomanBearDown()
    {
        mIsBearWoman = false;
        mBearFatWomanTime = 0f;
        doPlayAnimation(AnimType.kMyBearDown, false, true, 0.1f);
        doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
    }

    public void ShakePhoneEnemyDropItem(int frequency)
    {
        if (mEnemyDropPropItem == null)
        {
            mEnemyDropPropItem = GetComponent<EnemyDropPropItem>();
            if (mEnemyDropPropItem == null)
            {
                mEnemyDropPropItem = gameObject.AddComponent<EnemyDropPropItem>();
            }
        }
        mEnemyDropPropItem.DropPropItem(frequency);
    }

    #endregion

    #region 血量和分数

    public void AddPlayerCurrentBlood(int value)
    {
        mPlayerCurrentBlood = Mathf.Clamp(mPlayerCurrentBlood + value, 0, mPlayerMaxBlood);
        IngameUIMgr.Instance.UpdataPlayerBlood();
    }

    public void AddScore(int value)
    {
        Score += value;
        IngameUIMgr.Instance.SetScore(Score);
    }

    /// <summary>
    /// A star: its value goes to the score at once.
    /// </summary>
    public void StartAddScroe(int value)
    {
        ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_StarScore, value);
        GainAttributeTipMgr.Instance.GainAttributeTip(eGainType.eGainType_Score, value, true);
        AddScore(value);
    }

    public void AddCoinsToScore(int count)
    {
        CoinCountTotal += count;
        IngameUIMgr.Instance.SetCoin(CoinCountTotal);
    }

    public void AddGemsToScore(int count)
    {
        GemCountTotal += count;
    }

    /// <summary>
    /// One more combo step: a combo past a stage of the combo table pays value times its ratio
    /// less one on top, as extra score.
    /// </summary>
    public void AddComboCount(int value)
    {
        ComboCount++;
        mComboTime = 0f;
        if (ComboCount > MaxComboCount)
        {
            MaxComboCount = ComboCount;
        }
        LoadConfigMgr.Instance.LoadComboConfigData();
        float ratio = 1f;
        foreach (ComboConfigData data in LoadConfigMgr.Instance.mLstComboConfigData)
        {
            if (ComboCount >= data.nStageValue && data.fRatio > ratio)
            {
                ratio = data.fRatio;
            }
        }
        int bonus = (int)(value * (ratio - 1f));
        if (bonus > 0)
        {
            ExtraScore += bonus;
            Score += bonus;
            ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_Combo, bonus);
        }
        IngameUIMgr.Instance.UpdateComboMainUI();
    }

    private void BreakCombo()
    {
        ComboCount = 1;
        tempCoinCount = 0;
        ExtraScore = 0f;
        mComboTime = 0f;
    }

    /// <summary>
    /// Score bonus of the prewar props spent this run (1% each).
    /// </summary>
    public void UpdateSpecialUseProp(int propCount, int isUse)
    {
        mScorAddition = isUse == 0 ? 0 : propCount;
    }

    #endregion

    #region 道具效果

    public bool HasBonusEffect(BonusItemType type)
    {
        switch (type)
        {
            case BonusItemType.Vacuum:
                return mbBonusTypeVacuumEffect;
            case BonusItemType.Shield:
                return HasShield;
            case BonusItemType.Boost:
                return HasBoost;
            case BonusItemType.Shoe:
                return SuperShoeDuration > 0f;
        }
        return false;
    }

    /// <summary>
    /// Ends one power-up, or all of them for None.
    /// </summary>
    public void ResetBonusTypeEffect(BonusItemType type)
    {
        if (type == BonusItemType.Vacuum || type == BonusItemType.None)
        {
            VacuumDuration = 0f;
            mbBonusTypeVacuumEffect = false;
            ResetEffect(PlayerParticleEffect.CoinMagnet);
        }
        if (type == BonusItemType.Shoe || type == BonusItemType.None)
        {
            SuperShoeDuration = 0f;
            ResetEffect(PlayerParticleEffect.SuperShoe_doing);
        }
        if (type == BonusItemType.Shield || type == BonusItemType.None)
        {
            if (HasShield)
            {
                EndShield(false);
            }
        }
        if (type == BonusItemType.Boost || type == BonusItemType.None)
        {
            if (HasBoost)
            {
                EndBoost(false);
            }
            mIsWildBoost = false;
            ResetInvincibility();
        }
    }

    /// <summary>
    /// Boost for distance units at the boost speed, reached with acceleration per second;
    /// invincible meanwhile and for invincibleTime seconds once it slows down. A negative
    /// invincibleTime is the wild boost of the sprint skill: distance is then in seconds, and
    /// obstacles are knocked away rather than taken off the track.
    /// </summary>
    public void StartBoost(float distance, float invincibleTime, float acceleration)
    {
        if (IsDead)
        {
            return;
        }
        mIsWildBoost = invincibleTime < 0f;
        BoostDistanceLeft = mIsWildBoost ? distance * getModfiedMaxRunVelocity() : distance;
        mBoostAcceleration = acceleration > 0f ? acceleration : 50f;
        if (mIsWildBoost)
        {
            // The sprint skill is at full speed at once.
            mRunVelocity = Mathf.Max(mRunVelocity, getModfiedMaxRunVelocity());
        }
        HasBoost = true;
        mbBonusTypeBoostEffect = true;
        HasInvincibility = true;
        InvincibilityTimeLeft = mIsWildBoost ? 4f : invincibleTime;
        TimeSinceLastPowerup = 0f;
        if (IsSliding)
        {
            StopSliding();
        }
        SpawnPlayerParticleEffect(PlayerParticleEffect.Boost, 0f, false);
        SpawnPlayerParticleEffect(PlayerParticleEffect.BoostRush, 1f, true);
        if (AudioManager.SharedInstance != null)
        {
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.BoostLoop, true);
        }
        TrackPiece piece = OnTrackPiece;
        for (int i = 0; i < 5 && piece != null; i++)
        {
            piece.checkBoostObstacle();
            piece = piece.NextTrackPiece;
        }
    }

    public void EndBoost(bool showEnd)
    {
        HasBoost = false;
        mbBonusTypeBoostEffect = false;
        BoostDistanceLeft = 0f;
        ResetEffect(PlayerParticleEffect.Boost);
        ResetEffect(PlayerParticleEffect.BoostRush);
        if (showEnd)
        {
            SpawnPlayerParticleEffect(PlayerParticleEffect.BoostEnd, 1f, true);
        }
        if (AudioManager.SharedInstance != null)
        {
            AudioManager.SharedInstance.StopGameEffectsMusic(AudioManager.Sound_List.BoostLoop);
        }
    }

    private void ResetInvincibility()
    {
        HasInvincibility = false;
        InvincibilityTimeLeft = 0f;
        SetAlpha(1f);
    }

    /// <summary>
    /// A shield that takes blockCount hits within the shield duration.
    /// </summary>
    public void StartShield(int blockCount)
    {
        if (IsDead)
        {
            return;
        }
        mShieldBlockCount = Mathf.Max(1, blockCount);
        ShieldDuration = GameProfile.SharedInstance.GetShieldDurationBoost();
        HasShield = true;
        mbBonusTypeShieldEffect = true;
        TimeSinceLastPowerup = 0f;
        SpawnPlayerParticleEffect(PlayerParticleEffect.Shield, 0f, false);
        Transform shield = playingParticleFX[(int)PlayerParticleEffect.Shield];
        shieldPS = shield != null ? shield.GetComponent<ParticleSystem>() : null;
    }

    public void HurtShield(int count)
    {
        mShieldBlockCount -= count;
        HasInvincibility = true;
        InvincibilityTimeLeft = Mathf.Max(InvincibilityTimeLeft, 1f);
        if (mShieldBlockCount <= 0)
        {
            EndShield(true);
        }
    }

    private void EndShield(bool broken)
    {
        HasShield = false;
        mbBonusTypeShieldEffect = false;
        ShieldDuration = 0f;
        mShieldBlockCount = 0;
        ResetEffect(PlayerParticleEffect.Shield);
        shieldPS = null;
        if (broken)
        {
            SpawnPlayerParticleEffect(PlayerParticleEffect.Boost_Hit_obstacle, 1f, true);
        }
    }

    public void StartVacuum(float duration)
    {
        if (IsDead)
        {
            return;
        }
        VacuumDuration = duration;
        mbBonusTypeVacuumEffect = true;
        TimeSinceLastPowerup = 0f;
        SpawnPlayerParticleEffect(PlayerParticleEffect.CoinMagnet, 0f, false);
    }

    public void StartSuperShoe(float duration)
    {
        if (IsDead)
        {
            return;
        }
        SuperShoeDuration = duration;
        TimeSinceLastPowerup = 0f;
        SpawnPlayerParticleEffect(PlayerParticleEffect.SuperShoe_doing, 0f, false);
    }

    public float GetAlpha()
    {
        return mAlpha;
    }

    public void SetAlpha(float alpha)
    {
        mAlpha = Mathf.Clamp01(alpha);
        if (RenderObject != null)
        {
            Color color = RenderObject.material.color;
            color.a = mAlpha;
            RenderObject.material.color = color;
        }
    }

    /// <summary>
    /// A hit flashes the runner red for a moment.
    /// </summary>
    private void doTintPlayer()
    {
        if (mTintTime <= 0f || RenderObject == null)
        {
            return;
        }
        mTintTime -= Time.deltaTime;
        float t = Mathf.Clamp01(mTintTime / 0.5f);
        Color color = Color.Lerp(Color.white, Color.red, t);
        color.a = mAlpha;
        RenderObject.material.color = color;
    }

    #endregion

    #region 特效

    // Effects that came from the "EffectItems" pool and go back to it.
    private HashSet<Transform> mPooledEffects = new HashSet<Transform>();

    private Transform CreateEffect(PlayerParticleEffect effect, Vector3 position, Transform parent)
    {
        if (!IsAllowSpawnPlayerParticleEffect)
        {
            return null;
        }
        Object prefab = Resources.Load("Prefabs/Effects/" + effect.ToString());
        if (prefab == null)
        {
            return null;
        }
        SpawnPool pool = null;
        Transform inst = null;
        if (PoolManager.Pools.TryGetValue("EffectItems", out pool) && prefab is GameObject)
        {
            inst = pool.Spawn(((GameObject)prefab).transform, position, Quaternion.identity, true, true);
            mPooledEffects.Add(inst);
        }
        else
        {
            GameObject go = Object.Instantiate(prefab) as GameObject;
            inst = go != null ? go.transform : null;
        }
        if (inst == null)
        {
            return null;
        }
        if (parent != null)
        {
            inst.parent = parent;
            inst.localPosition = Vector3.zero;
            inst.localRotation = Quaternion.identity;
        }
        else
        {
            inst.position = position;
        }
        ParticleSystem ps = inst.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Play();
        }
        return inst;
    }

    private void RemoveEffect(Transform inst, float delay)
    {
        if (inst == null)
        {
            return;
        }
        SpawnPool pool = null;
        if (mPooledEffects.Remove(inst) && PoolManager.Pools.TryGetValue("EffectItems", out pool))
        {
            if (delay > 0f)
            {
                StartCoroutine(DespawnLater(pool, inst, delay));
            }
            else
            {
                pool.Despawn(inst);
            }
            return;
        }
        Destroy(inst.gameObject, delay);
    }

    private System.Collections.IEnumerator DespawnLater(SpawnPool pool, Transform inst, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (inst != null && inst.gameObject.activeSelf)
        {
            pool.Despawn(inst);
        }
    }

    /// <summary>
    /// Plays an effect on the runner. With autoRemove it goes after duration seconds; otherwise it
    /// stays in playingParticleFX until ResetEffect.
    /// </summary>
    public void SpawnPlayerParticleEffect(PlayerParticleEffect effect, float duration = 1f, bool autoRemove = true)
    {
        Transform inst = CreateEffect(effect, transform.position, transform);
        if (inst == null)
        {
            return;
        }
        if (autoRemove)
        {
            RemoveEffect(inst, duration);
        }
        else
        {
            ResetEffect(effect);
            playingParticleFX[(int)effect] = inst;
        }
    }

    public void SpawnPlayerParticleEffectEx(EffectPosition where, PlayerParticleEffect effect, float duration, bool autoRemove = true)
    {
        if (where == EffectPosition.Player)
        {
            SpawnPlayerParticleEffect(effect, duration, autoRemove);
            return;
        }
        Vector3 position = where == EffectPosition.Land ? currentPosition : transform.position;
        SpawnEffectAtPosition(effect, position, duration, autoRemove);
    }

    public void SpawnEffectAtPosition(PlayerParticleEffect effect, Vector3 position, float duration, bool autoRemove)
    {
        Transform inst = CreateEffect(effect, position, null);
        if (inst != null)
        {
            RemoveEffect(inst, autoRemove ? duration : 5f);
        }
    }

    private void ResetEffect(PlayerParticleEffect effect)
    {
        Transform inst = playingParticleFX[(int)effect];
        if (inst != null)
        {
            playingParticleFX[(int)effect] = null;
            RemoveEffect(inst, 0f);
        }
    }

    private void RecoverPlayingParticleFXLocalPosition()
    {
        foreach (Transform inst in playingParticleFX)
        {
            if (inst != null && inst.parent == transform)
            {
                inst.localPosition = Vector3.zero;
            }
        }
    }

    #endregion

    #region 动画

    public string GetAnimNameByType(AnimType animType)
    {
        return AnimTypeMap[animType];
    }

    public void doPlayAnimation(AnimType animType, bool queued = false, bool blend = true, float blendTime = 0.1f)
    {
        if (AnimateObject == null || (int)animType >= (int)AnimType.kAnimTypeTotal)
        {
            return;
        }
        string animName = AnimTypeMap[animType];
        if (queued)
        {
            if (blend)
            {
                AnimateObject.CrossFadeQueued(animName);
            }
            else
            {
                AnimateObject.PlayQueued(animName);
            }
        }
        else if (blend)
        {
            AnimateObject.CrossFade(animName, blendTime, PlayMode.StopAll);
        }
        else
        {
            if (AnimateObject.IsPlaying(animName))
            {
                AnimateObject.Rewind(animName);
            }
            AnimateObject.Play(animName, PlayMode.StopAll);
        }
    }

    private void doPauseAnimation(bool pause)
    {
        if (AnimateObject == null)
        {
            return;
        }
        foreach (AnimationState state in AnimateObject)
        {
            state.speed = pause ? 0f : 1f;
        }
    }

    private void doSetAnimationTime(float time)
    {
        if (AnimateObject == null)
        {
            return;
        }
        foreach (AnimationState state in AnimateObject)
        {
            if (state.enabled)
            {
                state.time = time;
            }
        }
    }

    /// <summary>
    /// The run clip plays faster the faster the runner goes.
    /// </summary>
    private void doAdjustAnimationSpeed()
    {
        if (AnimateObject == null)
        {
            return;
        }
        AnimationState run = AnimateObject.GetClip(AnimTypeMap[AnimType.kMyRun]) != null ? AnimateObject[AnimTypeMap[AnimType.kMyRun]] : null;
        if (run != null)
        {
            run.speed = Mathf.Clamp(PlayerMagnitude / 20f, 0.8f, 1.6f);
        }
    }

    #endregion

    #region 字母

    /// <summary>
    /// The letters of this run: a random word of the letter table in endless runs, the word of the
    /// level's letter task in level runs.
    /// </summary>
    private void InitLetterData()
    {
        mLetterDatas.Clear();
        string word = string.Empty;
        LoadConfigMgr.Instance.LoadLetterNameConfigData();
        Dictionary<int, LetterNameConfigData> letterNames = LoadConfigMgr.Instance.mDicLetterNameConfigData;
        ePlayGameMode mode = GameController.SharedInstance != null ? GameController.SharedInstance.mPlayGameMode : ePlayGameMode.ePlayGameMode_Endless;
        if (mode == ePlayGameMode.ePlayGameMode_Endless)
        {
            word = RandomLetterWord();
        }
        else if (mode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            Dictionary<int, LevelTaskConfigData> tasks = null;
            if (LoadConfigMgr.Instance.mDicLevelTaskConfigData.TryGetValue(GameLevelMgr.SharedInstance.LevelToPlay, out tasks) && tasks != null)
            {
                foreach (LevelTaskConfigData task in tasks.Values)
                {
                    LetterNameConfigData letterName = null;
                    int letterId = 0;
                    if (task.taskType == (int)LevelTaskType.LevelTaskType_Alphabet && int.TryParse(task.completeCondition, out letterId)
                        && letterNames.TryGetValue(letterId, out letterName))
                    {
                        word = letterName.strLetterName;
                    }
                }
            }
        }
        SetLetterWord(word);
    }

    private string RandomLetterWord()
    {
        Dictionary<int, LetterNameConfigData> letterNames = LoadConfigMgr.Instance.mDicLetterNameConfigData;
        if (letterNames.Count == 0)
        {
            return string.Empty;
        }
        List<LetterNameConfigData> names = new List<LetterNameConfigData>(letterNames.Values);
        return names[Random.Range(0, names.Count)].strLetterName;
    }

    private void SetLetterWord(string word)
    {
        mLetterDatas.Clear();
        if (string.IsNullOrEmpty(word))
        {
            return;
        }
        foreach (char c in word)
        {
            LetterData data = new LetterData();
            data.strLetter = c.ToString();
            mLetterDatas.Add(data);
        }
    }

    /// <summary>
    /// The letter the next letter pickup shows: the first one not placed yet, else the first one
    /// not collected yet; empty when every letter is collected.
    /// </summary>
    private string NextLetter()
    {
        LetterData next = mLetterDatas.Find(data => !data.isFinsh && !data.isCreate);
        if (next == null)
        {
            next = mLetterDatas.Find(data => !data.isFinsh);
        }
        if (next == null)
        {
            return string.Empty;
        }
        next.isCreate = true;
        return next.strLetter;
    }

    public string EnlessNextLettr()
    {
        if (mLetterDatas.Count > 0 && mLetterDatas.TrueForAll(data => data.isFinsh))
        {
            // The word is complete: the endless run goes on with a new one.
            SetLetterWord(RandomLetterWord());
        }
        return NextLetter();
    }

    public string FubenNextLetter()
    {
        return NextLetter();
    }

    public void FinshOneLetter(string letter)
    {
        LetterData data = mLetterDatas.Find(item => !item.isFinsh && item.strLetter == letter);
        if (data != null)
        {
            data.isFinsh = true;
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false);
        }
    }

    #endregion

    #region 结算

    /// <summary>
    /// Name tags won from rivals this run go to those characters.
    /// </summary>
    public void AddNameBrandNum()
    {
        foreach (KeyValuePair<int, int> pair in mDicTearBrandData)
        {
            CharacterStats character = GameProfile.SharedInstance.GetActiveCharacterForID(pair.Key);
            if (character != null)
            {
                character.ownNameBrandNum += pair.Value;
            }
        }
        mDicTearBrandData.Clear();
    }

    /// <summary>
    /// This run's achievement counts (score and coins go through PlayerStats.UpdateRunResult).
    /// </summary>
    public void UpdataGameActiveData()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player == null)
        {
            return;
        }
        int distance = (int)GameController.SharedInstance.DistanceTraveled;
        ePlayGameMode mode = GameController.SharedInstance.mPlayGameMode;
        player.AddAchieveCount(eAchievementType.eAchievementType_SingGameDistanceCount, distance);
        player.AddAchieveCount(eAchievementType.eAchievementType_GetDistanceCount, distance, true);
        player.AddAchieveCount(eAchievementType.eAchievementType_SingGameTearCard, TearDownCount);
        player.AddAchieveCount(eAchievementType.eAchievementType_GetTearCard, TearDownCount, true);
        player.AddAchieveCount(eAchievementType.eAchievementType_SingGameGemBox, MovingBoxMgr.ShareInstance.CatchCount);
        player.AddAchieveCount(eAchievementType.eAchievementType_GetGameGemBox, MovingBoxMgr.ShareInstance.CatchCount, true);
        player.AddAchieveCount(eAchievementType.eAchievementType_SingGameAnswerQuestion, QuizRightAnswerCount);
        player.AddAchieveCount(eAchievementType.eAchievementType_GameAnswerQuestion, QuizRightAnswerCount, true);
        player.AddAchieveCount(eAchievementType.eAchievementType_OneRoundJumpFromBullCount, JumpFromBullCount);
        player.AddAchieveCount(eAchievementType.eAchievementType_JumpFromBullCount, JumpFromBullCount, true);
        player.AddAchieveCount(eAchievementType.eAchievementType_UsePropCount, mScorAddition, true);
        if (mIsPVP)
        {
            player.AddAchieveCount(eAchievementType.eAchievementType_PvPCount, 1, true);
        }
        else if (mode == ePlayGameMode.ePlayGameMode_Endless)
        {
            player.AddAchieveCount(eAchievementType.eAchievementType_NomalPlayGameCount, 1, true);
        }
        else if (mode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            player.AddAchieveCount(eAchievementType.eAchievementType_PlayFubenGameCount, 1, true);
        }
        else if (mode == ePlayGameMode.ePlayGameMode_Boss)
        {
            player.AddAchieveCount(eAchievementType.eAchievementType_PlayBossGameCount, 1, true);
        }
    }

    /// <summary>
    /// This run's progress on the daily tasks.
    /// </summary>
    public void UpdataDayTaskData()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player == null)
        {
            return;
        }
        DayTaskDataMgr tasks = player.mDayTaskDataMgr;
        int distance = (int)GameController.SharedInstance.DistanceTraveled;
        ePlayGameMode mode = GameController.SharedInstance.mPlayGameMode;
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_SingGameScore, Score, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_SingGameCoin, CoinCountTotal, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_SingGameDistance, distance, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_SingTearCard, TearDownCount, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_SingGameGemBox, MovingBoxMgr.ShareInstance.CatchCount, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_SingGameUseProp, mScorAddition, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_SingGameAnswerQuestion, QuizRightAnswerCount, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_OneRoundJumpFromBull, JumpFromBullCount, false);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_GameScore, Score, true);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_GameCoin, CoinCountTotal, true);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_GameDistance, distance, true);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_GameTearCard, TearDownCount, true);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_GameUseProp, mScorAddition, true);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_GameAnswerQuestion, QuizRightAnswerCount, true);
        tasks.AddDayTaskData(eDayTaskType.eDayTaskType_JumpFromBull, JumpFromBullCount, true);
        if (mode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            tasks.AddDayTaskData(eDayTaskType.eDayTaskType_PlayFubenGame, 1, true);
        }
        else
        {
            tasks.AddDayTaskData(eDayTaskType.eDayTaskType_PlayNomalGame, 1, true);
        }
    }

    /// <summary>
    /// A score past a play mode's unlock score opens that mode.
    /// </summary>
    public void UpdataGameType()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player == null)
        {
            return;
        }
        LoadConfigMgr.Instance.LoadDicModelUnLockConditionData();
        foreach (ModelUnLockConditionData data in LoadConfigMgr.Instance.mDicModelUnLockConditionData.Values)
        {
            GameType type = (GameType)data.nModelID;
            if (Score >= data.nScore && type > player.nHighestGameType)
            {
                player.nHighestGameType = type;
            }
        }
    }

    #endregion
}
