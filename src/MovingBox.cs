/*
 * Drives a mystery box that runs along the track near the player and can be caught. InitMovingBox
 * places it and sets its lane, and after a short delay Update runs each frame. It steps the box
 * along the track piece paths and measures how far ahead of the player it is. updateBoxStats picks
 * a state from that distance and the elapsed time, and updateBoxBehavious sets MoveSpeed or
 * completes a catch. doMove places the box at the path point plus a sideways lane offset, which
 * handleHorizonOffset slides when a trigger asks for a lane change. Despwawn returns the box to
 * its pool and frees the manager's one-box slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovingBox : MonoBehaviour {
	
	/// <summary>
	/// Seconds after spawning past which updateBoxStats switches to eSpeedUp unless a catch is
	/// under way; InitMovingBox overwrites it, and MovingBoxMgr passes 20.
	/// </summary>
	public float CatchLimitTime = 20f;
	/// <summary>
	/// Units per second taken off MoveSpeed in eSlowDown.
	/// </summary>
	public float DampFactor = 4.0f;
	public GameObject Exclamation_Mark;
	public GameObject LightEffect;
	public LayerMask ColliderlayerMask;
	public float MoveSpeed;
	public TrackPiece CurentOnPiece;
	public Animation BoxAnim;
	public Transform BoxRotation;
	
	/// <summary>
	/// Units per second added to MoveSpeed in eSpeedUp.
	/// </summary>
	private float mSpeedUpFactor = 8.0f;
	/// <summary>
	/// Catch length in scaled seconds, counted by curCatchTime during eCatChing.
	/// </summary>
	private float mCathingDuration = 0.6f;
	/// <summary>
	/// The box slows only while it is more than MinSlowDownDistance and less than
	/// MaxSlowDownDistance units ahead of the player.
	/// </summary>
	private int MaxSlowDownDistance = 100;
	private int MinSlowDownDistance = 1;
	/// <summary>
	/// A dash ends, and counts toward mFreakTimes, once the box is more than this many units ahead.
	/// </summary>
	private int mMaxFreakDistance = 5;
	private BoxStats mCurBoxStats = BoxStats.eCompleteFreak;
	
	protected Vector3 mMoveDelta = Vector3.zero; 
	protected int currentSegment;
	protected Vector3 currentPosition = Vector3.zero;
	protected Vector3 currentDirection = Vector3.zero;
	protected GameModeSubwayRoad mCurOnSubway = GameModeSubwayRoad.Middle;
	
	protected OffsetStats mCurOffsetStats;
	
	/// <summary>
	/// Number of dashes that must finish before a catch can start; mCurFreakTimes counts them.
	/// </summary>
	private int mFreakTimes = 2;
	private int mCurFreakTimes = 0;
	private float mBoxAppearTime = 0;
	private float mCurDistanceFromPlayer = 0;
	private bool bDoFreak = true;
	private bool bJump = false;
	protected bool bSpwaned = false;
	/// <summary>
	/// Set the first time the box gets more than 2 units ahead and kept until ResetData; slowing,
	/// vanishing behind the player, dashing and catching all require it.
	/// </summary>
	private bool bCanEat = false;
	/// <summary>
	/// Keeps the one-time catch setup (obstacle clear, slow motion, camera move) from repeating
	/// every frame of a catch; resetCatchStat clears it.
	/// </summary>
	private bool cathched = false;
	private bool doAnim = true;
	private float curCatchTime = 0;
	
	/// <summary>
	/// Jump state: jumpVelocity and fallVelocity change by jumpFactor each frame, and curHeight
	/// sums the rise.
	/// </summary>
	private float jumpVelocity = 10;
	private float jumpHeightDelta = 0;
	private float jumpFactor = 0.5f;  //重力的参数可在此设定大小
	private float fallVelocity = 0;
	private float curHeight = 0f;
	/// <summary>
	/// Serves both as the jump height cap and as the lane width: lane offsets are ±1.7, and a lane
	/// change completes after moving this far.
	/// </summary>
	private const float const_f_maxHeight = 1.7f;
	
	/// <summary>
	/// Sideways offset from the path centre: -1.7 for the left lane, 0 for the middle, 1.7 for the
	/// right, and values in between while changing lanes.
	/// </summary>
	protected float mHorizonOffset = 0f;
	protected Vector3 mTempVect = Vector3.zero;
	protected Vector3 mDir = Vector3.zero;
	
	/// <summary>
	/// Distance moved so far in a lane change that starts from an outer lane; reset when that
	/// change completes.
	/// </summary>
	private float totalDelta = 0;
	/// <summary>
	/// False while a lane change is in progress, so turn triggers met in the meantime do not start
	/// another.
	/// </summary>
	private bool bTurnComplete = true;
	
	
	protected Transform CachedTrans
	{
		get{ return transform;}
		set{}
	}
		
	protected GamePlayer gamePlayer
	{
		get
		{
			return GamePlayer.SharedInstance;
		}
	}
	
	
	/// <summary>
	/// Coroutine that resets and places a pooled box, sets its lane offset and catch time limit,
	/// then after 0.2 s shows it and sets bSpwaned so Update starts moving it. currentDirection is
	/// copied from the player so the first path step goes the player's way.
	/// </summary>
	public virtual IEnumerator  InitMovingBox(TrackPiece curOnPiece, Vector3 position, float moveSpeed, float catchLimitTime, GameModeSubwayRoad curOnSubway)
	{
		this.gameObject.SetActive(false);
		Exclamation_Mark.SetActive(true);
		LightEffect.gameObject.SetActive(false);
		// ResetData hides Exclamation_Mark again; updateBoxStats shows it once the box is more
		// than 2 units ahead.
		ResetData();
		
		if (CachedTrans ==null)
			CachedTrans = transform;
		CurentOnPiece = curOnPiece;
		currentSegment = 0;
		MoveSpeed = moveSpeed;
		CachedTrans.position = position;
		
		currentPosition = CachedTrans.position;
		currentDirection = gamePlayer.currentDirection;
		
		mCurOnSubway = curOnSubway;
		
		Vector3 dir = -BoxRotation.TransformDirection(Vector3.right);
		dir = dir.normalized;
		if (mCurOnSubway == GameModeSubwayRoad.Middle)
		{
			mHorizonOffset = 0f;
		}
		else if (mCurOnSubway == GameModeSubwayRoad.Left)
		{
			mHorizonOffset = -1.7f;
		}
		else if (mCurOnSubway == GameModeSubwayRoad.Right)
		{
			mHorizonOffset = 1.7f;
		}
		
		CatchLimitTime = catchLimitTime;
		mCurBoxStats = BoxStats.eShowUp;
		
		yield return new WaitForSeconds(0.2f);
		
		this.gameObject.SetActive(true);
		bSpwaned = true;
		
		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.BoxShowing, true, 1f, 1f, false);
		BoxAnim.CrossFade("Fly");
	}
	
	/// <summary>
	/// Stops the box's looping sound, undoes slow motion and camera changes from a catch, resets
	/// state, returns the object to MysteryBoxPool and frees the manager's slot so another box can
	/// spawn.
	/// </summary>
	public virtual void Despwawn()
	{
		AudioManager.SharedInstance.StopGameEffectsMusic(AudioManager.Sound_List.BoxShowing);
		resetCatchStat();
		this.gameObject.SetActive(false);
		ResetData();
	var _poolItem = PoolManager.Pools["MysteryBoxPool"]; 
	 _poolItem.Despawn(this.transform,0f, _poolItem._perPrefabPoolOptions[0]         );
	
	MovingBoxMgr.ShareInstance.BoxInstanceCount--;
	}
	
	/// <summary>
	/// Restores normal time scale and camera and clears the catch timer and flags; called on
	/// despawn and when the player crashes mid-catch.
	/// </summary>
	private void  resetCatchStat()
	{
		Time.timeScale = 1f;
		curCatchTime = 0f;
		cathched = false;
		GameController.SharedInstance.IsGuidingTearCard = false;
		
		GameCamera.SharedInstance.UndoRotateCamera(0.3f);
		GameCamera.SharedInstance.pullNearCameraBack(0.3f);
	}
	
	protected virtual void ResetData()
	{
		bSpwaned = false;
		bCanEat = false;
		bJump = false;
		cathched = false;
		doAnim = true;
		mBoxAppearTime = 0f;
		mCurDistanceFromPlayer = 0f;
		curCatchTime = 0f;
		mCurFreakTimes = 0;
		
		BoxRotation.forward = Vector3.forward;
		mCurOffsetStats = OffsetStats.Complete;
		bTurnComplete = true;
		
		mCurBoxStats = BoxStats.eCompleteFreak;
		mHorizonOffset = 0f;
		Exclamation_Mark.SetActive(false);
	}
	
	/// <summary>
	/// A jump trigger starts a jump unless one is running, a turn trigger requests a lane change
	/// unless one is in progress, and slide triggers are ignored.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject != null)
		{
			int layerMask = 1 << other.gameObject.layer;
			// This is an exact equality, so it passes only when ColliderlayerMask holds the
			// collider's layer alone; a mask with several layers never matches.
			if (layerMask == ColliderlayerMask.value)
			{
				EnemyColliderType eColType = other.GetComponent<EnemyColliderType>();
				if (eColType != null)
				{
					switch ( eColType.colliderType )
					{
					case ColliderType.jump:
						if ( !bJump)
							startJump();
						break;
					case ColliderType.turnToLeft:
						if ( bTurnComplete)
							mCurOffsetStats = OffsetStats.Left;
						break;
					case ColliderType.turnToRight:
						if ( bTurnComplete)
							mCurOffsetStats = OffsetStats.Right;
						break;
					case ColliderType.slide:
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Signed distance along the player's forward axis: positive ahead, negative behind. Example: a
	/// box 3 units ahead and 1 to the side gives 3.
	/// </summary>
	private void calcDistanceFromPlayer()
	{
		Vector3 playerDir = gamePlayer.transform.forward;
		Vector3 distanceDir = CachedTrans.position - gamePlayer.transform.position ;
		mCurDistanceFromPlayer = Vector3.Dot(playerDir, distanceDir);
	}
	

	/// <summary>
	/// Branches are tested in order and the first match wins. Typical run: eShowUp pulls ahead, and
	/// past 2 units the box slows. When the player closes within 1 unit it dashes (eDoFreak), and
	/// after the dash (eCompleteFreak) it drifts back. Once two dashes are done, a box close by in
	/// the player's lane is caught.
	/// </summary>
	private void updateBoxStats()
	{
		if (!bCanEat && mCurDistanceFromPlayer > 2f)
		{
			bCanEat = true;
			Exclamation_Mark.SetActive(true);
		}
		
		// Past the time limit the box speeds away; the early return also skips the speed-gap check
		// below.
		if (mBoxAppearTime >= CatchLimitTime && mCurBoxStats != BoxStats.eCatChing)
		{
			mCurBoxStats = BoxStats.eSpeedUp;
			return;
		}
		else if (mCurDistanceFromPlayer > MinSlowDownDistance && mCurDistanceFromPlayer < MaxSlowDownDistance
		         && bCanEat 
		         && mCurBoxStats != BoxStats.eCompleteFreak 
		         && mCurBoxStats != BoxStats.eDoFreak
		         && mCurBoxStats != BoxStats.eCatChing)
		{
			// Not taken during or right after a dash, or while catching, so those states keep
			// their own speeds.
			mCurBoxStats = BoxStats.eSlowDown;
		}
		else if (bCanEat && mCurDistanceFromPlayer < -5f || CurentOnPiece == null)
		{
			// && binds tighter than ||, so a box with no track piece disappears whatever its
			// distance; otherwise it must have been ahead and now be more than 5 units behind.
			mCurBoxStats = BoxStats.eDisappear;
		}
		else if ( !bCanEat && mCurDistanceFromPlayer < 0)
		{
			mCurBoxStats = BoxStats.eShowUp;
		}
		else if ( bCanEat && mCurDistanceFromPlayer < 2f)
		{
			// With mFreakTimes at 2, the first two close approaches make the box dash away instead
			// of being caught.
			bDoFreak = mCurFreakTimes < mFreakTimes;
			if (bDoFreak)
			{
				mCurBoxStats = BoxStats.eDoFreak;
			}
			else if (mCurOnSubway == GameController.SharedInstance.CurrentPlayerAimLocation && mCurDistanceFromPlayer > 0.4f)
			{
				// A catch needs the box in the lane the player is aiming at and still more than
				// 0.4 units ahead.
				GameController.SharedInstance.IsGuidingTearCard = true;
				mCurBoxStats = BoxStats.eCatChing;
				
				if (cathched == false)
				{
					GamePlayer.SharedInstance.ClearObstacle(1);
					
					// With timeScale 0.2 the scaled deltaTime shrinks too, so the 0.6 s catch
					// timer takes about 3 real seconds.
					Time.timeScale = 0.2f;
					GameCamera.SharedInstance.DoRotateCamera(-60f, Vector3.up, 0.3f);
					GameCamera.SharedInstance.pullNearCamera(3f, 0.3f);
					cathched = true;
				}
			}
		}
		
		// Overrides any state chosen above: if the box is more than 12 faster than the player it
		// drops back to player speed minus 5. Example: box 30 and player 17 give a gap of 13.
		if (MoveSpeed - gamePlayer.PlayerMagnitude > 12f)
		{
			mCurBoxStats = BoxStats.eInvincibilityOut;
		}
	}
	
	/// <summary>
	/// Applies the chosen state, mostly by setting MoveSpeed relative to the player's speed;
	/// eDisappear and a finished catch despawn the box.
	/// </summary>
	private void updateBoxBehavious()
	{
		switch(mCurBoxStats)
		{
		case BoxStats.eSpeedUp:
			MoveSpeed += Time.deltaTime * mSpeedUpFactor;
			
			// If the box has fallen behind while speeding up, it is set straight to 3 faster than
			// the player.
			if (mCurDistanceFromPlayer < 0f)
			{
				MoveSpeed = gamePlayer.PlayerMagnitude + 3f;
			}
			break;
		case BoxStats.eSlowDown:
			// MoveSpeed never drops below 5 here. Example: at 5.03, with DampFactor 4 and 0.02 s
			// frames, it clamps to 5 instead of falling to 4.95.
			if ( MoveSpeed - Time.deltaTime * DampFactor < 5.0f)
			{
				MoveSpeed = 5.0f;
			}
			else
				MoveSpeed -= Time.deltaTime * DampFactor;
			break;
		case BoxStats.eDisappear:
			IngameUIMgr.Instance.mIngameMainUI.ShowMoveInItem = 5;
			Despwawn();
			break;
		case BoxStats.eDoFreak:
			// The dash keeps the box 10 faster than the player; the player's tear-down and run
			// animations play once per dash, and only if the box is in the player's aim lane.
			MoveSpeed = gamePlayer.PlayerMagnitude + 10f;
			if (doAnim && mCurOnSubway == GameController.SharedInstance.CurrentPlayerAimLocation)
			{
				gamePlayer.doPlayAnimation(GamePlayer.AnimType.kMyTearDown, false, true, 0.1f);
				gamePlayer.doPlayAnimation(GamePlayer.AnimType.kMyRun, true, true, 0.1f);
				doAnim = false;
			}
			// The dash ends past 5 units ahead: it is counted, the animation is re-armed, and the
			// speed is set 2 below the player's so the box drifts back for the next approach.
			if (mCurDistanceFromPlayer > mMaxFreakDistance)
			{
				mCurBoxStats = BoxStats.eCompleteFreak;
				doAnim = true;
				mCurFreakTimes++;
				MoveSpeed = gamePlayer.PlayerMagnitude - 2f;
			}
			break;
		case BoxStats.eInvincibilityOut:
			MoveSpeed = gamePlayer.PlayerMagnitude - 5f;
			break;
		case BoxStats.eCatChing:
			MoveSpeed = gamePlayer.PlayerMagnitude;
			curCatchTime += Time.deltaTime;
			// The box is pinned 1.1 units in front of the player; doMove skips repositioning in
			// this state, so this placement holds.
			CachedTrans.position = gamePlayer.transform.position + gamePlayer.transform.forward * 1.1f;
			GameController.SharedInstance.CheckTurningWhenHasShield();
			// A crash or death cancels the catch and restores time and camera; the return skips
			// the rest of this method for the frame.
			if (gamePlayer.mIsCrash || gamePlayer.IsDead)
			{
				resetCatchStat();
				mCurBoxStats = BoxStats.eNormal;
				return ;
			}
			
			// From 0.4 s on, the player's tear-down animation is requested every frame until the
			// catch completes.
			if (curCatchTime >= mCathingDuration - 0.2)
			{
				GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyTearDown, false, true, 0.1f);
				GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRun, true, true, 0.1f);
			}
			
			// The catch completes: sound and particles play, CatchCount is raised through the
			// manager's stored counter, and the box despawns.
			if (curCatchTime >= mCathingDuration)
			{
				AudioManager.SharedInstance.PlaySound( AudioManager.Sound_List.TearDownNameOrCatchBox, false, 1f, 1f, false );
				GamePlayer.SharedInstance.SpawnPlayerParticleEffect( PlayerParticleEffect.GetBox, 0.3f, true);
				MovingBoxMgr.ShareInstance.CatchCount++;
				IngameUIMgr.Instance.mIngameMainUI.ShowMoveInItem = 4;
				Despwawn();
			}
			break;
		}
		
		// Show-up speed is 8 faster than the player, so the box overtakes from where it appeared.
		if (mCurBoxStats == BoxStats.eShowUp)
		{
			MoveSpeed = gamePlayer.PlayerMagnitude + 8f;
		}
		
		//display Light Effect
		if(mCurBoxStats == BoxStats.eCompleteFreak && !LightEffect.activeSelf)
		{
			// The light turns on when the first dash completes and stays on until the next
			// InitMovingBox turns it off.
			LightEffect.SetActive(true);
		}
		
		if (bJump)
		{
			doJump();
		}
	}
	
	/// <summary>
	/// Starts with upward speed 15, reduced by 1 each frame; curHeight is not reset here, and
	/// doJump resets it on landing.
	/// </summary>
	private void startJump()
	{
		bJump = true;
		jumpVelocity = 15.0f;
		jumpFactor = 1f;   //加强瞬间下落速度
		jumpHeightDelta = 0.0f;
		fallVelocity = 0f;
	}
	
	/// <summary>
	/// While rising, y goes up by velocity times deltaTime until curHeight reaches 1.7. After that
	/// the falling speed grows each frame until the box would pass 0.2 above the path height, where
	/// it lands. Example at 60 fps: the rise would total (14+13+…+1)/60 = 1.75, so the 1.7 cap
	/// stops it near the top.
	/// </summary>
	private void doJump()
	{
		if (bJump)
		{
			jumpVelocity -= jumpFactor;
			if ( jumpVelocity >= 0)
			{
				jumpHeightDelta = jumpVelocity * Time.deltaTime;
				Vector3 pos = CachedTrans.position;
				curHeight += jumpHeightDelta;
				if (curHeight < const_f_maxHeight)
				{
					pos.y += jumpHeightDelta;
				}
				else{
					// Reaching the cap zeroes the speed, so the next frame starts the fall; this
					// frame's step is not applied.
					jumpVelocity = 0;
				}
				CachedTrans.position = pos;
			}
			else if (jumpVelocity < 0) //开始下落
			{ 
				fallVelocity += jumpFactor;
				jumpHeightDelta = -fallVelocity * Time.deltaTime;
				Vector3 tempPos = CachedTrans.position;
				tempPos.y += jumpHeightDelta;
				Vector3 tempCheckPos = CachedTrans.position;
				// The landing height is the current path point's y plus 0.2, and the box snaps
				// there instead of passing below it.
				tempCheckPos.y = currentPosition.y + 0.2f;
				if (tempPos.y < tempCheckPos.y)
				{
					bJump = false;
					CachedTrans.position = tempCheckPos;
					curHeight = 0;
				}
				else
				{
					CachedTrans.position = tempPos;
				}
			}
		}
	}
	
	
	
	private void onChangeToNextPiece(TrackPiece nextPice)
	{
		CurentOnPiece = nextPice;
	}
	
	/// <summary>
	/// Advances the box by MoveSpeed times deltaTime and returns how far along the current segment
	/// it now is. The step is taken along the previous forward direction from the box's position,
	/// with y replaced by previousY. It is then projected onto the segment, which drops the
	/// sideways offset that doMove adds back. If the projection overruns a segment the box moves on
	/// to the next one, and past a piece's last point to the next piece. A null next piece returns
	/// 0 and leaves CurentOnPiece null.
	/// </summary>
	protected virtual float CalcPointAlongTrackPiece(TrackPiece track, float previousY, out Vector3 pointAlongTrack, out Vector3 forwardDirection)
	{
		// The outputs default to the current position and direction, so a box with no piece stays
		// where it is.
		pointAlongTrack = currentPosition;
		forwardDirection = currentDirection;
		
		if ( CurentOnPiece == null)
			return 0;
		
		List<Vector3> path = null;
		if ( CurentOnPiece.UseAlternatePath )
			path = CurentOnPiece.Alternate_GeneratedPath;
		else
			path = CurentOnPiece.GeneratedPath;
		// The current segment needs a following point; if there is none, or no path, the box moves
		// to the next piece first, preferring the alternate next piece when the alternate path is
		// in use.
		if (path == null || currentSegment + 1 >= path.Count)
		{
			if ( CurentOnPiece.UseAlternatePath && CurentOnPiece.Alternate_NextTrackPiece != null)
				onChangeToNextPiece(CurentOnPiece.Alternate_NextTrackPiece);
			else
				onChangeToNextPiece(CurentOnPiece.NextTrackPiece);
			
			currentSegment = 0;
			if (CurentOnPiece == null)
			{
				return 0;
			}
			if ( CurentOnPiece.UseAlternatePath )
				path = CurentOnPiece.Alternate_GeneratedPath;
			else
				path = CurentOnPiece.GeneratedPath;
		}
		
		// Example: MoveSpeed 20 and deltaTime 0.02 give a 0.4-unit step.
		float pathMove = Time.deltaTime * MoveSpeed;
		Vector3 modifyValue = Vector3.zero;
		
		pointAlongTrack = this.transform.position;
		pointAlongTrack.y = previousY;
		
		Vector3 start = path[ currentSegment ];
		Vector3 end = path[currentSegment + 1];
		
		Vector3 pathDirection = end - start;
		
		float pathLength = pathDirection.magnitude;
		pathDirection /= pathLength;
		
		modifyValue = pathMove * forwardDirection;
		pointAlongTrack = pointAlongTrack + modifyValue;
		
		Vector3 playerDisplacement = pointAlongTrack - start;
		// Distance along the segment from its start; a value above pathLength means the step
		// passed the segment's end.
		float projection = Vector3.Dot (playerDisplacement, pathDirection);
		int prevSegment = currentSegment;
		
		// Carries the overrun into following segments. Example: with a segment of length 2 and a
		// projection of 2.3, the box moves to the next segment, and the projection is recomputed
		// from that segment's start.
		while (projection > pathLength)
		{
			projection -= pathLength;
			currentSegment++;
			
			if ( currentSegment + 1 >= path.Count )
			{
				
				if ( CurentOnPiece.UseAlternatePath && CurentOnPiece.Alternate_NextTrackPiece != null)
					onChangeToNextPiece(CurentOnPiece.Alternate_NextTrackPiece);
				else
					onChangeToNextPiece(CurentOnPiece.NextTrackPiece);
				
				currentSegment = 0;
				if (CurentOnPiece == null)
				{
					return 0;
				}
				if ( CurentOnPiece.UseAlternatePath )
					path = CurentOnPiece.Alternate_GeneratedPath;
				else
					path = CurentOnPiece.GeneratedPath;
			}
			
			CurentOnPiece.CurrentSegment = currentSegment;
			
			if ( CurentOnPiece.UseAlternatePath )
				path = CurentOnPiece.Alternate_GeneratedPath;
			else
				path = CurentOnPiece.GeneratedPath;
			
			// When the path has no point at this index, the box counts as a failed catch and is
			// despawned.
			if ( path.Count <= currentSegment)
			{
				CatchFailed();
				Despwawn();
				return 0f;
			}
			
			start = path[ currentSegment ];
			end = path[currentSegment + 1];
			
			pathDirection = end - start;
			
			pathLength = pathDirection.magnitude;
			pathDirection /= pathLength;
			
			playerDisplacement = pointAlongTrack - start;
			projection = Vector3.Dot (playerDisplacement, pathDirection);
			
			if (prevSegment == currentSegment)
				break;
		}
		
		// The final point lies on the segment line at the projected distance, and forwardDirection
		// becomes the segment's direction.
		Vector3 displacement = pathDirection * projection;
		
		displacement += start;
		pointAlongTrack = displacement;
		
		forwardDirection = pathDirection;
		return projection;
	}
	
	/// <summary>
	/// Shows UI item 5, the same value used when the box disappears.
	/// </summary>
	protected virtual void CatchFailed()
	{
		IngameUIMgr.Instance.mIngameMainUI.ShowMoveInItem = 5;
	}
	
	/// <summary>
	/// Keeps the jump height while jumping and turns BoxRotation to face along the path; during a
	/// catch the position is left to updateBoxBehavious.
	/// </summary>
	protected virtual void doMove()
	{
		mDir = CachedTrans.TransformDirection(BoxRotation.right);
		mDir = mDir.normalized;
		mTempVect = currentPosition + mDir * mHorizonOffset;
		if ( bJump )
		{
			mTempVect.y = CachedTrans.position.y;
		}
		if( mCurBoxStats != BoxStats.eCatChing)
		{
			CachedTrans.position = mTempVect;
		}
		BoxRotation.forward = currentDirection;
	}
	
	/// <summary>
	/// On every frame that a requested lane change is in progress, advances it one step.
	/// </summary>
	private void handleHorizonOffset()
	{
		switch ( mCurOffsetStats )
		{
		case OffsetStats.Complete:
			break;
		case OffsetStats.Left:
			beginTurn(true);
			break;
		case OffsetStats.Right:
			beginTurn(false);
			break;
		}
	}
	
	/// <summary>
	/// Slides mHorizonOffset by MoveSpeed times deltaTime each frame. From the middle lane it moves
	/// outward until past ±1.7; from an outer lane it moves toward 0 while totalDelta sums the
	/// distance until it reaches 1.7. Example: MoveSpeed 17 with 0.02 s frames gives 0.34 per
	/// frame, about five frames per change.
	/// </summary>
	private void beginTurn( bool bLeft)
	{
		// A turn toward the outside from an outer lane is ignored.
		if ( bLeft && mCurOnSubway == GameModeSubwayRoad.Left ||
			!bLeft && mCurOnSubway == GameModeSubwayRoad.Right )
			return ;
		float direction = bLeft ? -1f: 1f;
		
		if (mCurOnSubway == GameModeSubwayRoad.Middle)
		{
			mHorizonOffset += direction * Time.deltaTime * MoveSpeed;
			if (Mathf.Abs(mHorizonOffset) > const_f_maxHeight && mCurOffsetStats != OffsetStats.Complete)
			{
				onTurnComplete(bLeft);
			}
			else 
				bTurnComplete = false;
		}
		else
		{
			if ( mHorizonOffset > 0)
				mHorizonOffset -= Time.deltaTime * MoveSpeed;
			else
				mHorizonOffset += Time.deltaTime * MoveSpeed;
			
			totalDelta += Time.deltaTime * MoveSpeed;
			if ( totalDelta >= const_f_maxHeight && mCurOffsetStats != OffsetStats.Complete)
			{
				onTurnComplete(bLeft);
				totalDelta = 0f;
			}
			else 
				bTurnComplete = false;
		}
	}
	
	/// <summary>
	/// Records the new lane one step in the turn's direction (outer lanes stay put), snaps
	/// mHorizonOffset to that lane's exact offset, and clears the request so new turn triggers are
	/// accepted.
	/// </summary>
	private void onTurnComplete(bool bIsLeftComplete)
	{
		mCurOffsetStats = OffsetStats.Complete;
		if ( bIsLeftComplete)
		{
			if (mCurOnSubway == GameModeSubwayRoad.Left)
			{
			}
			else if (mCurOnSubway == GameModeSubwayRoad.Middle)
			{
				mCurOnSubway = GameModeSubwayRoad.Left;
			}
			else if (mCurOnSubway == GameModeSubwayRoad.Right)
			{
				mCurOnSubway = GameModeSubwayRoad.Middle;
			}
		}
		else
		{
			if (mCurOnSubway == GameModeSubwayRoad.Left)
			{
				mCurOnSubway = GameModeSubwayRoad.Middle;
			}
			else if (mCurOnSubway == GameModeSubwayRoad.Middle)
			{
				mCurOnSubway = GameModeSubwayRoad.Right;
			}
			else if (mCurOnSubway == GameModeSubwayRoad.Right)
			{
				mCurOnSubway = GameModeSubwayRoad.Right;
			}
		}
		
		if (mCurOnSubway == GameModeSubwayRoad.Middle)
		{
			mHorizonOffset = 0f;
		}
		else if (mCurOnSubway == GameModeSubwayRoad.Left)
		{
			mHorizonOffset = -1.7f;
		}
		else if (mCurOnSubway == GameModeSubwayRoad.Right)
		{
			mHorizonOffset = 1.7f;
		}
		bTurnComplete = true;
	}
	
	
	/// <summary>
	/// The order matters: the path step sets currentPosition and currentDirection, and the distance
	/// taken from them feeds updateBoxStats. updateBoxBehavious applies that state before doMove
	/// places the box, and the lane offset changed afterwards shows in the next frame's doMove.
	/// </summary>
	protected virtual void Update()
	{
		if (bSpwaned && GameController.SharedInstance.IsPaused == false)
		{
			mBoxAppearTime += Time.deltaTime;
			CalcPointAlongTrackPiece(CurentOnPiece, currentPosition.y, out currentPosition, out currentDirection );
			calcDistanceFromPlayer();
			updateBoxStats();
			updateBoxBehavious();
			doMove();
			handleHorizonOffset();
			
			// After 3 seconds, the mark is hidden on any frame it is active.
			if (mBoxAppearTime >= 3f && Exclamation_Mark.activeSelf)
			{
				Exclamation_Mark.SetActive(false);
			}
		}
	}
}
