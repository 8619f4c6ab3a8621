/*
 * Drives a pooled enemy that waits on a track piece until its renderer becomes visible, runs
 * sideways into one of three lanes beside the path, then follows the piece's generated path points
 * at a speed tied to the player's, jumping or changing lane when it touches marker colliders and
 * shooting at intervals through its gun. Init sets the piece, stats and spawn point and adds the
 * enemy to the shared QueuedEnemies list. Update then advances a per-frame state machine: Wait,
 * CalculateRunOut, startRunOut, path following in any other state, and outPlayer on exit pieces.
 * The static EnemyPosStates list is a lane pool shared by all enemies; FillEnemyPosStates refills
 * it, and each run-in takes one lane out of it. Player bullets lower HP and raise the static drop
 * events. On death or exit, unSpawn returns the object to the "NewEnemy" pool and recomputes
 * DistanceSinceLastEnemy along the following pieces.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Renderer))]
public class NewEnemy : MonoBehaviour
{
    /// <summary>
    /// Raised from OnTriggerEnter only when the old UI is off. Both fractions are HP lost, after
    /// and before the hit: with InitHP 100, HP 80 and a 30-damage bullet, beforeHurtPresent is 0.2
    /// and hurtPresent is 0.5.
    /// </summary>
    public delegate void HpDropItem(Transform srcTrans ,int enemyID, float hurtPresent ,float beforeHurtPresent);
    public static event HpDropItem onHpDropItem = null;

    /// <summary>
    /// Raised once HP is at or below zero, after unSpawn has already despawned the transform that
    /// is passed.
    /// </summary>
    public delegate void DeathDropItem(Transform srcTrans , int enemyID);
    public static event DeathDropItem onDeathDropItem = null;

    #region Constraints
    /// <summary>
    /// Lateral units per second in doUpdate_HorizonalOffset; moving from the middle (0) to a side
    /// lane (1.7) takes about 0.24 s.
    /// </summary>
    public const float HorSpeed = 7f;
    /// <summary>
    /// Besides seeding liveTime, this is used as a distance: an enemy more than 20 units from the
    /// player slows to 8 below the player's speed.
    /// </summary>
    public const float const_f_livetime = 20f;
    public const float const_f_waittime = 10f;
    public const float const_f_outtime = 10f;
	/// <summary>
	/// IsNewEnemyEnable allows a new enemy while the queue holds at most this many, so with 1 it
	/// says yes at zero or one queued enemies.
	/// </summary>
	private const int MaxEnemiesCount = 1;
    #endregion

    #region Members

    /// <summary>
    /// Holds every enemy that has been Init'ed and not yet unSpawned; unSpawn removes it again, and
    /// ClearEnemies relies on that removal to end its loop.
    /// </summary>
    public static List<NewEnemy> QueuedEnemies = new List<NewEnemy>();
    /// <summary>
    /// Lanes still free for run-ins, as ints cast to NewEnemyPosState. CalculateRunInScreenPos
    /// removes the lane it picks, so enemies in the same fill get distinct lanes.
    /// </summary>
    private static List<int> EnemyPosStates = new List<int>();
    private static int[] EnemyPosStateArr = new int[] { 0 ,1 ,2};

    public Vector3 Velocity;
    public bool HasForce;
    Material mat;
    public Material simplemat;
    public Material complexMat;
    public SkinnedMeshRenderer mainRender;
    public Animation CachedAnimation;
    public Transform CachedTrans;
    public NewEnemyState CurrentState;
    public float ForwardSpeed;
    public TrackPiece OnTrackPiece;
    /// <summary>
    /// TraveledDis is the distance along the current segment from its start point;
    /// CurrentSegmentTravelDis is that segment's length, and zero there means no segment is set up
    /// yet.
    /// </summary>
    private float currentSegmentLength;
    private int currentSegment;
    public float TraveledDis;
    private float CurrentSegmentTravelDis;
    private Vector3 currentSegmentDirection = new Vector3(0, 0 , 0);
	private TrackPiece LastJumpOverPiece;
	SpawnPool pool;
    public bool EnableHorizonalMove = true;
    private float offsetSpeed;
    private float liveTime;
    private float waitTime;
    private float outTime;
    GamePlayer player;
    Vector3 currentPos = new Vector3(0, 0, 0);

    public float InitHP;
    public float CurrentHP;
    private int enemyType;

    public LayerMask BulletColliderLayerMask; //子弹碰撞层
    public LayerMask EnemyColliderMask;

    public NewEnemyMoveDirection MoveDirection;
    public NewEnemyPosState ToPosState;
    public NewEnemyPosState CurrentPosState;
    /// <summary>
    /// Signed offset along the enemy's own right axis from playerSrcPos; ResetHorPos rebuilds the
    /// position from it every frame.
    /// </summary>
    public float HorizonalOffset;

    /// <summary>
    /// runEndPos is the target of the run-in or run-out, and rundir is the unit direction toward
    /// it. playerSrcPos is the point on the path centreline that the lane offset is applied to.
    /// </summary>
    private Vector3 runEndPos = Vector3.zero;
    private Vector3 playerSrcPos = Vector3.zero;
    private Vector3 rundir = Vector3.zero;

    public int enemyID;
    SkinnedMeshRenderer[] renders;

	/// <summary>
	/// Jump speed change applied once per frame, not scaled by deltaTime.
	/// </summary>
	private float v = 1.1f;
    private float value = 1f;

    private float runOutSpeed;
     

	private  bool IsJumping = false;
    private float upVelocity ;
    private float downVelocity;
    private float distanceFromGround;

    /// <summary>
    /// attkIntervaltime is the full delay between bursts and tAttkIntervaltime counts it down.
    /// isAttack stays true from StartShoot until the gun calls FinshAttkDelegate.
    /// </summary>
    private float attkIntervaltime;
    private float tAttkIntervaltime;
    private bool isAttack;

    private int bulleyNum;
    private int bulleyHurt;
    public   GunForEnemy enemyGun;
    #endregion

    #region Methods

    void Awake()
    {
    }
	// Use this for initialization
    void Start()
    {
        // Cached once; the run-in, run-out and path speeds all read the player's velocity through
        // it.
        if (player == null)
        {
            player = GameController.SharedInstance.Player;
        }

        Run();
    }

    public static bool IsNewEnemyEnable()
    {
        if (NewEnemy.QueuedEnemies.Count <= MaxEnemiesCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Run()
    {
        CachedAnimation.Play("Run01_One");
    }

    public void RunAttack()
    {
        // A missing clip is only logged; Play is still called with the same name.
        if (CachedAnimation["Run01Attack_Back_One"] == null)
        {
            Debug.LogError("CachedAnimation name = " + CachedAnimation.name);
        }
        CachedAnimation.Play("Run01Attack_Back_One");
    }

    public void doPauseAnimation()
    {
        // Freezes every clip by setting its speed to 0; unpausing sets all speeds back to 1, not
        // to earlier values.
        foreach (AnimationState anim in this.animation)
        {
            anim.speed = 0;
        }
    }
    public void doUnPauseAnimation()
    {
        doAdjustAnimationSpeed();
    }
    public void doAdjustAnimationSpeed()
    {
        foreach (AnimationState anim in this.animation)
        {
            anim.speed = 1;
        }
    }

    public bool IsMoving()
    {
        // Exact comparison: only a Velocity of exactly zero counts as not moving.
        if (Velocity.sqrMagnitude == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void Reset()
    {
        SetY(0);
        if (CachedAnimation)
        {
            // A random start point in the run cycle keeps pooled enemies from stepping in sync.
            CachedAnimation["Run01_One"].normalizedTime = Random.Range(0f, 1f);
        }

        // The material follows the projected-shadow setting and is assigned as sharedMaterial.
        if (GameController.SharedInstance.projectedShadowsEnabled())
        {
            mat = complexMat;
        }
        else
        {
            mat = simplemat;
        }
        mainRender.sharedMaterial = mat;

        if (GamePlayer.SharedInstance != null)
        {
            // Places the enemy 27 units behind the player: the player's forward vector times -27,
            // added to the player's position.
            Vector3 pos = GamePlayer.SharedInstance.transform.forward;
            pos *= -27;
            pos += GamePlayer.SharedInstance.transform.position;
            CachedTrans.position = pos;
        }

        RenderBlack RB = GetComponentInChildren<RenderBlack>();
        if (RB)
        {
            // Start is called by hand so the child component runs its setup again on each reuse
            // from the pool.
            RB.Start();
        }
    }

    public void SetY(float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }



    /// <summary>
    /// Runs only in the CalculateRunOut state on a path with at least two points; it picks a lane
    /// and aims the enemy at its run-in target.
    /// </summary>
    private void CalculateRunInScreenPos()
    {
        if (CurrentState != NewEnemyState.CalculateRunOut)
        {
            return ;
        }

        if (OnTrackPiece.GeneratedPath == null || OnTrackPiece.GeneratedPath.Count < 2)
        {
            return;
        }

        int count = OnTrackPiece.GeneratedPath.Count;
        int index = 0;
        // The magnitudes are never negative, so the loop breaks only when the enemy sits exactly
        // on a path point; otherwise index ends at the last point, count - 1.
        for (; index < (count - 1); index++)
        {
            Vector3 last = CachedTrans.position - OnTrackPiece.GeneratedPath[index];
            Vector3 next = OnTrackPiece.GeneratedPath[index + 1]- CachedTrans.position;
            if (last.magnitude * next.magnitude <= 0)
            {
                break;
            }
            
        }

        // The upper bound of Random.Range for ints is exclusive, so any remaining entry can be
        // picked. The list must still hold at least one lane.
        int value = Random.Range(0 , EnemyPosStates.Count);
        CurrentPosState = (NewEnemyPosState)EnemyPosStates[value];
        ToPosState = CurrentPosState;
        EnemyPosStates.RemoveAt(value);
        Vector3 dir = -OnTrackPiece.transform.TransformDirection(Vector3.right);
        float vv = 0; 
        if (CurrentPosState == NewEnemyPosState.Left)
        {
            vv = -1.7f;
        }
        else if (CurrentPosState == NewEnemyPosState.Right)
        {
            vv = 1.7f;
        }
        else if (CurrentPosState == NewEnemyPosState.Middle)
        {
            vv = 0f;
        }
        HorizonalOffset = vv;
        // playerSrcPos starts at the path point, so ResetHorPos offsets from it until path
        // following moves it.
        playerSrcPos = OnTrackPiece.GeneratedPath[index];
        runEndPos = OnTrackPiece.GeneratedPath[index] + dir * vv;
        // Overwrites the -100 sentinel from Init, so path following starts from this point and not
        // from the ends of the path.
        currentSegment = index;
        rundir = runEndPos - CachedTrans.transform.position;
        rundir = rundir.normalized;
        CachedTrans.transform.forward = rundir;
        CurrentState = NewEnemyState.startRunOut;
        Run();
    }
    private void CalculateRunOutTrackPiece()
    {
        if (OnTrackPiece.TrackType != TrackPiece.PieceType.kTPEnemyExit)
        {
            return;
        }
        runEndPos = OnTrackPiece.EnemyOutPos.position;
        rundir = runEndPos - CachedTrans.position;
        rundir = rundir.normalized;
        CachedTrans.forward = rundir;
    }
    void Update()
	{
        // While the game is not started or is paused, nothing moves and no timer advances.
        if (!GameController.SharedInstance.IsGameStarted || GameController.SharedInstance.IsPaused)
		{
			return ;
		}

        // With no piece or path to follow, the enemy returns itself to the pool.
        if (OnTrackPiece == null || GameController.SharedInstance == null || OnTrackPiece.GeneratedPath == null)
        {
            unSpawn();
            return; 
        }

        // The state check makes the switch happen once, so the exit target is computed on the
        // first frame on an exit piece only.
        if (CurrentState != NewEnemyState.outPlayer && OnTrackPiece.TrackType == TrackPiece.PieceType.kTPEnemyExit)
        {
            CurrentState = NewEnemyState.outPlayer;
            CalculateRunOutTrackPiece();
        }

        // Renderers turned off in Init come back on within 65 units of the player; nothing here
        // turns them off again.
        if (renders != null)
        {
            float dis = Vector3.Distance(CachedTrans.position, GamePlayer.SharedInstance.transform.position);
            if (dis < 65.0f)
            {
                EnableRenders();
            }
        }


		// Wait lasts until OnBecameVisible moves the enemy to CalculateRunOut.
		if (CurrentState == NewEnemyState.Wait) {
			return;
		}

        if (CurrentState == NewEnemyState.CalculateRunOut)
        {
            // Lane choice takes a whole frame; movement starts on the next Update.
            CalculateRunInScreenPos();
            return; 
        }

       
        if (CurrentState == NewEnemyState.startRunOut)
        {
            // Run speed is the player's speed plus 8: at PlayerMagnitude 12 and deltaTime 0.02
            // each step is 0.4 units. When the target is within one step, the state changes
            // without covering that last bit.
            runOutSpeed = player.PlayerMagnitude + 8 ;
            if (Vector3.Distance(CachedTrans.position, runEndPos) > runOutSpeed * Time.deltaTime)
            {
                CachedTrans.position += (runOutSpeed * rundir * Time.deltaTime);
            }
            else
            {
                // Faces against the piece's forward for the following state, which matches the dir
                // used for the lane offset at run-in.
                CachedTrans.forward = -OnTrackPiece.transform.forward;
                CurrentState = NewEnemyState.Started;
            }
            return;
        }

        if (CurrentState == NewEnemyState.outPlayer)
        {
            runOutSpeed = player.PlayerMagnitude + 8;
            if (Vector3.Distance(CachedTrans.position, runEndPos) > runOutSpeed * Time.deltaTime)
            {
                CachedTrans.position += (runOutSpeed * rundir * Time.deltaTime);
            }
            else
            {
                // Reaching EnemyOutPos on an exit piece despawns the enemy.
                unSpawn();
            }
            return;
        }


        if (OnTrackPiece == null || OnTrackPiece.GeneratedPath.Count == 0)
        {
            return;
        }

        // The -100 set by Init means no segment has been chosen yet; same-direction movement
        // starts at the first point and opposite movement at the last.
        if (currentSegment == -100)
        {
            if (this.MoveDirection == NewEnemyMoveDirection.SameAsPlayer)
            {
                currentSegment = 0;
            }
            else if (this.MoveDirection == NewEnemyMoveDirection.OppositeWithPlayer)
            {
                currentSegment = OnTrackPiece.GeneratedPath.Count - 1;
            }
        }

        if (this.MoveDirection == NewEnemyMoveDirection.SameAsPlayer)
        {
            doUpdate_DirSameAsPlayer();
        }
        else if( this.MoveDirection == NewEnemyMoveDirection.OppositeWithPlayer)
        {
            doUpdate_DirOppositeWithPlayer();
        }

        // Order matters here. The path step sets playerSrcPos, the lane offset rebuilds the
        // position from it, the jump adds its height on top, and only then is the attack timer
        // run.
        doUpdate_HorizonalOffset();
        doUpdateForJump();
        doUpdateForAttackPlayer();
    }

    void doUpdate_HorizonalOffset()
    {
        // Only Left and Right targets move the offset; CurrentPosState catches up once the offset
        // is clamped at ±1.7.
        if (ToPosState != CurrentPosState)
        {
            if (ToPosState == NewEnemyPosState.Left)
            {
                HorizonalOffset -= (Time.deltaTime * HorSpeed);
                if (HorizonalOffset <= -1.7f)
                {
                    HorizonalOffset = -1.7f;
                    CurrentPosState = ToPosState;
                }
            }
            else if(ToPosState == NewEnemyPosState.Right)
            {
                HorizonalOffset += (Time.deltaTime * HorSpeed);
                if (HorizonalOffset >= 1.7f)
                {
                    HorizonalOffset = 1.7f;
                    CurrentPosState = ToPosState;
                }
            }
        }

        ResetHorPos();
    }
    void ResetHorPos()
    {
        // The position is rebuilt from playerSrcPos every frame, so any jump height added in the
        // last frame is dropped, and doUpdateForJump adds the full height again.
        Vector3 rightDir = Vector3.zero;
        rightDir = CachedTrans.TransformDirection(Vector3.right);
        rightDir = rightDir.normalized;
        CachedTrans.position = playerSrcPos + rightDir * HorizonalOffset; 
    }

    /// <summary>
    /// Advances TraveledDis by ForwardSpeed × deltaTime, moves across segments and on to the next
    /// piece, then sets playerSrcPos to segment start + direction × TraveledDis.
    /// </summary>
    void doUpdate_DirSameAsPlayer()
    {
        if (OnTrackPiece.GeneratedPath != null)
        {
            // If the current point is the last one, a next piece is needed before a segment
            // direction can be read; without one the frame is skipped.
            if ((OnTrackPiece.GeneratedPath.Count - 1) <= currentSegment)
            {
                bool flag = newTrackPiece(NewEnemyMoveDirection.SameAsPlayer);
                if (!flag)
                {
                    return ;
                }
            }

            this.currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
            currentSegmentDirection.Normalize();
            this.CachedTrans.forward = currentSegmentDirection;
        }
        // Out runs 15 ahead of the player. An inactive piece cancels the player's speed, so the
        // enemy stands still. Beyond 20 units it goes 8 slower, so the player catches up: at
        // player speed 10 and distance 25, ForwardSpeed is 2. Otherwise it matches the player.
        if (CurrentState == NewEnemyState.Out)
        {
            offsetSpeed = 15f;
        }
        else
        {
            float dis = Vector3.Distance(CachedTrans.position, player.transform.position);
            if (!OnTrackPiece.gameObject.active)
            {
                offsetSpeed = -player.PlayerVelocity.magnitude;
            }
            else if (dis > const_f_livetime)
            {
                offsetSpeed = -8f;
            }
            else
            {
                offsetSpeed = 0f;
            }
        }
        ForwardSpeed = player.PlayerVelocity.magnitude + offsetSpeed;

        if (GameController.SharedInstance.IsGameStarted && OnTrackPiece.GeneratedPath.Count >= 2)
        {
            float delta = Time.deltaTime * this.ForwardSpeed;
            this.TraveledDis += delta;
            // A zero length means a fresh start: the first segment is measured and currentSegment
            // is reset to 0.
            if (CurrentSegmentTravelDis == 0)
            {
                currentSegmentDirection = OnTrackPiece.GeneratedPath[1] - OnTrackPiece.GeneratedPath[0];
                CurrentSegmentTravelDis = currentSegmentDirection.magnitude;
                currentSegment = 0;
            }

            // The overshoot carries into the next segment: with a 5-unit segment and TraveledDis
            // 5.3, the enemy moves to the next segment with 0.3.
            if (this.TraveledDis > CurrentSegmentTravelDis)
            {
                this.currentSegment++;
                TraveledDis -= CurrentSegmentTravelDis;

                if (this.currentSegment >= this.OnTrackPiece.GeneratedPath.Count - 1)
                {
                    bool flag = this.newTrackPiece(NewEnemyMoveDirection.SameAsPlayer);
                    if (!flag)
                    {
                        // With no next piece, the step is undone so the enemy holds its last
                        // position: 4.9 + 0.4 = 5.3 goes to 0.3, then back to 5.3 and down to 4.9.
                        this.currentSegment -= 1;
                        TraveledDis += CurrentSegmentTravelDis;
                        TraveledDis -= delta;
                        return;
                    }
                }
                else
                {
                    currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
                    currentSegmentLength = currentSegmentDirection.magnitude;
                    CurrentSegmentTravelDis = currentSegmentLength;
                }
            }

            if (OnTrackPiece.GeneratedPath.Count == 0 || this.currentSegment >= this.OnTrackPiece.GeneratedPath.Count - 1)
            {
                return;
            }

            this.currentSegmentDirection = this.OnTrackPiece.GeneratedPath[currentSegment + 1] - this.OnTrackPiece.GeneratedPath[currentSegment];
            currentSegmentLength = this.currentSegmentDirection.magnitude;
            currentSegmentDirection /= currentSegmentLength;
            this.currentPos = this.currentSegmentDirection.normalized;
            currentPos *= this.TraveledDis;
            currentPos += this.OnTrackPiece.GeneratedPath[currentSegment];
            this.playerSrcPos = this.currentPos;

            currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
            currentSegmentDirection.Normalize();
            this.CachedTrans.forward = currentSegmentDirection ;

			// LastJumpOverPiece follows the piece currently walked; moving to a new piece clears
			// it to null first.
			if(LastJumpOverPiece!=OnTrackPiece){
				LastJumpOverPiece = OnTrackPiece;
			}
        }
    }

    /// <summary>
    /// Mirrors the same-direction walk but moves from the last point toward the first. ForwardSpeed
    /// is offsetSpeed alone, without the player's speed, and positions are measured from segment
    /// currentSegment back toward currentSegment - 1.
    /// </summary>
    void doUpdate_DirOppositeWithPlayer()
    {
        if (CurrentState == NewEnemyState.Out)
        {
            offsetSpeed = 15f;
        }
        else
        {
            float dis = Vector3.Distance(CachedTrans.position, player.transform.position);
            if (!OnTrackPiece.gameObject.active)
            {
                offsetSpeed = -player.PlayerVelocity.magnitude;
            }
            else if(dis > const_f_livetime)
            {
                offsetSpeed =-8f ;
            }
            else
            {
                offsetSpeed = 0;
            }
        }
        ForwardSpeed = offsetSpeed;

        if (GameController.SharedInstance.IsGameStarted && OnTrackPiece.GeneratedPath.Count >= 2)
        {
            TraveledDis +=  Time.deltaTime * this.ForwardSpeed;

            // Walking past the whole path length moves the enemy to the previous piece.
            if (TraveledDis >= OnTrackPiece.GeneratedPathLength)
            {
                this.newTrackPiece(NewEnemyMoveDirection.OppositeWithPlayer);
            }
            else if (this.TraveledDis > CurrentSegmentTravelDis)
            {
                this.currentSegment--;
                TraveledDis -=  CurrentSegmentTravelDis;
                
                if (this.currentSegment == 0)
                {
                    this.newTrackPiece(NewEnemyMoveDirection.OppositeWithPlayer);
                }
                else
                {
                    currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment] - OnTrackPiece.GeneratedPath[currentSegment-1];
                    currentSegmentLength = currentSegmentDirection.magnitude;
 					CurrentSegmentTravelDis += currentSegmentLength;
                }
            }

            if (currentSegment >= OnTrackPiece.GeneratedPath.Count || currentSegment == 0)
            {
                Debug.Log("currentSegment out of range : " + currentSegment);
            }
            this.currentSegmentDirection = this.OnTrackPiece.GeneratedPath[currentSegment] - OnTrackPiece.GeneratedPath[currentSegment-1] ;
            currentSegmentLength = this.currentSegmentDirection.magnitude;
            currentSegmentDirection /= currentSegmentLength;
            this.currentPos = this.currentSegmentDirection.normalized;
            currentPos *= this.TraveledDis;
            currentPos += this.OnTrackPiece.GeneratedPath[currentSegment];
            this.playerSrcPos = this.currentPos;

            currentSegmentDirection = this.OnTrackPiece.GeneratedPath[currentSegment - 1] - OnTrackPiece.GeneratedPath[currentSegment];
            currentSegmentDirection.Normalize();
            this.CachedTrans.forward = currentSegmentDirection;

            if (LastJumpOverPiece != OnTrackPiece)
            {
			    LastJumpOverPiece = OnTrackPiece;
            }
        }
    }


    /// <summary>
    /// The opposite direction always reports success; only the same-direction switch can fail.
    /// </summary>
    bool newTrackPiece(NewEnemyMoveDirection movDir)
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
    /// Moves on only when a next piece exists with at least two path points. TraveledDis is kept,
    /// so overshoot from the old piece carries over.
    /// </summary>
    bool newTrackPiece_DirSameAsPlayer()
    {
        if(OnTrackPiece.NextTrackPiece == null)
        {
            return false;
        }
        
        if (OnTrackPiece.NextTrackPiece.GeneratedPath != null && OnTrackPiece.NextTrackPiece.GeneratedPath.Count > 1)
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
    /// Starts at the previous piece's last point and subtracts the length of the piece just left
    /// from TraveledDis; the zero segment length makes the next walk measure again.
    /// </summary>
    void newTrackPiece_DirOppositeWithPlayer()
    {
        OnTrackPiece = OnTrackPiece.PreviousTrackPiece;
		LastJumpOverPiece = null;
        currentSegment = OnTrackPiece.GeneratedPath.Count - 1;
        TraveledDis -= OnTrackPiece.NextTrackPiece.EstimatedPathLength;
        CurrentSegmentTravelDis = 0f;
    }

    public void EnableRenders()
    {
        if (renders != null && renders.Length > 0)
        {
            foreach (SkinnedMeshRenderer renderIns in renders)
            {
                renderIns.enabled = true;
            }
        }
    }

    public void DisableRenders()
    {
        if (renders != null && renders.Length > 0)
        {
            foreach(SkinnedMeshRenderer renderIns in renders)
            {
                renderIns.enabled = false;
            }
        }
    }

    /// <summary>
    /// Must run before the enemy is used. It sets the piece, hides renderers until the player is
    /// near, loads stats and gun settings, queues the enemy, and places it at the piece's
    /// EnemyOpenPos, or the piece origin if that is missing.
    /// </summary>
    public void Init(TrackPiece onPiece , EnemyBaseData data )
    {
        OnTrackPiece = onPiece;

        renders = CachedTrans.GetComponentsInChildren<SkinnedMeshRenderer>();
        DisableRenders();
        TraveledDis = 0;
		LastJumpOverPiece = null;
		CurrentState = NewEnemyState.Wait;
        liveTime = const_f_livetime;
        waitTime = const_f_waittime;
        CurrentState = NewEnemyState.Wait;
        // Reads data only inside the null check below.
        if (data != null)
        {
            enemyType = data.nEnemyType;
            enemyID = data.nEnemyID;
            InitHP = EnemyDataMgr.CalculateEnemeyHp(data);
            attkIntervaltime = EnemyDataMgr.CalculateEnemyAttkInterval(data);
            bulleyNum = data.nEnemyAttkTimes;
            bulleyHurt = data.nEnemyAttkHurt;
        }
        // With null data, InitHP and the interval keep whatever the pooled object held before.
        CurrentHP = InitHP;
        tAttkIntervaltime = attkIntervaltime;
        isAttack = false;
        if (enemyGun != null)
        {
            if (enemyGun.GunEffects != null)
            {
                enemyGun.GunEffects.SetActive(false);
            }
            // The gun starts unable to hit the player, and its effects are hidden until an attack
            // begins.
            enemyGun.CanEnemyAttackPlayer = false;
            enemyGun.Hurt = this.bulleyHurt;
            if (data != null)
            {
                enemyGun.StartAfterTime = ((float)data.nAttkWaitTime) / 10000.0f;
            }
            enemyGun.attkTime = 2f;
            enemyGun.preAttkBulletNum = this.bulleyNum;
        }
         
		// Joining the queue here is what IsNewEnemyEnable counts.
		QueuedEnemies.Add(this);
        int value = Random.Range(0, 3);
        MoveDirection = NewEnemyMoveDirection.SameAsPlayer;
        currentSegment = -100;

        if (this.MoveDirection == NewEnemyMoveDirection.SameAsPlayer)
        {
            CachedTrans.localEulerAngles = OnTrackPiece.gameObject.transform.TransformDirection(Vector3.forward);
        }
        else 
        {
            CachedTrans.localEulerAngles = OnTrackPiece.gameObject.transform.TransformDirection( Vector3.back );
        }
        CurrentPosState = NewEnemyPosState.Middle;
        ToPosState = NewEnemyPosState.Middle;
        HorizonalOffset = 0;

        // Scale is forced to 3 on every reuse.
        CachedTrans.localScale = Vector3.one * 3;

        if (OnTrackPiece.EnemyOpenPos == null)
        {
            Debug.LogError("======name = " + OnTrackPiece.gameObject.name);
        }

        CachedTrans.position = OnTrackPiece.EnemyOpenPos == null ? OnTrackPiece.transform.position : OnTrackPiece.EnemyOpenPos.position;
    }


    /// <summary>
    /// Becoming visible to a camera is what starts the run-in from Wait.
    /// </summary>
    void OnBecameVisible()
    {
        if (CurrentState == NewEnemyState.Wait)
        {
            CurrentState = NewEnemyState.CalculateRunOut;
        }
    }

    void OnBecameInvisible()
    {
    }

    void unSpawn()
    {
		// The pool is looked up once and cached. Despawn uses the per-prefab options at enemyType,
		// so enemyType must be a valid index.
		if(pool == null)
		pool = PoolManager.Pools["NewEnemy"];
		pool.Despawn(CachedTrans,pool._perPrefabPoolOptions[enemyType] , true , false);
		liveTime =0;
		outTime = 0;
		waitTime =0; 
		CurrentState = NewEnemyState.Wait;
		QueuedEnemies.Remove(this);
		// When the last queued enemy is gone, TrackBuilder.DoStraightTrackPiece is cleared.
		if(QueuedEnemies.Count==0){
			TrackBuilder.DoStraightTrackPiece = false;
		}
        if (OnTrackPiece != null)
        {
            // The enemy's piece restarts the distance count at 0, and both branches after it are
            // recounted from there.
            OnTrackPiece.DistanceSinceLastEnemy = 0f;
            if (OnTrackPiece.NextTrackPiece != null)
            {
                recalculatePath(OnTrackPiece, OnTrackPiece.NextTrackPiece);
            }

            if (OnTrackPiece.Alternate_NextTrackPiece != null)
            {
                recalculatePath(OnTrackPiece, OnTrackPiece.Alternate_NextTrackPiece);
            }

            OnTrackPiece = null;
        }

        // The HUD health bar is closed only in the mode where OnTriggerEnter opened it.
        if (!GameController.SharedInstance.IsStartOldUI)
        {
            CharactHudMgr.Instance.CloseBloodItemUI(this.transform);
        }
    }

    /// <summary>
    /// Depth-first over both branches: each piece gets its predecessor's distance plus its own
    /// EstimatedPathLength. Starting from 0, a 30-unit next piece gets 30, and a 20-unit piece
    /// after it gets 50.
    /// </summary>
    void recalculatePath(TrackPiece prePiece, TrackPiece curPiece)
    {
        if (prePiece != null && curPiece != null)
        {
            curPiece.DistanceSinceLastEnemy = prePiece.DistanceSinceLastEnemy + curPiece.EstimatedPathLength;
            if (curPiece.NextTrackPiece != null)
            {
                recalculatePath(curPiece, curPiece.NextTrackPiece);
            }
            if (curPiece.Alternate_NextTrackPiece != null)
            {
                recalculatePath(curPiece, curPiece.Alternate_NextTrackPiece);
            }
        }
    }

    public void Jump(float delay = 0)
    {
        // A jump already in progress is not restarted.
        if (!IsJumping)
        {
            IsJumping = true;
            upVelocity = 15f;
            downVelocity = 0f;
            distanceFromGround = 0;
        }
    }

	/// <summary>
	/// upVelocity falls by 1.1 each frame, so the rise lasts about 14 frames from 15.
	/// distanceFromGround is the total height added on top of the position ResetHorPos set.
	/// </summary>
	public void doUpdateForJump()
    {
		if (IsJumping)
        {
            upVelocity -= v;
            if (upVelocity >= 0)
            {
                float upDistance = Mathf.Abs(upVelocity * Time.deltaTime);
                distanceFromGround += upDistance;
                CachedTrans.position = CachedTrans.position + Vector3.up.normalized * distanceFromGround;
            }
            else if (upVelocity < 0)
            {
                downVelocity += v;
                float downDistance = Mathf.Abs(downVelocity * Time.deltaTime);
                distanceFromGround -= downDistance;
                // Landing returns before adding height, so that frame keeps the lane position on
                // the path.
                if (distanceFromGround <= 0)
                {
                    IsJumping = false;
                    return;
                }
                CachedTrans.position = CachedTrans.position + Vector3.up.normalized * distanceFromGround;
            }
        }
    }


    void doUpdateForAttackPlayer()
    {
        if (!isAttack)
        {
            // The countdown runs only between bursts; it restarts from the full interval when a
            // burst begins.
            tAttkIntervaltime -= Time.deltaTime;
            if (tAttkIntervaltime <= 0)
            {
                isAttack = true;
                tAttkIntervaltime = attkIntervaltime;
                if (enemyGun != null)
                {
                    // Subscribes for this burst only; FinshAttkDelegate unsubscribes, so the
                    // handler is never attached twice.
                    enemyGun.mFinshAttkDele += FinshAttkDelegate;
                    enemyGun.StartShoot();
                }
                this.RunAttack();
            }
        }
    }

    void FinshAttkDelegate()
    {
        isAttack = false;
        if (enemyGun != null)
        {
            enemyGun.mFinshAttkDele -= FinshAttkDelegate;
            enemyGun.CancelShoot();
        }
        Run();
    }

    void OnDisable()
    {
        // Stops the gun from hitting the player once the enemy is despawned or disabled.
        if (enemyGun != null)
        {
            enemyGun.CanEnemyAttackPlayer = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Builds a one-bit mask from the collider's layer and compares it to the whole mask value,
        // so a mask matches only when it holds exactly that one layer.
        int colliderLayer = 1 << other.gameObject.layer;
        if (colliderLayer == BulletColliderLayerMask.value)
        {
            // The HP fraction is taken before damage so the drop event can report the loss before
            // this hit.
            float dhp = CurrentHP / InitHP;

            Bullet b = other.GetComponent<Bullet>();
            // Bullets fired by enemies pass through other enemies.
            if (b.Owner == BulletOwner.Enemy)
            {
                return ;
            }

            CurrentHP -= b.Damage;

            if (!GameController.SharedInstance.IsStartOldUI)
            {
                CharactHudMgr.Instance.AppandBloodControlUI(this.transform);
                float percent = CurrentHP / InitHP;
                CharactHudMgr.Instance.UpdataBlood(this.transform, percent);
                if (onHpDropItem != null)
                {
                    onHpDropItem(CachedTrans, enemyID, (1.0f - percent), (1.0f - dhp));
                }
            }

            // Death needs HP at or below zero.
            if (CurrentHP <= 0)
            {
                // The kill is counted and the profile saved right after the death event.
                unSpawn();
                if (onDeathDropItem != null)
                {
                    onDeathDropItem(CachedTrans, enemyID);
                }

                GamePlayer.SharedInstance.nShootEnemyNum++ ;
                GameProfile.SharedInstance.Serialize();
            }
            
        }


        // Marker colliders on the track make the enemy jump or change lane; a target lane is
        // reached over later frames by doUpdate_HorizonalOffset.
        if (colliderLayer == EnemyColliderMask.value)
        {
           //跳跃 或者 左右切换
            EnemyColliderType ct = other.GetComponent<EnemyColliderType>();
            if (ct != null)
            {
                switch(ct.colliderType)
                {

                    case ColliderType.jump:
                        {
                            Jump();
                        }
                        break;
                    case ColliderType.turnToLeft:
                        {
                            this.ToPosState = NewEnemyPosState.Left;
                        }
                        break;
                    case ColliderType.turnToRight:
                        {
                            this.ToPosState = NewEnemyPosState.Right;
                        }
                        break;
                }//switch
            }//null
        }//layer
    }


    public void Dispose()
    {
        this.unSpawn();
    }
    /// <summary>
    /// Dispose calls unSpawn, which removes the enemy from the list, so taking index 0 each time
    /// empties it.
    /// </summary>
    public static void ClearEnemies()
    {
        if (QueuedEnemies.Count > 0)
        {
            while (QueuedEnemies.Count > 0)
            {
                QueuedEnemies[0].Dispose();
            }
        }
    }

    /// <summary>
    /// Refills the lane pool with all three lanes; run-ins take from it, so it must be filled
    /// before enemies start running in.
    /// </summary>
    public static void FillEnemyPosStates()
    {
        NewEnemy.EnemyPosStates.Clear();
        NewEnemy.EnemyPosStates.AddRange(EnemyPosStateArr);
    }
    #endregion
}
