/*
 * Runs one enemy runner on the track. It follows the track's generated path segment by segment,
 * slides between three lanes, and jumps or slides when it touches marker colliders. The player can
 * tear it down through a QTE, or shoot it until its HP runs out. Its life is a state machine in
 * CurrentState: Init starts it in Wait, Update moves it on through startRunOut, Started, Out,
 * Tearing, TearedDown or outPlayer, and the setter fires camera, time-scale, UI and sound effects
 * on each change. The static QueuedNPCPlayers list is shared by all instances: Init adds to it and
 * unSpawn removes from it. The QTE callback and IsDropHp act on its head entry. An Init overload
 * must run before Update, which unspawns the NPC when it has no track piece or path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Renderer))]
public class NPCPlayer : MonoBehaviour
{

	/// <summary>
	/// Lateral speed in units per second used by doHorizonMoveUpdate; at 7, a move from the middle
	/// lane (0) to a side lane (1.7) takes about 0.24 s.
	/// </summary>
	public const float HorSpeed = 7f;

	/// <summary>
	/// Seconds spent in Started before switching to Out. The same value, 20, also caps ForwardSpeed
	/// in doUpdateMoveSameAsPlayer and serves as the distance threshold in
	/// doUpdateMoveOppositeWithPlayer.
	/// </summary>
	public const float const_f_livetime = 20f;

	/// <summary>
	/// Copied into waitTime. The value 10 is also the offsetSpeed during startRunOut and the upper
	/// clamp for the jump's upVelocity.
	/// </summary>
	public const float const_f_waittime = 10f;

	/// <summary>
	/// Seconds counted down in Out before unSpawn; Init sets it, and it is set again when liveTime
	/// runs out.
	/// </summary>
	public const float const_f_outtime = 3f;

	/// <summary>
	/// Interval between provoke animations while in Started.
	/// </summary>
	public const float const_f_provoketime = 5f;

	/// <summary>
	/// How long the exclamation mark stays visible after the NPC enters Started.
	/// </summary>
	public const float const_f_exclamation_time = 0.5f;

	public const float const_f_tearingtime	= 0.8f;

	/// <summary>
	/// While this countdown runs in Started, offsetSpeed is 0, so the NPC holds the player's
	/// captured speed.
	/// </summary>
	public const float const_f_molest_time = 5f;

	private const int MaxEnemiesCount = 1;

	/// <summary>
	/// Shared by every instance, in the order they were initialised. Index 0 is the NPC that
	/// QTECallBack and IsDropHp act on.
	/// </summary>
	public static List<NPCPlayer> QueuedNPCPlayers = new List<NPCPlayer>();

	/// <summary>
	/// Written by QTECallBack when a tear-down succeeds.
	/// </summary>
	public static int LastTearedDownCharacterId = 0;

	public bool mIsHaveChange{get;set;}

	public delegate void HpDropItem(Transform srcTrans, int enemyID,float hurtPresent,float beforeHurtPresent);
	/// <summary>
	/// Raised from OnTriggerEnter after a bullet hit. The two fractions are 1 minus the HP ratio
	/// after and before the hit.
	/// </summary>
	public static event HpDropItem onHpDropItem;
	/// <summary>
	/// Returns false only while the head NPC is Tearing or TearedDown. It reads the backing field,
	/// so no setter runs, and an empty queue gives true.
	/// </summary>
	public static bool IsDropHp()
	{
		if(QueuedNPCPlayers != null && QueuedNPCPlayers.Count > 0 && (QueuedNPCPlayers[0]._CurrentState == NPCPlayerState.Tearing || QueuedNPCPlayers[0]._CurrentState == NPCPlayerState.TearedDown))
		{
			return false;
		}
		return true;
	}
	
	public delegate void DeathDropItem(Transform srcTrans, int enemyID);
	/// <summary>
	/// Raised by OnTriggerEnter once HP reaches zero, after unSpawn has run.
	/// </summary>
	public static event DeathDropItem onDeathDropItem;


	/// <summary>
	/// Filled by doSetupCharacter with every state of CachedAnimation.
	/// </summary>
	private List<AnimationState> AnimStateMap;

	/// <summary>
	/// Found among the children in Awake when not assigned. Its BoxCollider is turned off during
	/// Wait and turned back on when the NPC leaves Wait or enters CalculateRunOut.
	/// </summary>
	public TearDownTester tearDownTester;
	public UnityEngine.Vector3 Velocity;
	public bool HasForce;

	Material mat;
	public Material simplemat, complexMat;

	public SkinnedMeshRenderer mainRender;
	public Animation CachedAnimation;
	public Transform CachedTrans;
	
	/// <summary>
	/// Backing field for CurrentState. Code that writes it directly skips the setter's side
	/// effects.
	/// </summary>
	private NPCPlayerState _CurrentState;

	/// <summary>
	/// Set to 2 seconds on entering TearedDown and counted down there until unSpawn.
	/// </summary>
	private float npcUnSpawnTime = 0f;

	/// <summary>
	/// True when mNormalSpeed was captured while the player had a boost; Started recaptures the
	/// speed once the boost ends.
	/// </summary>
	private bool npcHasBoost = false;

	/// <summary>
	/// Set in TearedDown after the fall-down animation starts. While it is true, Update stops after
	/// the state switch, so path, lane, jump and attack updates freeze.
	/// </summary>
	public bool hasTeared = false;
	public GameObject npcInstance;
	public NPCState CurrentNPCState;
	public bool obstacleDisappear;
	public float ForwardSpeed = 0f;
	public TrackPiece OnTrackPiece = null;

	private float currentSegmentLength = 0f;
	private int currentSegment = 0;
	/// <summary>
	/// Distance covered inside the current segment in same-direction movement; the overflow carries
	/// into the next segment.
	/// </summary>
	public float TraveledDis = 0f;
	/// <summary>
	/// Length of the current segment in same-direction movement, with 0 meaning not yet set. In
	/// opposite-direction movement it is increased by each segment length as the index steps back.
	/// </summary>
	private float CurrentSegmentTravelDis = 0f;
	
	private TrackPiece LastJumpOverPiece = null;
	private Vector3 currentSegmentDirection = new Vector3(0,0,0);
	
	public bool EnableHorizonalMove = true;
	
	/// <summary>
	/// Point on the path with no lateral offset, exposed as CurrentPosition.
	/// </summary>
	Vector3 currentPos = new Vector3(0,0,0);

	/// <summary>
	/// Target point for the outPlayer run-off and for the run-in.
	/// </summary>
	Vector3 runEndPos = Vector3.zero;

	/// <summary>
	/// Path point that ResetHorPos adds the lateral offset to each frame.
	/// </summary>
	Vector3 playerSrcPos = Vector3.zero;

	Vector3 rundir = Vector3.zero;

	SpawnPool pool;

	/// <summary>
	/// Player speed captured on entering Started. While Started, it replaces the live player speed
	/// as the base of ForwardSpeed.
	/// </summary>
	float mNormalSpeed = 0f;

	float mTearingTime;

	/// <summary>
	/// Added to the base speed in same-direction movement. It is the whole speed in
	/// opposite-direction movement.
	/// </summary>
	float offsetSpeed = 0;

	float runOutSpeed;

	//生存时间
	float liveTime;
	//等待时间
	float waitTime;
	//撤退时间
	float outTime;
	//激怒时间
	float molestTime;
	//挑战时间
	float provokeTime;
	//感叹号时间
	float exclamationTimer;
	
	GamePlayer player;

	/// <summary>
	/// Set from EnemyDataMgr in Init(TrackPiece, EnemyBaseData) and used as the divisor for HP
	/// ratios in OnTriggerEnter.
	/// </summary>
	public float InitHP = 0f;
	public float CurrentHP = 0f;
	int enemyType = 0;

	private float v = 0.9f;
	
	private float value = 1f;
	
	/// <summary>
	/// Compared for equality with a single layer bit in OnTriggerEnter, so the mask must hold
	/// exactly one layer to match.
	/// </summary>
	public LayerMask BulletColliderLayerMask;
	
	public LayerMask EnemyColliderMask;

	/// <summary>
	/// Both Init overloads set SameAsPlayer. The opposite-direction code runs only if this public
	/// field is changed elsewhere.
	/// </summary>
	public NPCPlayerMoveDirection MoveDirection;

	/// <summary>
	/// Lane the NPC is heading to; doHorizonMoveUpdate moves HorizonalOffset toward it.
	/// </summary>
	public NPCPlayerPosState ToPosState;

	/// <summary>
	/// Lane last reached. For a move to Middle it tells doHorizonMoveUpdate which side to come
	/// from.
	/// </summary>
	public NPCPlayerPosState CurrentPosState;

	/// <summary>
	/// Lateral offset along the NPC's right axis, kept between -1.7 and 1.7.
	/// </summary>
	public float HorizonalOffset;

	public int enemyID;

	[SerializeField]
	GameObject mExclamationMark;
	
	/// <summary>
	/// The setter does nothing when the value is unchanged, so each state's side effects run once
	/// per entry. The state-specific branch runs first, then obstacleDisappear is updated, and
	/// entering Tearing then also opens the QTE finger tip and hides the skill buttons.
	/// </summary>
	public NPCPlayerState CurrentState
	{
		get
		{
			return _CurrentState;
		}
		set
		{
			if(_CurrentState != value)
			{
				_CurrentState = value;
				if(value == NPCPlayerState.startRunOut)
				{
					IngameUIMgr.Instance.mIngameMainUI.EnemyShowStarted(1);
					if(GamePlayer.SharedInstance.mIsPVP)
					{
						ISingleton<PVPEnemyAI>.Instance.AddTearCardScore();
					}
				}
				else if(value == NPCPlayerState.Started)
				{
					// Init(TrackPiece, EnemyBaseData) never sets currentCharacterStats, hence the
					// null check before the sound.
					if(currentCharacterStats != null)
					{
						AudioManager.SharedInstance.PlaySound((AudioManager.Sound_List)currentCharacterStats.nSound, false, 1f, 1f, true);
					}
					doPlayAnimation(GamePlayer.AnimType.kMyRun, true, false, 0);
					// Opens the tear tip only on level 300002, while the newbie-guide flag is set
					// and the tear guide isn't already showing.
					if(GameLevelMgr.SharedInstance.LevelToPlay == 300002 && GameProfile.SharedInstance.IsTearCardNewbieGuide && !PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI.bShowingTearGuide)
						PELRIMEXNewbieGuideMgr.Instance.OpenTipTearUI();
				}
				else if(value == NPCPlayerState.Tearing)
				{
					// Entering Tearing stops the player's slide or jump, plays the twist on both
					// characters, rotates and pulls the camera in, and slows time to 0.3.
					// OnTearDonw or the Out branch restores time.
					GameCamera.SharedInstance.dFocusOffset = 0.6f;
					StopPlayerSlideAndJump();
					GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyTwistPlayer, false, true, 0.1f);
					doPlayAnimation(GamePlayer.AnimType.kMyTwistNPC, false, true, 0.1f);
					Debug.LogError("i'm in tearing state ");
					GameCamera.SharedInstance.DoRotateCamera(-60f, Vector3.up, 1f);
					GameCamera.SharedInstance.pullNearCamera(3f,1f);
					Time.timeScale = 0.3f;
					GamePlayer.SharedInstance.ClearObstacle(1);
				}
				else if(value == NPCPlayerState.TearedDown)
				{
					// currentCharacterStats.characterId is read here with no null check. Each
					// tear-down adds 1 to that id's count: the first makes it 1, the second 2.
					GameCamera.SharedInstance.dFocusOffset = 0.2f;

					GamePlayer.SharedInstance.ClearObstacle(1);
					// Two-second timer that TearedDown in Update counts down before unSpawn.
					// hasTeared is reset so Update plays the fall-down once.
					npcUnSpawnTime = 2;
					hasTeared = false;
					Dictionary<int,int> Dic = GamePlayer.SharedInstance.mDicTearBrandData;
					if(Dic.ContainsKey(currentCharacterStats.characterId))
		            {
		                Dic[currentCharacterStats.characterId] += 1;
		            }
		            else
		            {
		                Dic.Add(currentCharacterStats.characterId,1);
		            }
				}
				else if(value == NPCPlayerState.Out)
				{
					// Leaving through Out reverses the Tearing effects. Time scale goes back to 0
					// when paused, otherwise to 1, and the player's run animation restarts only if
					// the player is alive.
					Debug.LogError("+++++ npc player ++++ state out");
					StopPlayerSlideAndJump();
					IngameUIMgr.Instance.mIngameMainUI.ShowMoveInItem = 3;
					GameController.SharedInstance.IsGuidingTearCard = false;
					GameCamera.SharedInstance.UndoRotateCamera(0.5f);
					GameCamera.SharedInstance.pullNearCameraBack(0.5f);
					Time.timeScale = GameController.SharedInstance.IsPaused ? 0f : 1f;
					if(!GamePlayer.SharedInstance.IsDead)
					{
						GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRun, false, true, 0.1f);
					}
					doPlayAnimation(GamePlayer.AnimType.kMyRun, false, true, 0.1f);
				}
				// True only in Tearing and TearedDown.
				obstacleDisappear = ( value == NPCPlayerState.TearedDown || value == NPCPlayerState.Tearing);

				if(value == NPCPlayerState.Tearing)
				{
					
					GameController.SharedInstance.IsGuidingTearCard = true;
					int index = UnityEngine.Random.Range(0, 2);
					eFingerTipState needState = index == 0 ? eFingerTipState.TearUpMove : eFingerTipState.TearDownMove;
					float fOffY = 433;
					// TearDownCount + 1 clamped to at most 1. For example, a count of 4 gives 5,
					// then 1. The tip opens that many times, with a time argument of 3 per time
					// and zero vertical offset.
					int nMaxTime = GamePlayer.SharedInstance.TearDownCount +1;
					nMaxTime = nMaxTime > 1 ? 1 : nMaxTime; 
					fOffY = 0;
					FingerTipMgr.Instance.RandomTimeOpenFingerTipUI((int)nMaxTime,new Vector3(0,-fOffY,0), 3 * nMaxTime, QTECallBack);
					
					IngameUIMgr.Instance.IsShowSkillBtn(false);

					SkillBtnMgr.Instance.CloseIngameBtnMainUI();
				}
			}
		}
			
	}

	/// <summary>
	/// Applies the QTE result to the head of the queue, which may be a different instance than this
	/// one. Success moves it to TearedDown and records this instance's character id; failure moves
	/// it to Out.
	/// </summary>
	void QTECallBack(bool isAllow)
	{
		if(isAllow)
		{
			if(QueuedNPCPlayers != null && QueuedNPCPlayers.Count > 0)
			{
				QueuedNPCPlayers[0].CurrentState = NPCPlayerState.TearedDown;
			}
			IngameUIMgr.Instance.mIngameMainUI.ShowMoveInItem = 2;
			
			LastTearedDownCharacterId = currentCharacterStats.characterId;
			// In Endless mode, the daily prize window opens only when AddCharacterId returns true
			// for this id.
			if(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless && TearCardDailyPrizeData.AddCharacterId((uint)LastTearedDownCharacterId)){
				TearCardDailyPrizeMgr.Instance.Open();
			}
		}
		else
		{
			if(QueuedNPCPlayers != null && QueuedNPCPlayers.Count > 0)
			{
				QueuedNPCPlayers[0].CurrentState = NPCPlayerState.Out;
			}
		}
	}

	public CharacterStats getCurCharacterStats
	{
		get{return currentCharacterStats;}
	}

	public int CurrentSegment
	{
		get{return currentSegment;}
	}

	public Vector3 CurrentPosition
	{
		get{return currentPos;}
	}
	
	void Awake()
	{
		CachedTrans = transform;

		if (tearDownTester == null) {
			tearDownTester = CachedTrans.GetComponentInChildren<TearDownTester> ();
		}
	}
	
	/// <summary>
	/// Start runs after Init, so player is taken from GameController only when Init hasn't already
	/// set it.
	/// </summary>
	void Start()
	{
		
		if(player == null)
		{
			player = GameController.SharedInstance.Player;
		}
	}
	
	/// <summary>
	/// True while fewer than two NPCs are queued.
	/// </summary>
	public static bool IsNewEnemyEnable()
	{
		if(NPCPlayer.QueuedNPCPlayers.Count < 2)
		{
			return true;
		}		
		return false;	
	}

	public void Run()
	{
		doPlayAnimation(GamePlayer.AnimType.kMyRun, false, true, 0.1f);
	}

	public void RunAttack()
	{
	}

	public void doPauseAnimation()
	{
		if(CachedAnimation == null)
			return;

		// Sets every state on the Animation to speed 0. doUnPauseAnimation sets them back to 1,
		// which also drops the 0.5 speed given to the fall-down clip.
		foreach(AnimationState State in CachedAnimation.animation)
		{
			State.speed = 0f;
		}
	}
	
	public void doUnPauseAnimation()
	{
		doAdjustAnimationSpeed();
	}
	
	public void doAdjustAnimationSpeed()
	{
		if(CachedAnimation == null)
			return;
		
		foreach(AnimationState State in CachedAnimation.animation)
		{
			State.speed = 1;
		}
	}
	
	/// <summary>
	/// Reads Velocity, a public field that no method here writes.
	/// </summary>
	public bool IsMoving()
	{
		if(Velocity.sqrMagnitude == 0f){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Puts the NPC 27 units behind the player along the player's forward axis. For example, a
	/// player at (0,0,100) facing +z gives (0,0,73). It also starts the run clip at a random phase,
	/// picks the material by shadow setting, and restarts RenderBlack.
	/// </summary>
	public void Reset()
	{
		// y koord not being reset
		SetY(0f);
		
		if(CachedAnimation)
			CachedAnimation["Run01_One"].normalizedTime = UnityEngine.Random.Range(0.0f, 1.0f);
		
		// shadow might interfere with other sprite
		if(!GameController.SharedInstance.projectedShadowsEnabled()){
			mat = simplemat;
		}else{
			mat = complexMat;
		}
		mainRender.sharedMaterial = mat;
		
		if(GamePlayer.SharedInstance != null)
		{
			Vector3 tempDir = GamePlayer.SharedInstance.transform.forward;
			
			tempDir *= -27;
			
			tempDir += GamePlayer.SharedInstance.transform.position;

			CachedTrans.position = tempDir;
		}
		
		RenderBlack child = GetComponentInChildren<RenderBlack>();
		if (child)
			child.Start();

		showTearOnBack (true);
	}
	
	// sets a new y pos
	public void SetY(float y)
	{
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}

	/// <summary>
	/// Acts only in CalculateRunOut on a path of at least two points. The loop stops at the first
	/// index whose point or next point is exactly the NPC's position, because a product of two
	/// magnitudes is zero only then. Otherwise index ends at Count - 1, the last point.
	/// </summary>
	private void CalculateRunInScreenPos()
	{
		if(CurrentState != NPCPlayerState.CalculateRunOut || OnTrackPiece.GeneratedPath == null || OnTrackPiece.GeneratedPath.Count < 2)
			return ;

		int count = OnTrackPiece.GeneratedPath.Count;

		int index ;
		for( index = 0; index < count - 1; ++ index)
		{		
			Vector3 orginDir = CachedTrans.position - OnTrackPiece.GeneratedPath[index];
			Vector3 destDir = OnTrackPiece.GeneratedPath[index + 1] - CachedTrans.position;
			if(orginDir.magnitude * destDir.magnitude <= 0)
			{
				break;
			}
		}

		 // Random.Range with int bounds excludes the upper bound. RemoveAt throws on an empty
		 // pool, so FillEnemyPosStates must have left at least one entry.
		 int randIndex = UnityEngine.Random.Range(0,EnemyPosStates.Count);

		// ToPosState is set to the current lane, so no lateral slide is started.
		ToPosState = CurrentPosState;

		EnemyPosStates.RemoveAt(randIndex);

		// Negated right axis of the piece. With it, Right uses +1.7 and Left uses -1.7 along that
		// flipped axis.
		Vector3 rightDir = -OnTrackPiece.transform.TransformDirection(Vector3.right);
		
		float unitOffset = 0;

		if(CurrentPosState == NPCPlayerPosState.Left)
		{
			unitOffset = -1.7f;
		}
		else if(CurrentPosState == NPCPlayerPosState.Right)
		{
			unitOffset = 1.7f;
		}
		else if(CurrentPosState == NPCPlayerPosState.Middle)
		{
			unitOffset = 0f;
		}
		HorizonalOffset = unitOffset;
		playerSrcPos = OnTrackPiece.GeneratedPath[index];
		runEndPos = OnTrackPiece.GeneratedPath[index] + rightDir * unitOffset;
		currentSegment = index;

		// Faces the NPC toward the lane-offset run-in point, then enters startRunOut through the
		// setter.
		rundir = runEndPos - CachedTrans.position;
		rundir = rundir.normalized;	
		CachedTrans.forward = rundir;

		CurrentState = NPCPlayerState.startRunOut;
		Run();
	}

	/// <summary>
	/// Acts only on an exit piece. It aims the NPC at EnemyOutPos; outPlayer in Update then moves
	/// it there.
	/// </summary>
	private void CalculateRunOutTrackPiece()
	{
		if(OnTrackPiece.TrackType != TrackPiece.PieceType.kTPEnemyExit)
			return ;

		runEndPos = OnTrackPiece.EnemyOutPos.position;
		rundir = runEndPos - CachedTrans.position;
		rundir = rundir.normalized;	
		CachedTrans.forward = rundir;

	}

	/// <summary>
	/// Undoes the Tearing camera rotation, pull-in and slow motion, and restarts the player's run
	/// animation.
	/// </summary>
	public void OnTearDonw()
	{
		GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRun, false, true, 0.1f);

		GameCamera.SharedInstance.UndoRotateCamera(0.5f);
		
		GameCamera.SharedInstance.pullNearCameraBack(0.5f);

		Time.timeScale = GameController.SharedInstance.IsPaused ? 0f : 1f;
	}
	/// <summary>
	/// Order per frame: gating by game state, unspawn when there is no path, a forced switch to
	/// outPlayer on exit pieces, then the state switch. States that break out of the switch fall
	/// through to path movement, lane movement, jump and attack. Wait (until it advances),
	/// CalculateRunOut and outPlayer return early.
	/// </summary>
	void Update ()
	{
		if(!GameController.SharedInstance.IsGameStarted || GameController.SharedInstance.IsPaused)
		{
			return ;
		}
		
		if(OnTrackPiece == null || GameController.SharedInstance == null || OnTrackPiece.GeneratedPath == null)
		{
			unSpawn();
			return;
		}

		// The state check makes this run once: after the switch, CalculateRunOutTrackPiece is not
		// called again.
		if(CurrentState != NPCPlayerState.outPlayer && OnTrackPiece.TrackType == TrackPiece.PieceType.kTPEnemyExit)
		{
			CurrentState = NPCPlayerState.outPlayer;
			CalculateRunOutTrackPiece();
		}

		switch (CurrentState) {
		case NPCPlayerState.Wait:
			if(tearDownTester != null)
			{
				tearDownTester.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			// Stays hidden and still until TearDownTester.CompCharacterPosition reports 5 or more.
			// Then it shows the model, turns both testers' colliders on and starts running.
			if(TearDownTester.CompCharacterPosition(player, this) >= 5f)
			{
				CurrentState = NPCPlayerState.startRunOut;
				
				if(tearDownTester != null)
				{
					tearDownTester.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
				// Find looks only at direct children of the player's transform named
				// TearDownTester.
				Transform tempTrans = player.CachedTransform.Find("TearDownTester");
				if(tempTrans != null)
				{
					tempTrans.GetComponent<BoxCollider>().enabled = true;
				}
				
				EnableRenders();
				Run();

			}
			else
			{
				return;

			}
			
			break;
			
		case NPCPlayerState.CalculateRunOut:


			if(tearDownTester != null)
			{
				tearDownTester.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			Transform testerTrans = player.CachedTransform.Find("TearDownTester");
			if(testerTrans != null)
			{
				testerTrans.GetComponent<BoxCollider>().enabled = true;
			}

			CalculateRunInScreenPos();			
			return;
		case NPCPlayerState.startRunOut:

			// Outside Started, ForwardSpeed is the player speed plus this 10, so the NPC runs
			// faster than the player until the comparison drops below -20.
			offsetSpeed = const_f_waittime;
					
			if(TearDownTester.CompCharacterPosition(player, this) < -20f)
			{
				if(IsJumping == false && IsSliding == false)
				{
					doPlayAnimation(GamePlayer.AnimType.kMyProvoke, false, true, 0.1f);
				}
				liveTime = const_f_livetime;
				molestTime = const_f_molest_time;
				CurrentState = NPCPlayerState.Started;
				// Freezes the base speed here. The boost flag records whether it was taken during
				// a boost.
				mNormalSpeed = player.PlayerVelocity.magnitude;
				if(player.HasBoost && !npcHasBoost)
				{
					npcHasBoost = true;
				}
			}

			break;
		case NPCPlayerState.outPlayer:
			runOutSpeed = player.PlayerMagnitude + 8;
			// Moves at player speed + 8 straight toward runEndPos, and unspawns once the remaining
			// distance fits within one frame's step.
			if(Vector3.Distance(CachedTrans.position, runEndPos) > runOutSpeed * Time.deltaTime)
			{
				CachedTrans.position += runOutSpeed * rundir * Time.deltaTime;
			}
			else
			{
				unSpawn();
			}
			return;
		case NPCPlayerState.Started:

			if(!player.HasBoost && npcHasBoost)
			{
				mNormalSpeed = player.PlayerVelocity.magnitude;
				npcHasBoost = false;
			}

			if(exclamationTimer > 0f)
			{
				exclamationTimer -= Time.deltaTime;

				if(exclamationTimer <= 0f && mExclamationMark != null)
				{
					NGUITools.SetActive(mExclamationMark, false);
				}
			}
			
			// A switch to Out here doesn't end the case; the rest of the Started logic still runs
			// this frame.
			if(TearDownTester.CompCharacterPosition(player, this) > 1)
			{
				CurrentState = NPCPlayerState.Out;
			}

			// Example: with mNormalSpeed 18 and molestTime spent, the NPC runs at 13 when the
			// comparison is below -30, otherwise at 16.
			if(molestTime > 0f)
			{
				offsetSpeed = 0;
				molestTime -= Time.deltaTime;

			}
			else if(TearDownTester.CompCharacterPosition(player, this) < -30f)
			{
				offsetSpeed = -5f;
			}
			else
			{
				offsetSpeed = -2f;
			}
			
			
			if(liveTime > 0)
			{
				liveTime -= Time.deltaTime;

				if(liveTime <= 0)
				{
					outTime = const_f_outtime;
					CurrentState = NPCPlayerState.Out;
				}
			}

			// Every 5 seconds, plays provoke followed by a queued run, unless the NPC is jumping
			// or sliding.
			if(provokeTime > 0)
			{
				provokeTime -= Time.deltaTime;

				if(provokeTime <= 0f)
				{
					if(IsJumping == false && IsSliding == false)
					{
						doPlayAnimation(GamePlayer.AnimType.kMyProvoke, false, true, 0.1f);
						doPlayAnimation(GamePlayer.AnimType.kMyRun, true, false, 0);
					}
					provokeTime = const_f_provoketime;
				}
			}
			break;
		case NPCPlayerState.Out:

			// The sign of the comparison picks -15 or +15, so the NPC drops behind or pulls ahead
			// while outTime runs down.
			if(TearDownTester.CompCharacterPosition(player, this) > 0)
			{
				offsetSpeed = -15f;
			}
			else
			{
				offsetSpeed = 15f;
			}
			
			if(outTime > 0)
			{
				outTime -= Time.deltaTime;
				
				if(outTime <= 0)
				{
					unSpawn();
				}
			}
			break;
		case NPCPlayerState.Tearing:
			offsetSpeed = 0f;
			// Only a negative comparison changes speed. A dead zone of 0.05 around a magnitude of
			// 1 leaves offsetSpeed at 0.
			float position = TearDownTester.CompCharacterPosition(player, this);
			if(position < 0)
			{
				if(Mathf.Abs(position) - 1f < -0.05f)
				{
					Vector3 CurretnSmoothVelocity = Vector3.zero;
					// SmoothDamp is called only for its velocity output: starting from zero with
					// smoothTime 0.02, its magnitude becomes the speed toward the point one unit
					// ahead of the player.
					Vector3.SmoothDamp(CurrentPosition, player.currentPosition + player.currentDirection.normalized * 1, ref CurretnSmoothVelocity, 0.02f);
					offsetSpeed = CurretnSmoothVelocity.magnitude;	
				}
				else if(Mathf.Abs(position) - 1f > 0.05f)
				{
					Vector3 CurretnSmoothVelocity = Vector3.zero;
					Vector3.SmoothDamp(CurrentPosition, player.currentPosition + player.currentDirection.normalized * 1, ref CurretnSmoothVelocity, 0.02f);
					offsetSpeed = -CurretnSmoothVelocity.magnitude;	
				}
				else
				{
					offsetSpeed = 0f;
				}
			}
			break;
		case NPCPlayerState.TearedDown:
			offsetSpeed = 0f;
			
			// Plays the half-speed fall-down and notifies GamePlayer once per entry into
			// TearedDown, then waits out npcUnSpawnTime.
			if(hasTeared == false)
			{
				doPlayAnimation(GamePlayer.AnimType.kMyFailDown, false, true, 0.1f);
				hasTeared = true;
				GamePlayer.SharedInstance.TearedDown();
			}
			
			npcUnSpawnTime -= Time.deltaTime; 
			
			
			if(npcUnSpawnTime < 0)
			{
				unSpawn();
			}
			break;
		}

		if(hasTeared == true)
			return ;

		if(OnTrackPiece == null)
		{
			return ;
		}
		
		if(OnTrackPiece.GeneratedPath.Count == 0)
		{
			return ;
		}
		
		// -100 is the marker left by Init(TrackPiece, EnemyBaseData). It becomes the first segment
		// for same-direction movement or the last for opposite.
		if(currentSegment == -100)
		{
			switch(MoveDirection)
			{
			case NPCPlayerMoveDirection.SameAsPlayer:
				currentSegment =  0;
				break;
			case NPCPlayerMoveDirection.OppositeWithPlayer:
				currentSegment = OnTrackPiece.GeneratedPath.Count -1;
				break;
			}
		}

		// While airborne, offsetSpeed is zeroed, so in Started the NPC keeps mNormalSpeed.
		if(IsJumping)
		{
			offsetSpeed = 0;
		}

		switch(MoveDirection)
		{
		case NPCPlayerMoveDirection.SameAsPlayer:                                    
			
			doUpdateMoveSameAsPlayer();
			break;
		case NPCPlayerMoveDirection.OppositeWithPlayer:
			
			doUpdateMoveOppositeWithPlayer();
			break;

		}

		// Lane movement runs after path movement so ResetHorPos builds from the fresh
		// playerSrcPos. Jump runs after it and adds height to the rebuilt position.
		doHorizonMoveUpdate();

		doUpdateForJump();

		doUpdateForAttackPlayer();
		

	}

	/// <summary>
	/// Moves HorizonalOffset toward ToPosState and clamps it at the lane value, where
	/// CurrentPosState catches up. Example: from Left (-1.7) to Middle with dt 0.1 it goes -1.0,
	/// -0.3, then 0.4 clamped to 0.
	/// </summary>
	void doHorizonMoveUpdate()
	{
		switch(ToPosState)
		{
		case NPCPlayerPosState.Left:
			HorizonalOffset -= Time.deltaTime * HorSpeed;
			if(HorizonalOffset <= -1.7f)
			{
				HorizonalOffset = -1.7f;
				CurrentPosState = ToPosState;
			}
			break;
		case NPCPlayerPosState.Middle:
			if(CurrentPosState == NPCPlayerPosState.Left)
			{
				HorizonalOffset += Time.deltaTime * HorSpeed;
				if(HorizonalOffset >= 0)
				{
					HorizonalOffset = 0;
					CurrentPosState = ToPosState;
				}
			}
			else if(CurrentPosState == NPCPlayerPosState.Right)
			{
				HorizonalOffset -= Time.deltaTime * HorSpeed;
				if(HorizonalOffset <= 0)
				{
					HorizonalOffset = 0;
					CurrentPosState = ToPosState;
				}
			}
			break;
		case NPCPlayerPosState.Right:
			HorizonalOffset += Time.deltaTime * HorSpeed;
			if(HorizonalOffset >= 1.7f)
			{
				HorizonalOffset = 1.7f;
				CurrentPosState = ToPosState;
			}
			break;
		}

		ResetHorPos();
	}

	/// <summary>
	/// Rebuilds the position from scratch each frame along the NPC's own right axis, which the
	/// movement code sets from the segment direction.
	/// </summary>
	void ResetHorPos()
	{
		Vector3 rightDir = Vector3.zero;
		rightDir = CachedTrans.TransformDirection(Vector3.right);
		rightDir = rightDir.normalized;
		CachedTrans.position = playerSrcPos + rightDir * HorizonalOffset;
	}

	/// <summary>
	/// Advances along the path in the player's direction. TraveledDis measures into the current
	/// segment and spills into the next one, moving on to the next piece at the path's end.
	/// Position is the segment start plus TraveledDis along the segment.
	/// </summary>
	void doUpdateMoveSameAsPlayer()
	{
		if(OnTrackPiece.GeneratedPath != null)
		{
			// At the last segment, it tries the next piece first. If there is none, it returns
			// without moving this frame.
			if(OnTrackPiece.GeneratedPath.Count - 1 <= currentSegment)
			{
				bool bRet = NewTrackPiece(NewEnemyMoveDirection.SameAsPlayer);
				if(bRet == false)
				{
					return;
				}
			}
			
			currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
			currentSegmentDirection.Normalize();
			
			CachedTrans.forward = currentSegmentDirection;
		}

		// On an inactive piece, the offset cancels the player's speed, so ForwardSpeed comes out
		// as 0, except the 20 cap taken in Started while molestTime runs.
		if(OnTrackPiece.gameObject.activeInHierarchy == false)
		{
			if(CurrentState == NPCPlayerState.Started)
			{
				mNormalSpeed = player.PlayerVelocity.magnitude;
			}
			offsetSpeed = -player.PlayerVelocity.magnitude;
			if(CurrentState == NPCPlayerState.Out)
			{
				unSpawn();
			}
		}

		if(CurrentState == NPCPlayerState.Started)
		{
			if(molestTime > 0f)
			{
				if(player.PlayerVelocity.magnitude > const_f_livetime)
				{
					ForwardSpeed = const_f_livetime;
				}
				else
				{
					ForwardSpeed = mNormalSpeed + offsetSpeed;
				}
			}
			else
			{
				ForwardSpeed = mNormalSpeed + offsetSpeed;
			}
		}
		else
		{
			ForwardSpeed = player.PlayerVelocity.magnitude + offsetSpeed;
		}
		
		if(GameController.SharedInstance.IsGameStarted && OnTrackPiece.GeneratedPath.Count >= 2)
		{
			float distance = Time.deltaTime * ForwardSpeed;
			
			TraveledDis += distance;
			
			// A zero length means the segment isn't set yet, so the first segment of the piece is
			// used.
			if(CurrentSegmentTravelDis == 0)
			{
				currentSegmentDirection = OnTrackPiece.GeneratedPath[1] - OnTrackPiece.GeneratedPath[0];
				
				CurrentSegmentTravelDis = currentSegmentDirection.magnitude;
				currentSegment = 0;
			}
			
			// Carries the overflow: for a segment 4 long and TraveledDis 4.3, the index goes up by
			// 1 and TraveledDis becomes 0.3.
			if(TraveledDis > CurrentSegmentTravelDis)
			{
				currentSegment = currentSegment + 1;
				
				TraveledDis = TraveledDis - CurrentSegmentTravelDis;
				
				if(currentSegment >= OnTrackPiece.GeneratedPath.Count - 1)
				{
					bool bRet = NewTrackPiece(NewEnemyMoveDirection.SameAsPlayer);

					// With no next piece, it undoes the increment and the frame's distance. For
					// example, 0.3 goes back to 4.3, minus 0.3 gives the prior 4.0, so the NPC
					// holds still.
					if(bRet == false)
					{
						currentSegment = currentSegment - 1;
						TraveledDis += CurrentSegmentTravelDis;
						TraveledDis = TraveledDis - distance;
						return ;
					}
				}
				else
				{
					currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
					currentSegmentLength = currentSegmentDirection.magnitude;
					CurrentSegmentTravelDis = currentSegmentLength;		
				}
			}
			
			if(OnTrackPiece.GeneratedPath.Count == 0 || currentSegment >= OnTrackPiece.GeneratedPath.Count - 1)
			{
				return;
			}
			
			currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];

			currentSegmentLength = currentSegmentDirection.magnitude;
			// Divides by the length to get a unit vector, so TraveledDis is a plain distance from
			// the segment's start point.
			currentSegmentDirection /= currentSegmentLength;
			
			currentPos = currentSegmentDirection.normalized;
			currentPos *= TraveledDis;
			currentPos += OnTrackPiece.GeneratedPath[currentSegment];
			
			playerSrcPos = currentPos;
			
			float s = TraveledDis - CurrentSegmentTravelDis;
			
			currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];

			currentSegmentDirection.Normalize();

			CachedTrans.forward = currentSegmentDirection;
			
			if(LastJumpOverPiece != OnTrackPiece)
			{
				LastJumpOverPiece = OnTrackPiece;					
			}
		}
	}

	/// <summary>
	/// Walks the path backward. ForwardSpeed is offsetSpeed alone: 15 in Out, minus the player's
	/// speed on an inactive piece, -8 when farther than 20 from the player, else 0.
	/// </summary>
	void doUpdateMoveOppositeWithPlayer()
	{
		float disMag = 0;
		if(CurrentState == NPCPlayerState.Out)
		{
			offsetSpeed = 15f;
		}
		else
		{
			disMag = Vector3.Distance(CachedTrans.position, player.transform.position);

			if(OnTrackPiece.gameObject.activeInHierarchy == false)
			{
				offsetSpeed = - player.PlayerVelocity.magnitude;
			}
			else if (disMag > const_f_livetime)
			{
				offsetSpeed = -8f;
			}
			else
			{
				offsetSpeed = 0;
			}
		}

		ForwardSpeed = offsetSpeed;

		if(GameController.SharedInstance.IsGameStarted && OnTrackPiece.GeneratedPath.Count >= 2)
		{
			TraveledDis += Time.deltaTime * ForwardSpeed;
			
			// Past the whole path length it moves to the previous piece; otherwise, overflow past
			// CurrentSegmentTravelDis steps the index down by one.
			if(TraveledDis >= OnTrackPiece.GeneratedPathLength)
			{
				NewTrackPiece(NewEnemyMoveDirection.OppositeWithPlayer);
			}
			else if(TraveledDis > CurrentSegmentTravelDis)
			{
				currentSegment = currentSegment - 1;
				
				TraveledDis = TraveledDis - CurrentSegmentTravelDis;
				
				if(currentSegment == 0)
				{
					NewTrackPiece(NewEnemyMoveDirection.OppositeWithPlayer);
				}
				else
				{
					currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment] - OnTrackPiece.GeneratedPath[currentSegment - 1];
					currentSegmentLength = currentSegmentDirection.magnitude;
					
					CurrentSegmentTravelDis = CurrentSegmentTravelDis + currentSegmentLength;
				}
			}
			
			// The reads below use currentSegment - 1, so they need currentSegment between 1 and
			// Count - 1. Values outside that range are only logged.
			if(currentSegment >= OnTrackPiece.GeneratedPath.Count || currentSegment == 0)
			{
				Debug.Log("currentSegment out of range : " + currentSegment);
			}
			
			currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment] - OnTrackPiece.GeneratedPath[currentSegment - 1];
			currentSegmentLength = currentSegmentDirection.magnitude;
			currentSegmentDirection /= currentSegmentLength;
			
			currentPos = currentSegmentDirection.normalized;
			currentPos *= TraveledDis;
			currentPos += OnTrackPiece.GeneratedPath[currentSegment];
			
			playerSrcPos = currentPos;
			
			currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment - 1] - OnTrackPiece.GeneratedPath[currentSegment];
			currentSegmentDirection.Normalize();
			
			CachedTrans.forward = currentSegmentDirection;
			
			if(LastJumpOverPiece != OnTrackPiece)
			{
				LastJumpOverPiece = OnTrackPiece;					
			}
		}
	}
	
	/// <summary>
	/// In the same direction it returns whether a next piece was taken. The opposite direction
	/// always reports true.
	/// </summary>
	bool NewTrackPiece(NewEnemyMoveDirection movDir)
	{
		switch(movDir)
		{
		case NewEnemyMoveDirection.SameAsPlayer:
			return NewTrackPiece_DirSameAsPlayer();
		case NewEnemyMoveDirection.OppositeWithPlayer:
			NewTrackPiece_DirOppositeWithPlayer();
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// Takes the next piece only when its path has at least two points. It resets to segment 0 and
	/// keeps TraveledDis, so the overflow carries over.
	/// </summary>
	bool NewTrackPiece_DirSameAsPlayer()
	{

		if(OnTrackPiece.NextTrackPiece == null)
		{
			return false;
		}

		if(OnTrackPiece.NextTrackPiece.GeneratedPath != null && OnTrackPiece.NextTrackPiece.GeneratedPath.Count > 1)
		{
			OnTrackPiece = OnTrackPiece.NextTrackPiece;		
		}
		else
		{
			return false;
		}

		LastJumpOverPiece = null;
		
		currentSegment = 0;
		
		currentSegmentDirection = OnTrackPiece.GeneratedPath[1] - OnTrackPiece.GeneratedPath[0];
		
		currentSegmentLength = currentSegmentDirection.magnitude;
		
		CurrentSegmentTravelDis = currentSegmentLength;

		return true;

	}

	/// <summary>
	/// Moves to the previous piece at its last index. TraveledDis drops by the estimated length of
	/// the piece just left, and CurrentSegmentTravelDis goes back to 0.
	/// </summary>
	void NewTrackPiece_DirOppositeWithPlayer()
	{

		OnTrackPiece = OnTrackPiece.PreviousTrackPiece;

		LastJumpOverPiece = null;
		
		currentSegment = OnTrackPiece.GeneratedPath.Count - 1;
		
		TraveledDis = TraveledDis - OnTrackPiece.NextTrackPiece.EstimatedPathLength;
		
		CurrentSegmentTravelDis = 0;
		
	}
	
	public void EnableRenders()
	{
		npcInstance.SetActive(true);
	}
	
	public void DisableRenders()
	{
		npcInstance.SetActive(false);
	}

	private CharacterStats currentCharacterStats;
	/// <summary>
	/// Picks a random NPC character, loads its model under this transform at 0.7 scale, and keeps
	/// the first child Animation that has a "myRun" clip as CachedAnimation.
	/// </summary>
	private void doSetupCharacter()
	{
		currentCharacterStats = GameProfile.SharedInstance.GetRandomNPCCharacter();


		npcInstance = AssetMgr.Instance.AddChlidTrans(transform, currentCharacterStats.strPath, eAssetType.eAssetType_Character);
		npcInstance.transform.localScale = Vector3.one * 0.7f;

		if(npcInstance != null)
		{
			GameObject spawned = npcInstance;
			
			mTearOnBack = spawned.transform.FindChild("TearBack");
			mThemeMesh = npcInstance.GetComponent<CharacterThemeMeshs>();
			var listAnims = spawned.GetComponentsInChildren<Animation>();
			foreach(var _anim in listAnims)
			{
				if(_anim == null) continue;
				if(_anim.GetClip("myRun") == null) continue;
				CachedAnimation = _anim;
				break;
			}

			AnimStateMap = new List<AnimationState>();
			foreach(AnimationState _state in CachedAnimation.animation)
			{
				AnimStateMap.Add(_state);
			}
		}
		
	}
	
	
	Transform mTearOnBack = null;
	CharacterThemeMeshs mThemeMesh;
	public void showTearOnBack(bool bShow)
	{
		if(mTearOnBack != null)
		{
			NGUITools.SetActive(mTearOnBack.gameObject, bShow);
		}
	}
	
	/// <summary>
	/// Spawns relative to the player: it copies the player's piece, position and segment, waits
	/// hidden in Wait, and resets every timer to its constant. The player's segment must have a
	/// next point for the direction read.
	/// </summary>
	public void Init()
	{
		if(player == null)
		{
			player = GamePlayer.SharedInstance;
		}

		if(player != null)
		{
			mIsHaveChange = false;
			doSetupCharacter();
			
			OnTrackPiece = player.OnTrackPiece;
			
			currentPos = player.currentPosition;
			
			currentSegment = player.currentSegment;
			
			CurrentState = NPCPlayerState.Wait;
			
			currentSegmentDirection = OnTrackPiece.GeneratedPath[currentSegment + 1] - OnTrackPiece.GeneratedPath[currentSegment];
			
			CurrentSegmentTravelDis = currentSegmentDirection.magnitude;
			
			DisableRenders();
			
			TraveledDis = 0f;
			
			liveTime = const_f_livetime;
			
			waitTime = const_f_waittime;
			
			outTime = const_f_outtime;

			provokeTime = const_f_provoketime;

			mTearingTime = const_f_tearingtime;
			
			molestTime = const_f_molest_time;

			exclamationTimer = const_f_exclamation_time;
			
			QueuedNPCPlayers.Add(this);

			MoveDirection = NPCPlayerMoveDirection.SameAsPlayer;
			
			CurrentPosState = NPCPlayerPosState.Middle;
			ToPosState = NPCPlayerPosState.Middle;
			
			HorizonalOffset = 0f;
			
			if(tearDownTester != null)
			{
				tearDownTester.characterRoot = this.gameObject;
			}
			
			if(npcInstance != null)
			{
				Transform tempTrans = npcInstance.transform.Find("Telescope");
				if(tempTrans != null)
				{
					tempTrans.gameObject.SetActive(false);
				}
			}

			if(mExclamationMark != null)
			{
				NGUITools.SetActive(mExclamationMark, true);
			}

			hasTeared = false;

			npcHasBoost = false;
		}
	}

	/// <summary>
	/// Spawns at the piece's EnemyOpenPos, or at the piece itself when that is null. HP and attack
	/// settings come from data, and the segment marker -100 is resolved in Update. doSetupCharacter
	/// isn't called here.
	/// </summary>
	public void Init(TrackPiece onPiece, EnemyBaseData data)
	{
		OnTrackPiece = onPiece;

		DisableRenders();
		
		TraveledDis = 0f;
		
		LastJumpOverPiece = null;
		
		CurrentState = NPCPlayerState.Wait;
		
		liveTime = const_f_livetime;
		
		waitTime = const_f_waittime;
		
		CurrentState = NPCPlayerState.Wait;
		// Reads data only inside the null checks.
		if(data != null)
		{
			enemyType = data.nEnemyType;
			enemyID = data.nEnemyID;
			InitHP = EnemyDataMgr.CalculateEnemeyHp(data);
			attkIntervaltime = EnemyDataMgr.CalculateEnemyAttkInterval(data);
			bulleyNum = data.nEnemyAttkTimes;
			bulleyHurt = data.nEnemyAttkHurt;
		}

		CurrentHP = InitHP;

		// The attack countdown starts full, so the first shot comes one interval after spawn.
		tAttkIntervaltime = attkIntervaltime;
		isAttack = false;

		if(enemyGun != null)
		{
			if(enemyGun.GunEffects != null)
			{
				enemyGun.GunEffects.SetActive(false);
			}
			enemyGun.CanEnemyAttackPlayer = false;
			enemyGun.Hurt = bulleyHurt;
			if(data != null)
			{
				// nAttkWaitTime is divided by 10000, so 25000 gives a StartAfterTime of 2.5.
				enemyGun.StartAfterTime = data.nAttkWaitTime / 10000f;
			}
			enemyGun.attkTime = 2f;
			enemyGun.preAttkBulletNum = bulleyNum;
		}

		QueuedNPCPlayers.Add(this);
		
		int enemyPosIndex = UnityEngine.Random.Range(0, 3);
		
		MoveDirection = NPCPlayerMoveDirection.SameAsPlayer;
		
		currentSegment = -100;

		switch(MoveDirection)
		{
		case NPCPlayerMoveDirection.SameAsPlayer:
			
			CachedTrans.localEulerAngles = OnTrackPiece.gameObject.transform.TransformDirection(Vector3.forward);
			
			break;
		case NPCPlayerMoveDirection.OppositeWithPlayer:
			CachedTrans.localEulerAngles = OnTrackPiece.gameObject.transform.TransformDirection(Vector3.back);
			
			break;
		}

		CurrentPosState = NPCPlayerPosState.Middle;
		ToPosState = NPCPlayerPosState.Middle;

		HorizonalOffset = 0f;

		CachedTrans.localScale = Vector3.one * 3;

		if(OnTrackPiece.EnemyOpenPos == null)
		{
			Debug.LogError("======name = " + OnTrackPiece.gameObject.name);
		}
		CachedTrans.position = ( OnTrackPiece.EnemyOpenPos == null) ? OnTrackPiece.transform.position : OnTrackPiece.EnemyOpenPos.position;
	}


	/// <summary>
	/// Ignored while Tearing or TearedDown. A player bullet lowers HP and updates the HUD; marker
	/// colliders trigger a jump, slide or lane change.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(CurrentState == NPCPlayerState.Tearing || CurrentState == NPCPlayerState.TearedDown)
		{
			return ;
		}
		
		int collidedWith = 1 << other.gameObject.layer;
		
		if(collidedWith == BulletColliderLayerMask.value)
		{
			// Example: InitHP 100 and HP 60 give 0.6. A 20-damage hit then makes 0.4, so
			// onHpDropItem gets 0.6 and 0.4.
			float beforePresent = CurrentHP / InitHP;

			Bullet bullet = other.GetComponent<Bullet>();
			if(bullet.Owner == BulletOwner.Enemy)
				return ;
			CurrentHP -= bullet.Damage;

			if(!GameController.SharedInstance.IsStartOldUI)
			{
				CharactHudMgr.Instance.AppandBloodControlUI(transform);
				float nPresent = CurrentHP / InitHP;
				CharactHudMgr.Instance.UpdataBlood(transform, nPresent);
				if(onHpDropItem != null)
				{
					onHpDropItem(CachedTrans, enemyID,1f-nPresent, 1f-beforePresent);
				}
			}

			// HP at or below zero despawns.
			if(CurrentHP <= 0)
			{
				unSpawn();
				if(onDeathDropItem != null)
				{
					onDeathDropItem(CachedTrans,enemyID);
				}

				GamePlayer.SharedInstance.nShootEnemyNum ++;
				GameProfile.SharedInstance.Serialize();
			}
		}
		else if(collidedWith == EnemyColliderMask.value)
		{
			
			EnemyColliderType type = other.GetComponent<EnemyColliderType>();
			
			if(type != null)
			{
				switch(type.colliderType)
				{
				case ColliderType.jump:
					
					Jump(0);

					break;
				// Left from Middle goes to Left, and from Right to Middle. CurrentPosState takes
				// the old target so doHorizonMoveUpdate knows which side it leaves from.
				case ColliderType.turnToLeft:
					switch(ToPosState)
					{
					case NPCPlayerPosState.Left:
						break;
					case NPCPlayerPosState.Middle:
							
						doPlayAnimation(GamePlayer.AnimType.kMyLeftJump, false, true, 0.1f);
						doPlayAnimation(GamePlayer.AnimType.kMyRun, true, true, 0.1f);
							
						CurrentPosState = ToPosState;
						ToPosState = NPCPlayerPosState.Left;
						break;
					case NPCPlayerPosState.Right:
						doPlayAnimation(GamePlayer.AnimType.kMyLeftJump, false, true, 0.1f);
						doPlayAnimation(GamePlayer.AnimType.kMyRun, true, true, 0.1f);
						CurrentPosState = ToPosState;
						ToPosState = NPCPlayerPosState.Middle;
						break;
					}

					break;
				case ColliderType.turnToRight:

					// Mirrors turnToLeft: Left goes to Middle, Middle to Right, and Right is
					// ignored.
					switch(ToPosState)
					{
					case NPCPlayerPosState.Left:

						doPlayAnimation(GamePlayer.AnimType.kMyRightJump, false, true, 0.1f);
						doPlayAnimation(GamePlayer.AnimType.kMyRun, true, true, 0.1f);
						CurrentPosState = ToPosState;
						ToPosState = NPCPlayerPosState.Middle;
						break;
					case NPCPlayerPosState.Middle:
						doPlayAnimation(GamePlayer.AnimType.kMyRightJump, false, true, 0.1f);
						doPlayAnimation(GamePlayer.AnimType.kMyRun, true, true, 0.1f);
						CurrentPosState = ToPosState;
						ToPosState = NPCPlayerPosState.Right;
						break;
					case NPCPlayerPosState.Right:
						break;
					}

					break;
				case ColliderType.slide:
					
					Slide();
					break;

				default:break;
				}
			}
		}
	}
	
	public void Dispose()
	{
		unSpawn();
	}

	/// <summary>
	/// Each Dispose removes the head through unSpawn, which shrinks the list and ends the loop.
	/// </summary>
	public static void ClearEnemies()
	{
		if (NPCPlayer.QueuedNPCPlayers.Count > 0) {
			while (NPCPlayer.QueuedNPCPlayers.Count > 0) {
				NPCPlayer.QueuedNPCPlayers[0].Dispose ();
			}
		}
	}

	/// <summary>
	/// Pool of lane slots shared by all instances; each run-in takes one, and FillEnemyPosStates
	/// refills it with three.
	/// </summary>
	private static List<int> EnemyPosStates = new List<int>();
	private static int[] EnemyPosStateArr = new int[]{0,1,2};
	
	public static void FillEnemyPosStates()
	{
		EnemyPosStates.Clear();
		EnemyPosStates.AddRange(EnemyPosStateArr);
	}
	
	/// <summary>
	/// Stops the player's slide and clears the player's jump flag.
	/// </summary>
	private void StopPlayerSlideAndJump()
	{
		if(GamePlayer.SharedInstance.IsDead) //如果主角已经死亡则不做任何动作，防止敌人影响主角状态
			return;
		if(GamePlayer.SharedInstance != null)
		{
			if(GamePlayer.SharedInstance.IsSliding)
			{
				GamePlayer.SharedInstance.StopSliding();
			}
			
			if(GamePlayer.SharedInstance.IsJumping)
			{
				GamePlayer.SharedInstance.IsJumping = false;
			}
		}
	}

	/// <summary>
	/// Destroys the model, leaves the queue and disables this component so Update stops. The
	/// component's own GameObject stays in the scene.
	/// </summary>
	void unSpawn()
	{
		UnityEngine.GameObject.Destroy(npcInstance);
		QueuedNPCPlayers.Remove(this);
		base.enabled = false;


		if(mExclamationMark != null)
		{
			NGUITools.SetActive(mExclamationMark, false);
		}
	}

	/// <summary>
	/// Walks forward through both next and alternate branches, recursing on each. A piece gets its
	/// predecessor's DistanceSinceLastEnemy plus its own length: 50 + 30 gives 80.
	/// </summary>
	void recalculatePath(TrackPiece prePiece, TrackPiece curPiece)
	{
		if(prePiece != null && curPiece != null)
		{
			curPiece.DistanceSinceLastEnemy = prePiece.DistanceSinceLastEnemy + curPiece.EstimatedPathLength;
			
			if(curPiece.NextTrackPiece != null)
			{
				recalculatePath(curPiece, curPiece.NextTrackPiece);			
			}
			
			if(curPiece.Alternate_NextTrackPiece != null)
			{
				recalculatePath(curPiece, curPiece.Alternate_NextTrackPiece);
			}
		}
	}

	bool IsJumping;
	float upVelocity;
	float downVelocity;
	float distanceFromGround;
	bool IsSliding;
	bool shouldfalldown;
	float restSlideTime;
	/// <summary>
	/// Gravity in units per second squared; Slide during a jump triples it.
	/// </summary>
	float jumpGravityForce = -25f;
	
	/// <summary>
	/// Takes upVelocity from ForwardSpeed clamped to 8..10: 14 gives 10, 5 gives 8. A jump already
	/// under way is ignored.
	/// </summary>
	public void Jump(float delay=0)
	{
		if(IsJumping == false)
		{
			IsJumping = true;
			downVelocity = 0f;
			distanceFromGround = 0f;
			
			float speed = ForwardSpeed;
			
			upVelocity = Mathf.Clamp(speed, 8f, const_f_waittime);
			
			doPlayAnimation(GamePlayer.AnimType.kMyJump, false, true, 0.1f);
			doPlayAnimation(GamePlayer.AnimType.kMyRun, true, true, 0.1f);
		}
	}

	/// <summary>
	/// During a jump it only speeds up the fall. Otherwise it starts a slide lasting the slide
	/// clip's length, unless one is already running.
	/// </summary>
	public void Slide()
	{
		if(IsJumping == true)
		{
			shouldfalldown = true;
			return ;
		}
		
		shouldfalldown = false;
		
		if(IsSliding)
		{
			return ;
		}

		IsSliding = true;

		
		string state = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMySlide];
		
		restSlideTime = CachedAnimation[state].length;
		
		doPlayAnimation(GamePlayer.AnimType.kMySlide, false, true, 0.1f);
	}

	/// <summary>
	/// Integrates height. Rising, at about 10 units per second, peaks near 10²/(2·25) = 2 units.
	/// Height is added as a whole each frame, which relies on ResetHorPos having just rebuilt the
	/// position.
	/// </summary>
	public void doUpdateForJump()
	{
		if(IsJumping == true)
		{
			if(shouldfalldown == true)
			{
				upVelocity += jumpGravityForce * Time.deltaTime * 3; 
			}
			else
			{
				upVelocity += jumpGravityForce * Time.deltaTime;
			}
			
			if(upVelocity >= 0)
			{
				float judgeUp = Mathf.Abs(upVelocity * Time.deltaTime);
				
				distanceFromGround += judgeUp;
				
				CachedTrans.position = CachedTrans.position + Vector3.up.normalized * distanceFromGround;
			}
			else if(upVelocity < 0)
			{
				if(shouldfalldown == true)
				{
					downVelocity += Mathf.Abs(jumpGravityForce) * Time.deltaTime * 3;
				}

				else
				{
					downVelocity += Mathf.Abs(jumpGravityForce) * Time.deltaTime;
				}
				
				float judgeDown = Mathf.Abs(downVelocity * Time.deltaTime);

				distanceFromGround -= judgeDown;
				
				// Landing ends the jump, clears the fast-fall flag and returns to the run
				// animation.
				if(distanceFromGround <= 0)
				{
					IsJumping = false;
					shouldfalldown = false;
					doPlayAnimation(GamePlayer.AnimType.kMyRun, false, true, 0.1f);
					return ;
				}
				
				CachedTrans.position = CachedTrans.position + Vector3.up.normalized * distanceFromGround;
			}
		}
		else if(IsSliding == true)
		{
			restSlideTime -= Time.deltaTime;
			
			if(restSlideTime <= 0)
			{
				if(IsJumping == true)
				{
					doPlayAnimation(GamePlayer.AnimType.kMyJump, false,true, 0.1f);
					
					
				}
				else
				{
					doPlayAnimation(GamePlayer.AnimType.kMyRun, false, true, 0.1f);
					
				}
				
				IsSliding = false;
			}
		}
	}

	public void doStopAllAnimation()
	{
		if(!CachedAnimation)
		{
			return ;
		}

		CachedAnimation.Stop();
	}

	/// <summary>
	/// Maps the type through the player's AnimTypeMap to a clip name, and types 63 or higher are
	/// ignored. Queued plus blend crossfades in turn; queued alone plays in turn. Blend alone
	/// crossfades now over blendTime, stopping others. Otherwise it rewinds if playing and plays
	/// now.
	/// </summary>
	public void doPlayAnimation(GamePlayer.AnimType animType, bool queued = false, bool blend = true , float blendTime = 0.1f)
	{
		if((int)animType >= 63 || GamePlayer.SharedInstance.AnimTypeMap == null)
			return ;
		string AnimName = GamePlayer.SharedInstance.AnimTypeMap[(int)animType];
		if(animType == GamePlayer.AnimType.kMyFailDown)
		{
			AnimationState State = CachedAnimation[AnimName];
			State.speed = .5f;
		}
		if(CachedAnimation != null)
		{
			if(queued)
			{
				if(blend)
				{
					CachedAnimation.CrossFadeQueued(AnimName);
				}
				else
				{
					CachedAnimation.PlayQueued(AnimName);
				}
			}
			else
			{
				if(blend)
				{
					CachedAnimation.CrossFade(AnimName, blendTime, PlayMode.StopAll);
				}
				else
				{
					if(CachedAnimation.IsPlaying(AnimName))
					{
						CachedAnimation.Rewind(AnimName);
					}

					CachedAnimation.Play(AnimName, PlayMode.StopAll);
				}
			}
		}
	}

	/// <summary>
	/// The countdown pauses while isAttack is set. On expiry it subscribes the finish handler and
	/// starts shooting, and FinshAttkDelegate clears the flag.
	/// </summary>
	private void doUpdateForAttackPlayer()
	{
		if(isAttack == false)
		{
			tAttkIntervaltime -= Time.deltaTime;
			if(tAttkIntervaltime <= 0)
			{
				isAttack = true;
				tAttkIntervaltime = attkIntervaltime;

				if(enemyGun != null)
				{
					enemyGun.mFinshAttkDele += FinshAttkDelegate;
					enemyGun.StartShoot(); //到时间开始打炮；
				}
				RunAttack();
			}
		}
	}

	/// <summary>
	/// Removing the handler pairs each += with one -=, so every attack's finish runs once.
	/// </summary>
	void FinshAttkDelegate()
	{
		isAttack = false;
		if(enemyGun != null)
		{
			enemyGun.mFinshAttkDele -= FinshAttkDelegate;
			enemyGun.CancelShoot();
		}
				
		Run();
	}
	/// <summary>
	/// 脚本被取消激活时调用
	/// </summary>
	void OnDisable()
	{
		// Stops the gun from attacking whenever the component is disabled, which unSpawn does.
		if(enemyGun != null)
		{
			enemyGun.CanEnemyAttackPlayer = false;
		}
	}

	/// <summary>
	/// True from the start of a shot until the gun reports the attack finished.
	/// </summary>
	private bool isAttack = false;
	private float tAttkIntervaltime = 0;
	/// <summary>
	/// Interval from EnemyDataMgr, used to reload tAttkIntervaltime after each shot.
	/// </summary>
	private float attkIntervaltime = 0;

	private int bulleyNum = 0;
	private int bulleyHurt = 0;

	public GunForEnemy enemyGun;

}
