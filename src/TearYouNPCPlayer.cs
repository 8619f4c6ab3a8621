/*
 * Drives a chasing NPC runner that follows the player along the same chain of TrackPiece paths and
 * tries to tear them down. Spawn copies the player's track piece, position, segment and lane,
 * hides the character and enters Idle. Each Update then steps a state machine (Idle, Chase,
 * SameSpeedFollow, Qte, TearFailed, TearDown) whose setter fires UI, camera and player side
 * effects, and after that runs Move, the lane easing and the jump or slide update in that order.
 * Move finds the point on the path, the lane step rebuilds the transform from that point plus a
 * sideways offset, and the jump step adds height on top. Spawn and unSpawn keep a shared static
 * list of live chasers that IsDropHp reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TearYouNPCPlayer : MonoBehaviour
{
    /// <summary>
    /// Seconds the NPC spends matching the player's speed before SameSpeedFollow switches to Qte;
    /// Spawn copies it into SameSpeedFollowTimer.
    /// </summary>
    public float SameSpeedFollowTimeLength = 5f;
    /// <summary>
    /// Copied into QteTimer by Spawn.
    /// </summary>
    public float QteTimeLength = 2f;

    /// <summary>
    /// Set from transform in Awake; every position and facing change goes through this reference.
    /// </summary>
    public Transform CachedTrans;

    public int CurrentSegment
    {
        get
        {
            return currentSegment;
        }
    }

    public Vector3 CurrentPosition
    {
        get
        {
            return currentPos;
        }
    }

    /// <summary>
    /// Spawn adds each chaser here and unSpawn removes it; IsDropHp looks only at the first entry.
    /// </summary>
    public static List<TearYouNPCPlayer> QueuedTearYouNPCPlayers = new List<TearYouNPCPlayer>();
    private Vector3 currentSegmentDirection = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// On-path position without the sideways lane offset or jump height; Spawn seeds it from the
    /// player and Move recomputes it once the NPC starts moving.
    /// </summary>
    private Vector3 currentPos = new Vector3(0f, 0f, 0f);

    public Animation CachedAnimation;

    public GameObject CharacterInstance;

    /// <summary>
    /// Speed along the path this frame, recomputed by Move as a base speed plus offsetSpeed; Jump
    /// derives its launch velocity from it.
    /// </summary>
    public float ForwardSpeed;
    public TrackPiece OnTrackPiece;

    /// <summary>
    /// Sideways easing speed, in units per second, toward a lane's offset.
    /// </summary>
    public float HorSpeed = 7f;

    /// <summary>
    /// Same point as currentPos, kept as the base that ResetHorPos adds the lane offset to.
    /// </summary>
    private Vector3 playerSrcPos = Vector3.zero;
    /// <summary>
    /// When set, unSpawn restores this onto the player's enemy animation, undoing the swap made on
    /// TearDown.
    /// </summary>
    public Animation defaultEnenmyAnimation;

    private float SameSpeedFollowTimer;
    private float QteTimer;
    /// <summary>
    /// Remaining length of the grab-empty clip in TearFailed; when it runs out the NPC drops back
    /// and is removed one second later.
    /// </summary>
    private float grabEmptyTimer;
    private float currentSegmentLength;
    private int currentSegment;
    /// <summary>
    /// Distance covered within the current path segment, not along the whole track; Move subtracts
    /// each finished segment's length and carries the remainder over.
    /// </summary>
    public float TraveledDis;
    /// <summary>
    /// Length of the current segment; zero makes Move re-read it from the piece's first segment.
    /// </summary>
    private float CurrentSegmentTravelDis;
    /// <summary>
    /// Piece whose track type Move has already inspected, so that check runs once per piece;
    /// cleared whenever the piece changes.
    /// </summary>
    private TrackPiece LastJumpOverPiece;

    /// <summary>
    /// Returns false only while the first queued chaser is in Qte, and true otherwise, including
    /// when no chaser is queued.
    /// </summary>
    public static bool IsDropHp()
    {
        if (QueuedTearYouNPCPlayers.Count > 0 && QueuedTearYouNPCPlayers[0].CurrentState == TearYouNPCState.Qte)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Lane target for doUpdate_HorizonalOffset; Spawn sets it equal to CurrentPosState.
    /// </summary>
    public NPCPlayerPosState ToPosState;
    /// <summary>
    /// Lane the NPC eases toward each frame; it is copied from the player's aim location rather
    /// than stepped from the previous lane.
    /// </summary>
    public NPCPlayerPosState CurrentPosState;
    /// <summary>
    /// Sideways distance from the path along the NPC's local right; the three lanes sit at -1.7, 0
    /// and 1.7.
    /// </summary>
    public float HorizonalOffset;

    private GamePlayer mGameplayer;
    /// <summary>
    /// Added to the base speed in Move: positive catches up, zero matches, negative drops back.
    /// </summary>
    private float offsetSpeed;
    /// <summary>
    /// Player speed sampled while in SameSpeedFollow; Move uses it as the base speed in that state.
    /// </summary>
    private float mNormalSpeed;
    private CharacterStats currentCharacterStats;
    private List<AnimationState> AnimStateMap;
    private Transform mTearOnBack = null;

    private float cameraOrigDistance;
    private float cameraOrigHeight;
    /// <summary>
    /// Guards resetCamera so it only restores values that adjustCamera actually saved.
    /// </summary>
    private bool cameraOrigCaptured = false;

    private TearYouNPCState mCurrentState;
    public TearYouNPCState CurrentState
    {
        get
        {
            return mCurrentState;
        }
        // Each assignment runs its branch's side effects again, even when the value does not
        // change.
        set
        {
            mCurrentState = value;
            if (mCurrentState == TearYouNPCState.Chase)
            {
                IngameUIMgr.Instance.mIngameMainUI.EnemyShowStarted(3);
                // Pulls the run-follow camera in to distance 10 and height 1, saving the old
                // values for resetCamera.
                adjustCamera(10f, 1f);
                if (GamePlayer.SharedInstance.mIsPVP)
                {
                    PVPEnemyAI.Instance.AddTearCardScore();
                }
            }
            else if (mCurrentState == TearYouNPCState.TearDown)
            {

                resetCamera();
                // The player is only killed if not already dead and not in the final sprint; the
                // NPC's animation is handed to the player as its enemy animation before the kill,
                // then the NPC switches to idle.
                if (!GamePlayer.SharedInstance.IsDead && !GamePlayer.SharedInstance.PlayerFinalSprinting)
                {
                    IngameUIMgr.Instance.mIngameMainUI.shouldShowAvoidTeared = false;
                    GamePlayer.SharedInstance.mEnemyAnimation = CharacterInstance.animation;
                    GamePlayer.SharedInstance.Kill(DeathTypes.Fall, "NotJinZhongGuo", true);
                    doPlayAnimation(GamePlayer.AnimType.kMyIdle01, false);
                }
            }
            else if (mCurrentState == TearYouNPCState.Qte)
            {
                // Shows the avoid prompt for the Qte window; TearFailed hides it again.
                IngameUIMgr.Instance.mIngameMainUI.shouldShowAvoidTeared = true;

                GamePlayer.SharedInstance.ClearObstacle(1);
            }
            else if (mCurrentState == TearYouNPCState.TearFailed)
            {
                // Counts the escape, then holds a small positive offset while the grab-empty clip
                // plays; grabEmptyTimer takes that clip's length so Update knows when it ends.
                GamePlayer.SharedInstance.TearYouDownCount++;
                offsetSpeed = 2f;
                string animeName = GamePlayer.SharedInstance.AnimTypeMap[54];
                AnimationState state = CachedAnimation[animeName];
                grabEmptyTimer = state.length;
                doPlayAnimation(GamePlayer.AnimType.kMyGrabEmpty, false);
                IngameUIMgr.Instance.mIngameMainUI.shouldShowAvoidTeared = false;
            }
        }
    }

    public bool TurnLeftAfterDelay;
    public float TurnLeftDelay;

    public bool TurnRightAfterDelay;
    public float TurnRightDelay;

    bool IsJumping = false;
    private float upVelocity = 0.0f;
    private float downVelocity = 0.0f;
    private float distanceFromGround = 0.0f;
    float v = 0.9f;
    float value = 1.0f;
    public bool JumpAfterDelay;
    public float JumpDelay;

    bool IsSliding = false;

    bool shouldfalldown = false;

    float restSlideTime = 0.0f;

    public bool SlideAfterDelay;
    public float SlideDelay;
    float jumpGravityForce = -25.0f;
    private CharacterThemeMeshs mThemeMesh;

    /// <summary>
    /// Caches the transform early so Move and ResetHorPos can use it from the first Update.
    /// </summary>
    void Awake()
    {
        CachedTrans = transform;
    }

    void Start()
    {
    }

    void Update()
    {
        if (!GameController.SharedInstance.IsGameStarted || GameController.SharedInstance.IsPaused)
        {
            return;
        }

        // Without a usable path there is nowhere to move, so the chaser removes itself.
        if (OnTrackPiece == null ||
            null == GameController.SharedInstance || OnTrackPiece.GeneratedPath == null || OnTrackPiece.GeneratedPath.Count == 0)
        {
            unSpawn();
            return;
        }

        // Delayed turns only fire in these states; TearFailed and TearDown ignore them, while the
        // delayed jumps and slides below still count down in every state.
        if (mCurrentState == TearYouNPCState.Idle ||
            mCurrentState == TearYouNPCState.Chase ||
            mCurrentState == TearYouNPCState.SameSpeedFollow ||
            mCurrentState == TearYouNPCState.Qte)
        {
            if (TurnLeftAfterDelay)
            {
                // Calling TurnLeft with the default zero delay performs the turn and clears the
                // flag, so it fires once.
                TurnLeftDelay -= Time.smoothDeltaTime;
                if (TurnLeftDelay <= 0f)
                {
                    TurnLeft();
                }
            }

            if (TurnRightAfterDelay)
            {
                TurnRightDelay -= Time.smoothDeltaTime;
                if (TurnRightDelay <= 0f)
                {
                    TurnRight();
                }
            }
        }

        if (JumpAfterDelay)
        {
            JumpDelay -= Time.smoothDeltaTime;
            if (JumpDelay <= 0f)
            {
                Jump();
            }
        }

        if (SlideAfterDelay)
        {
            SlideDelay -= Time.smoothDeltaTime;
            if (SlideDelay <= 0.0f)
            {
                Slide();
            }
        }

        // Idle returns before Move, so the NPC stays at its spawn position while the player runs
        // on; once the player is 5 units ahead it appears and starts chasing.
        if (CurrentState == TearYouNPCState.Idle)
        {
            if (TearYouNPCPlayer.CompCharacterPosition(mGameplayer, this) >= 5.0f)
            {
                CurrentState = TearYouNPCState.Chase;
                EnableRenders();
                Run();
            }
            else
            {
                return;
            }

        }
        else if (CurrentState == TearYouNPCState.Chase)
        {
            // Chase runs 5 units per second faster than the player. Between 1.8 and 2.5 units
            // behind it eases the offset toward 1, but offsetSpeed is reset to 5 every frame, so
            // the step is tiny: with deltaTime 0.02 the factor is 0.002 and 5 becomes about 4.99.
            // At 1.8 or closer, while still behind, it switches to matching speed.
            offsetSpeed = 5f;
            float posDif = CompCharacterPosition(mGameplayer, this);
            if (posDif > 1.8f && posDif <= 2.5f)
            {
                offsetSpeed = Mathf.Lerp(offsetSpeed, 1f, Time.deltaTime * 0.1f);
            }
            else if (posDif > 0f && posDif <= 1.8f)
            {
                CurrentState = TearYouNPCState.SameSpeedFollow;
            }
        }
        else if (CurrentState == TearYouNPCState.SameSpeedFollow)
        {
            // mNormalSpeed with zero offset makes Move run at exactly the player's current speed.
            mNormalSpeed = mGameplayer.PlayerVelocity.magnitude;
            offsetSpeed = 0f;
            if (GamePlayer.SharedInstance.mIsCrash)//保持和玩家同速，撒钱阶段
            {
                // A player crash ends the follow at once: Qte if the player survived, TearFailed
                // if the crash killed them.
                CurrentState = GamePlayer.SharedInstance.IsDead ? TearYouNPCState.TearFailed : TearYouNPCState.Qte;
            }
            // The timer starts at SameSpeedFollowTimeLength, so after 5 seconds of matching speed
            // the NPC goes to Qte; nothing here refills it.
            if (SameSpeedFollowTimer > 0f)
            {
                SameSpeedFollowTimer -= Time.deltaTime;
                if (SameSpeedFollowTimer <= 0f)
                {
                    CurrentState = TearYouNPCState.Qte;
                }
            }

        }
        else if (CurrentState == TearYouNPCState.Qte)
        {

        }
        else if (CurrentState == TearYouNPCState.TearFailed)
        {
            // When the grab-empty clip ends, the NPC falls back at 5 below the player's speed,
            // runs, and desdd removes it one second later.
            if (grabEmptyTimer > 0)
            {
                grabEmptyTimer -= Time.deltaTime;
                if (grabEmptyTimer <= 0)
                {
                    offsetSpeed = -5;
                    doPlayAnimation(GamePlayer.AnimType.kMyRun, false);
                    StartCoroutine(desdd());
                }
            }
        }
        else if (CurrentState == TearYouNPCState.TearDown)
        {
            // In TearDown the NPC no longer moves along the path; it only keeps easing sideways
            // from its last on-path point.
            doUpdate_NewHorizonalOffset();
            return;
        }

        // While airborne the NPC matches the base speed instead of gaining, except in TearFailed,
        // where the drop-back offset stays.
        if (IsJumping && CurrentState != TearYouNPCState.TearFailed)
        {
            offsetSpeed = 0f;
        }

        // Order matters: Move sets the on-path point, the lane step writes the transform from it,
        // and the jump step adds height on top of that fresh position.
        Move();
        doUpdate_NewHorizonalOffset();
        doUpdateForJump();
    }

    /// <summary>
    /// Waits one second of scaled time and then removes the chaser.
    /// </summary>
    IEnumerator desdd()
    {
        yield return new WaitForSeconds(1f);
        unSpawn();
        yield return 0;
    }

    /// <summary>
    /// Advances the NPC along OnTrackPiece.GeneratedPath by ForwardSpeed times deltaTime, stepping
    /// to the next segment or track piece when the current one is used up, and sets currentPos and
    /// the facing.
    /// </summary>
    void Move()
    {
        if (OnTrackPiece.GeneratedPath != null)
        {
            // An index on the last point leaves no segment ahead, so the next piece is taken
            // first; if none is ready the NPC waits in place this frame.
            if (OnTrackPiece.GeneratedPath.Count - 1 <= currentSegment)
            {
                bool isSuccess =
                    newTrackPiece(NewEnemyMoveDirection.SameAsPlayer);

                if (!isSuccess)
                {
                    return;
                }
            }

            currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
            currentSegmentDirection.Normalize();

            CachedTrans.forward = currentSegmentDirection;
        }


        // A deactivated piece gets an offset of minus the player's speed, which makes ForwardSpeed
        // zero in every state, so the NPC stops.
        if (!OnTrackPiece.gameObject.activeInHierarchy)
        {
            if (CurrentState == TearYouNPCState.SameSpeedFollow)
            {
                mNormalSpeed = mGameplayer.PlayerVelocity.magnitude;
            }
            offsetSpeed = -mGameplayer.PlayerVelocity.magnitude;
        }

        if (CurrentState == TearYouNPCState.SameSpeedFollow)
        {
            ForwardSpeed = mNormalSpeed + offsetSpeed;
        }
        else
        {

            ForwardSpeed = mGameplayer.PlayerVelocity.magnitude + offsetSpeed;
        }


        if (GameController.SharedInstance.IsGameStarted && OnTrackPiece.GeneratedPath.Count >= 2)
        {
            // Example: segment length 4, TraveledDis 3.9 and a step of 0.3 give 4.2, so the NPC
            // moves to the next segment with 0.2 carried over. At most one segment boundary is
            // crossed per frame.
            float distanceToTravel = Time.deltaTime * ForwardSpeed;
            TraveledDis += distanceToTravel;

            // Zero means the segment length is unknown, for example after
            // newTrackPiece_DirOppositeWithPlayer; it is re-read from the piece's first segment
            // and the index resets to 0.
            if (CurrentSegmentTravelDis == 0f)
            {
                currentSegmentDirection = OnTrackPiece.GeneratedPath[1] - OnTrackPiece.GeneratedPath[0];
                CurrentSegmentTravelDis = currentSegmentDirection.magnitude;
                currentSegment = 0;
            }


            if (TraveledDis > CurrentSegmentTravelDis)
            {
                currentSegment += 1;
                TraveledDis -= CurrentSegmentTravelDis;

                if (currentSegment >= OnTrackPiece.GeneratedPath.Count - 1)//当前段路已经走完
                {
                    bool isSuccess = newTrackPiece(NewEnemyMoveDirection.SameAsPlayer);
                    if (!isSuccess)
                    {
                        // With no next piece ready, the step is undone exactly: in the example
                        // above the segment goes back and 0.2 + 4 - 0.3 restores 3.9, so the NPC
                        // holds still this frame.
                        currentSegment -= 1;
                        TraveledDis += CurrentSegmentTravelDis;
                        TraveledDis -= distanceToTravel;
                        return;
                    }
                }
                else
                {
                    // Otherwise the new segment's length becomes the limit for the next crossing.
                    currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
                    currentSegmentLength = currentSegmentDirection.magnitude;

                    CurrentSegmentTravelDis = currentSegmentLength;
                }
            }

            //this is the section that actually increments our "position" in the world
            if (OnTrackPiece.GeneratedPath.Count == 0 || currentSegment >= OnTrackPiece.GeneratedPath.Count - 1)
                return;

            // The position is the segment's start point plus its unit direction times the distance
            // already covered in it.
            currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
            currentSegmentLength = currentSegmentDirection.magnitude;

            currentSegmentDirection /= currentSegmentLength;
            currentPos = currentSegmentDirection.normalized;
            currentPos *= TraveledDis;
            currentPos += OnTrackPiece.GeneratedPath[currentSegment];

            // ResetHorPos builds the final transform position from this point.
            playerSrcPos = currentPos;

            float distToNextPoint = TraveledDis - CurrentSegmentTravelDis;


            //update rotation
            currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
            currentSegmentDirection.Normalize();

            CachedTrans.forward = currentSegmentDirection;

            // The track type is examined once per piece; LastJumpOverPiece marks the piece as
            // seen.
            if (LastJumpOverPiece != OnTrackPiece)
            {
                if (OnTrackPiece.TrackType == TrackPiece.PieceType.kTPForestJumpOver)
                {

                }
                else if (OnTrackPiece.TrackType == TrackPiece.PieceType.kTPJumpOrSlide)
                {

                }
                else if (OnTrackPiece.TrackType == TrackPiece.PieceType.kTPJumpOver)
                {

                }
                else if (OnTrackPiece.TrackType == TrackPiece.PieceType.kTPJumpOverLong)
                {

                }
                LastJumpOverPiece = OnTrackPiece;
            }
        }

    }

    /// <summary>
    /// Routes to the forward or backward piece change; only the forward one can report failure, and
    /// the backward one always reports success.
    /// </summary>
    private bool newTrackPiece(NewEnemyMoveDirection movDir)
    {
        if (movDir == NewEnemyMoveDirection.SameAsPlayer)
        {
            return newTrackPiece_DirSameAsPlayer();
        }
        else
        {
            newTrackPiece_DirOppositeWithPlayer();
            return true;
        }
    }

    /// <summary>
    /// Moves onto the next piece only if it has at least two path points, so a first segment
    /// exists. TraveledDis is left as is, so leftover distance carries into the new piece. Returns
    /// false when there is no next piece or its path is too short.
    /// </summary>
    private bool newTrackPiece_DirSameAsPlayer()
    {
        if (null == OnTrackPiece.NextTrackPiece)
        {
            return false;
        }
        if (null != OnTrackPiece.NextTrackPiece.GeneratedPath && OnTrackPiece.NextTrackPiece.GeneratedPath.Count > 1)
        {
            OnTrackPiece = OnTrackPiece.NextTrackPiece;
            LastJumpOverPiece = null;
            currentSegment = 0;

            currentSegmentDirection = OnTrackPiece.GeneratedPath[1] - OnTrackPiece.GeneratedPath[0];
            currentSegmentLength = currentSegmentDirection.magnitude;
            CurrentSegmentTravelDis = currentSegmentLength;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Steps back to the previous piece, places the index on its last point and subtracts the next
    /// piece's estimated length from TraveledDis; zeroing the segment length makes Move re-read it.
    /// </summary>
    private void newTrackPiece_DirOppositeWithPlayer()
    {
        OnTrackPiece = OnTrackPiece.PreviousTrackPiece;
        LastJumpOverPiece = null;

        currentSegment = OnTrackPiece.GeneratedPath.Count - 1;
        TraveledDis = TraveledDis - OnTrackPiece.NextTrackPiece.EstimatedPathLength;
        CurrentSegmentTravelDis = 0;
    }

    /// <summary>
    /// Restores the camera, destroys the character model, leaves the shared queue and disables this
    /// component so Update stops running; the player's enemy animation goes back to the default
    /// when one is assigned.
    /// </summary>
    public void unSpawn()
    {
        resetCamera();

        Destroy(CharacterInstance);
        QueuedTearYouNPCPlayers.Remove(this);
        this.enabled = false;
        if (defaultEnenmyAnimation != null)
        {
            GamePlayer.SharedInstance.mEnemyAnimation = defaultEnenmyAnimation;
        }
    }

    /// <summary>
    /// A positive delay only arms the turn; Update counts it down and calls TurnLeft again with no
    /// delay. The lane is copied from the player's aim location, so the NPC ends up in the player's
    /// lane. The side-jump clip plays with run queued after it, but only on the ground.
    /// </summary>
    public void TurnLeft(float delay = 0)
    {
        if (delay > 0f)
        {
            TurnLeftAfterDelay = true;
            TurnLeftDelay = delay;
        }
        else
        {
            TurnLeftAfterDelay = false;

            CurrentPosState = (NPCPlayerPosState)GameController.SharedInstance.CurrentPlayerAimLocation;
            if (!IsJumping)
            {
                doPlayAnimation(GamePlayer.AnimType.kMyLeftJump, false);
                doPlayAnimation(GamePlayer.AnimType.kMyRun, true);
            }
        }
    }

    /// <summary>
    /// Same as TurnLeft but with the right-jump clip; the lane still comes from the player's aim
    /// location.
    /// </summary>
    public void TurnRight(float delay = 0)
    {
        if (delay > 0f)
        {
            TurnRightAfterDelay = true;
            TurnRightDelay = delay;
        }
        else
        {
            TurnRightAfterDelay = false;

            CurrentPosState = (NPCPlayerPosState)GameController.SharedInstance.CurrentPlayerAimLocation;
            if (!IsJumping)
            {
                doPlayAnimation(GamePlayer.AnimType.kMyRightJump, false);
                doPlayAnimation(GamePlayer.AnimType.kMyRun, true);
            }
        }
    }

    /// <summary>
    /// Ignored while already in the air, including arming a delay. Launch speed is ForwardSpeed
    /// clamped to 8..10, so 12 gives 10 and 6 gives 8. Height and both velocities restart from
    /// zero, and doUpdateForJump does the arc.
    /// </summary>
    public void Jump(float delay = 0)
    {
        if (!IsJumping)
        {
            if (delay > 0f)
            {
                JumpAfterDelay = true;
                JumpDelay = delay;
            }
            else
            {
                JumpAfterDelay = false;

                IsJumping = true;
                downVelocity = 0.0f;
                distanceFromGround = 0.0f;

                float forwardSpeed = ForwardSpeed;
                upVelocity = Mathf.Clamp(forwardSpeed, 8f, 10f);

                doPlayAnimation(GamePlayer.AnimType.kMyJump, false);
                doPlayAnimation(GamePlayer.AnimType.kMyRun, true);
            }
        }
    }

    /// <summary>
    /// A slide asked for in the air does not start; it sets shouldfalldown, which triples gravity
    /// in doUpdateForJump. A delayed slide keeps SlideAfterDelay set until it really starts, so
    /// Update retries it each frame and it begins after landing. A slide lasts as long as the slide
    /// clip.
    /// </summary>
    public void Slide(float delay = 0)
    {
        if (delay > 0f)
        {
            SlideAfterDelay = true;
            SlideDelay = delay;
        }
        else
        {
            if (IsJumping)
            {
                shouldfalldown = true;
                return;
            }

            shouldfalldown = false;

            if (IsSliding)
            {
                return;
            }

            SlideAfterDelay = false;
            IsSliding = true;

            string animeName = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMySlide];
            restSlideTime = CachedAnimation[animeName].length;

            doPlayAnimation(GamePlayer.AnimType.kMySlide, false);
        }
    }

    /// <summary>
    /// Eases HorizonalOffset toward the lane of CurrentPosState (-1.7, 0 or 1.7) at HorSpeed per
    /// second without overshooting. With HorSpeed 7 and deltaTime 0.02 it moves 0.14 per frame, so
    /// going from 0 to -1.7 takes 13 frames. It then writes the transform.
    /// </summary>
    private void doUpdate_NewHorizonalOffset()
    {
        switch (CurrentPosState)
        {
            case NPCPlayerPosState.Left:
                if (HorizonalOffset > -1.7f)
                {
                    HorizonalOffset -= Time.deltaTime * HorSpeed;

                    if (HorizonalOffset <= -1.7f)
                    {
                        HorizonalOffset = -1.7f;
                    }
                }
                else if (HorizonalOffset < -1.7f)
                {
                    HorizonalOffset += Time.deltaTime * HorSpeed;

                    if (HorizonalOffset >= -1.7f)
                    {
                        HorizonalOffset = -1.7f;
                    }
                }
                break;
            case NPCPlayerPosState.Middle:
                if (HorizonalOffset > 0f)
                {
                    HorizonalOffset -= Time.deltaTime * HorSpeed;

                    if (HorizonalOffset <= 0f)
                    {
                        HorizonalOffset = 0f;
                    }

                }
                else if (HorizonalOffset < 0f)
                {
                    HorizonalOffset += Time.deltaTime * HorSpeed;

                    if (HorizonalOffset >= 0f)
                    {
                        HorizonalOffset = 0f;
                    }
                }
                break;
            case NPCPlayerPosState.Right:
                if (HorizonalOffset < 1.7f)
                {
                    HorizonalOffset += Time.deltaTime * HorSpeed;

                    if (HorizonalOffset >= 1.7f)
                    {
                        HorizonalOffset = 1.7f;
                    }
                }
                else if (HorizonalOffset > 1.7f)
                {

                    HorizonalOffset -= Time.deltaTime * HorSpeed;

                    if (HorizonalOffset <= 1.7f)
                    {
                        HorizonalOffset = 1.7f;
                    }
                }
                break;
        }

        ResetHorPos();
    }

    /// <summary>
    /// Moves toward ToPosState and only sets CurrentPosState once the target offset is reached; the
    /// Left and Right cases move in one direction whatever the starting offset.
    /// </summary>
    private void doUpdate_HorizonalOffset()
    {
        if (ToPosState != CurrentPosState)
        {
            switch (ToPosState)
            {

                case NPCPlayerPosState.Left:

                    HorizonalOffset -= Time.deltaTime * HorSpeed;

                    if (HorizonalOffset <= -1.7f)
                    {
                        HorizonalOffset = -1.7f;
                        CurrentPosState = ToPosState;
                    }

                    break;
                case NPCPlayerPosState.Middle:
                    if (CurrentPosState == NPCPlayerPosState.Left)
                    {
                        HorizonalOffset += Time.deltaTime * HorSpeed;

                        if (HorizonalOffset >= 0f)
                        {
                            HorizonalOffset = 0f;
                            CurrentPosState = ToPosState;
                        }
                    }
                    else if (CurrentPosState == NPCPlayerPosState.Right)
                    {
                        HorizonalOffset -= Time.deltaTime * HorSpeed;

                        if (HorizonalOffset <= 0f)
                        {
                            HorizonalOffset = 0f;
                            CurrentPosState = ToPosState;
                        }
                    }

                    break;
                case NPCPlayerPosState.Right:
                    HorizonalOffset += Time.deltaTime * HorSpeed;

                    if (HorizonalOffset >= 1.7f)
                    {
                        HorizonalOffset = 1.7f;
                        CurrentPosState = ToPosState;
                    }

                    break;
            }



        }

        ResetHorPos();

    }

    /// <summary>
    /// Rebuilds the world position as the on-path point plus the offset along local right; Move
    /// points forward along the segment, so right is the sideways axis. This overwrites the
    /// position each frame, which is why jump height is added afterwards.
    /// </summary>
    private void ResetHorPos()
    {
        Vector3 newHorizonalDir = Vector3.zero;
        newHorizonalDir = CachedTrans.TransformDirection(Vector3.right);
        newHorizonalDir = newHorizonalDir.normalized;

        CachedTrans.position = playerSrcPos + newHorizonalDir * HorizonalOffset;
    }

    /// <summary>
    /// Loads a random NPC character as a child at 0.7 scale, finds its TearBack child and theme
    /// mesh, picks the first Animation component that has a myRun clip, and lists that component's
    /// states.
    /// </summary>
    private void doSetupCharacter()
    {
        currentCharacterStats = GameProfile.SharedInstance.GetRandomNPCCharacter();

        CharacterInstance = AssetMgr.Instance.AddChlidTrans(this.transform, currentCharacterStats.strPath, eAssetType.eAssetType_Character);
        CharacterInstance.transform.localScale = Vector3.one * 0.7f;

        if (CharacterInstance != null)
        {
            GameObject transInstance = CharacterInstance;

            mTearOnBack = transInstance.transform.FindChild("TearBack");
            mThemeMesh = CharacterInstance.GetComponent<CharacterThemeMeshs>();
            Animation[] anims = transInstance.GetComponentsInChildren<Animation>();
            foreach (Animation anim in anims)
            {
                if (anim == null)
                {
                    continue;
                }

                if (anim.GetClip("myRun") == null)
                {
                    continue;
                }

                CachedAnimation = anim;
                break;
            }

            AnimStateMap = new List<AnimationState>();
            foreach (AnimationState state in CachedAnimation.animation)
            {
                AnimStateMap.Add(state);
            }
        }
    }


    /// <summary>
    /// Does nothing if there is no player. Otherwise it copies the player's piece, position and
    /// segment, so the player must be on a piece with a point after its current segment. The NPC
    /// starts hidden in Idle with TraveledDis 0 and full timers, joins the queue, takes the
    /// player's lane and sideways offset, and turns off any Telescope child.
    /// </summary>
    public void Spawn()
    {
        if (null == mGameplayer)
        {
            mGameplayer = GamePlayer.SharedInstance;
        }

        if (null != mGameplayer)
        {
            doSetupCharacter();

            OnTrackPiece = mGameplayer.OnTrackPiece;
            currentPos = mGameplayer.currentPosition;

            currentSegment = mGameplayer.currentSegment;

            currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
            CurrentSegmentTravelDis = currentSegmentDirection.magnitude;


            // Idle has no setter side effects.
            CurrentState = TearYouNPCState.Idle;
            DisableRenders();
            TraveledDis = 0.0f;
            SameSpeedFollowTimer = SameSpeedFollowTimeLength;
            QteTimer = QteTimeLength;
            QueuedTearYouNPCPlayers.Add(this);

            CurrentPosState = (NPCPlayerPosState)GameController.SharedInstance.CurrentPlayerAimLocation;
            ToPosState = (NPCPlayerPosState)GameController.SharedInstance.CurrentPlayerAimLocation;
            HorizonalOffset = GamePlayer.SharedInstance.DistanceAlongRight;

            if (null != CharacterInstance)
            {
                Transform GunInstance = CharacterInstance.transform.Find("Telescope");
                if (GunInstance != null)
                {
                    GunInstance.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Runs after ResetHorPos has set the ground position, so adding distanceFromGround each frame
    /// gives the current height instead of piling up. Gravity of 25 (75 with shouldfalldown) slows
    /// upVelocity; once it turns negative, a separate downVelocity builds and the NPC lands when
    /// the height reaches zero. A launch at 10 rises for about 0.4 seconds to roughly 2 units. When
    /// not jumping, an active slide counts down and returns to run when its clip time is used up.
    /// </summary>
    public void doUpdateForJump()
    {
        if (IsJumping)
        {
            float deltaGravity = jumpGravityForce * Time.deltaTime;
            upVelocity += shouldfalldown ? deltaGravity * 3 : deltaGravity;
            if (upVelocity >= 0)
            {
                float distanceToMove = Mathf.Abs(upVelocity * Time.deltaTime);
                distanceFromGround += distanceToMove;
                CachedTrans.position += Vector3.up.normalized * distanceFromGround;
            }
            else if (upVelocity < 0)
            {
                float dGravity = Mathf.Abs(jumpGravityForce) * Time.deltaTime;
                downVelocity += shouldfalldown ? dGravity * 3 : dGravity;
                float distanceToMove = Mathf.Abs(downVelocity * Time.deltaTime);
                distanceFromGround -= distanceToMove;
                if (distanceFromGround <= 0.0f)
                {
                    IsJumping = false;
                    shouldfalldown = false;
                    doPlayAnimation(GamePlayer.AnimType.kMyRun, false);
                    return;
                }

                CachedTrans.position += Vector3.up.normalized * distanceFromGround;
            }
        }
        else if (IsSliding)
        {
            restSlideTime -= Time.deltaTime;
            if (restSlideTime <= 0.0f)
            {
                if (IsJumping)
                {
                    doPlayAnimation(GamePlayer.AnimType.kMyJump, false);
                }
                else
                {
                    doPlayAnimation(GamePlayer.AnimType.kMyRun, false);
                }
                IsSliding = false;
            }
        }
    }

    /// <summary>
    /// Stops every clip on the cached component; does nothing when no component was found.
    /// </summary>
    public void doStopAllAnimation()
    {
        if (CachedAnimation == null)
        {
            return;
        }
        CachedAnimation.Stop();
    }
    /// <summary>
    /// Looks up the clip name in the player's AnimTypeMap by enum index and returns early if the
    /// type is past the end or the map is missing. Lunge plays at half speed. With queued set it
    /// uses CrossFadeQueued or PlayQueued; otherwise a blend cross-fades over blendTime while
    /// stopping all other clips, and a non-blended call rewinds a clip already playing so it
    /// restarts.
    /// </summary>
    public void doPlayAnimation(GamePlayer.AnimType animType, bool queued = false, bool blend = true, float blendTime = 0.1f)
    {
        if (animType >= GamePlayer.AnimType.kAnimNames_Max ||
            null == GamePlayer.SharedInstance.AnimTypeMap)
        {
            return;
        }

        string animeName = GamePlayer.SharedInstance.AnimTypeMap[(int)animType];

        if (animType == GamePlayer.AnimType.KMyLunge)
        {
            AnimationState state = CachedAnimation[animeName];
            state.speed = 0.5f;
        }


        if (null != CachedAnimation)
        {
            if (queued)
            {
                if (blend)
                {
                    CachedAnimation.CrossFadeQueued(animeName);
                }
                else
                {
                    CachedAnimation.PlayQueued(animeName);
                }
            }
            else
            {
                if (blend)
                {
                    CachedAnimation.CrossFade(animeName, blendTime, PlayMode.StopAll);
                }
                else
                {
                    if (CachedAnimation.IsPlaying(animeName))
                    {
                        CachedAnimation.Rewind(animeName);
                    }

                    CachedAnimation.Play(animeName, PlayMode.StopAll);
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the whole character model; Spawn hides it and Idle shows it when the chase
    /// starts.
    /// </summary>
    public void EnableRenders()
    {
        CharacterInstance.SetActive(true);
    }

    public void DisableRenders()
    {
        CharacterInstance.SetActive(false);
    }

    public void Run()
    {
        doPlayAnimation(GamePlayer.AnimType.kMyRun, false);
    }


    /// <summary>
    /// Signed gap along the track: positive when the player is ahead of the NPC, negative when the
    /// NPC is ahead, with straight-line distance as the size. On the same piece it compares both
    /// distances to the piece's last path point and returns 0 when they differ by 0.1 or less; for
    /// example, player 3 and NPC 8 from the end differ by -5, so the straight distance is returned.
    /// On different pieces the NPC is ahead if the player is on the piece before it; otherwise the
    /// sign comes from the dot product of the player's direction with the vector to the NPC.
    /// </summary>
    public static float CompCharacterPosition(GamePlayer gp, TearYouNPCPlayer ne)
    {
        TrackPiece gpOnTrackPiece = gp.OnTrackPiece;
        TrackPiece neOnTrackPiece = ne.OnTrackPiece;
        float distance = Vector3.Distance(gp.currentPosition, ne.CurrentPosition);

        if (gp.OnTrackPiece == ne.OnTrackPiece)
        {
            TrackPiece targetOFF_TrackPiece = gp.OnTrackPiece;
            int targetOFF_CurrentPathIdx = gp.currentSegment;
            targetOFF_CurrentPathIdx = gp.OnTrackPiece.GeneratedPath.Count - 1;

            float distanceGP = Vector3.Distance(gp.currentPosition, targetOFF_TrackPiece.GeneratedPath[targetOFF_CurrentPathIdx]);
            float distanceEnemy = Vector3.Distance(ne.CurrentPosition, targetOFF_TrackPiece.GeneratedPath[targetOFF_CurrentPathIdx]);

            if (Mathf.Abs(distanceGP - distanceEnemy) <= 0.1f)
            {
                return 0;
            }
            else if ((distanceGP - distanceEnemy) < -0.1f)
            {
                return distance;
            }
            else if ((distanceGP - distanceEnemy) > 0.1f)
            {
                return -distance;
            }
        }
        else
        {
            if (gp.OnTrackPiece == ne.OnTrackPiece.PreviousTrackPiece)
            {
                return -distance;
            }
            else
            {
                Vector3 gpSrcDir = gp.currentDirection;
                Vector3 targetGPDir = ne.CurrentPosition - gp.currentPosition;
                float dotVal2 = Vector3.Dot(gpSrcDir, targetGPDir);
                if (dotVal2 < 0)
                {
                    return distance;
                }
                else
                {
                    return -distance;
                }
            }
        }

        return 0f;
    }

    /// <summary>
    /// Saves the current run-follow distance and height before applying the new ones.
    /// </summary>
    private void adjustCamera(float distance, float height)
    {
        cameraOrigDistance = GameCamera.SharedInstance.RunFollowDistance;
        cameraOrigHeight = GameCamera.SharedInstance.RunFollowHeight;
        cameraOrigCaptured = true;
        GameCamera.SharedInstance.RunFollowDistance = distance;
        GameCamera.SharedInstance.RunFollowHeight = height;
    }

    /// <summary>
    /// Puts back the saved values; does nothing before adjustCamera has run.
    /// </summary>
    public void resetCamera()
    {
        if (!cameraOrigCaptured)
        {
            return;
        }
        GameCamera.SharedInstance.RunFollowDistance = cameraOrigDistance;
        GameCamera.SharedInstance.RunFollowHeight = cameraOrigHeight;
    }
}
