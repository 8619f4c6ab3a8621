/*
 * Drives one pooled crash enemy along a track piece's generated path points and handles how it
 * leaves the scene. CreateCrashEnemy spawns a random prefab and Init places it on a piece, picks
 * one of three movement types and offsets it along and across the piece. Update then runs a state
 * machine: in startDo it moves toward mCurrentDestPos, and CalculateNextPos picks the next path
 * point whenever the current one is reached. Trigger hits switch the enemy into jumps, side steps,
 * a fly-off after touching the player, or despawn. Static fields shared by all instances hold the
 * live list and the spawn-spacing counters.
 */
using UnityEngine;
using System.Collections.Generic;


public class CrashEnemy : MonoBehaviour {

	/// <summary>
	/// Seconds the enemy keeps flying after touching the player before it is despawned.
	/// </summary>
	private const float g_CrashFlyTime = 2.0f;
	/// <summary>
	/// Acceleration applied to the jump's vertical speed, per second.
	/// </summary>
	private const float g_Gravity      = 9.8f;

	Transform          mCachedTrans; //缓存属性
	eCrashEnemyType    mAIEnemyState;//ai类型
	float              mMoveSpeed;   //移动速度
	public Vector3     mMoveDir;     //角色移动向量
	/// <summary>
	/// Target of the current move; depending on state it is a path point plus offset, a side-step
	/// point, the forest exit point, or a far point used as a direction after a player hit.
	/// </summary>
	public Vector3     mCurrentDestPos; //当前向量上距离人物最近的一个点
	static SpawnPool   pool;
	
	public eCrashEnemyState     mCurrentState;  //当前的敌人的状态

	TrackPiece        mOnTrackPiece;    //赛道的上的方向信息（向量）
	GamePlayer        player;//获取主角对象
	int               mCrashPrefabIndex;//缓存属性
	public int        mCurrentSegment;  //当前的向量位置 
	/// <summary>
	/// Sideways offset from the path, kept within -1.7 to 1.7 in randDir and set to ±1.7 by turn
	/// colliders.
	/// </summary>
	float             mOffSetValue;     //随机偏移值
	float             mCrashTime;       //时间
	public Animation  mCachedAnimation; //缓存属性
	bool              mIsFristUpdatPos;

	/// <summary>
	/// Sideways offset chosen once in RandPosWithTrackPiece; straightLine enemies add it to every
	/// path point they target.
	/// </summary>
	Vector3                mOffsetDistance = Vector3.zero;
	/// <summary>
	/// Sub-state inside startDo: Nor follows the path, Jump runs an arc, Right runs a two-phase
	/// side step for both left and right turns.
	/// </summary>
	eCranshEnemyPosState   mCEnemyState;
	/// <summary>
	/// Forward distance for a jump or side step, taken from the trigger collider's z scale.
	/// </summary>
	float                  mOffsetZ;
	/// <summary>
	/// A jump ends when mRunTime passes mDurationTime.
	/// </summary>
	float                  mDurationTime;
	float                  mRunTime;
	float                  mCurrentJumpVelocity;
	/// <summary>
	/// False during the sideways phase of a side step, true during its forward phase.
	/// </summary>
	bool                   mIsFinshOffset;
	
	
	/// <summary>
	/// Every enemy that finished Init and has not been despawned; unSpawn removes it.
	/// </summary>
	static List<CrashEnemy> mQueuedCrashEnemies = new List<CrashEnemy>();
	/// <summary>
	/// Spawn slot of the next enemy; RandPosWithTrackPiece pushes each enemy back by this many
	/// spacing steps and only ever increments it.
	/// </summary>
	public static int       g_CurrentOffSetIndex = 0;
	/// <summary>
	/// Number of slots the piece length is divided into when spacing enemies.
	/// </summary>
	public static int		g_InstanceNum = 0;
	
	/// <summary>
	/// The pool is looked up once and cached in the static field; the random prefab index is stored
	/// so unSpawn returns the object with the matching per-prefab options.
	/// </summary>
	public static CrashEnemy CreateCrashEnemy(){
		if( pool == null ) pool = PoolManager.Pools["CrashEnemy"];
        int index = Random.Range(0, PrefabIns.ShareInstance.mCrashEnemy.Count);
		Transform child = pool.Spawn(PrefabIns.ShareInstance.mCrashEnemy[index]);
		CrashEnemy enemy = child.GetComponent<CrashEnemy>();

        // Some prefabs carry the component on a child instead of the root.
        if (enemy == null)
        {
            enemy = child.GetComponentInChildren<CrashEnemy>();
        }

        enemy.mCrashPrefabIndex = index;
		enemy.player = GamePlayer.SharedInstance;

		return enemy;	
	}
	
	/// <summary>
	/// Movement starts only from the Null state: the enemy snaps to the nearest path segment and
	/// targets the next point.
	/// </summary>
	void OnBecameVisible () {
		if(mCurrentState==eCrashEnemyState.Null){
			mCurrentState = eCrashEnemyState.startDo;
			mCurrentSegment = CalculateNearSegment(mOnTrackPiece);
			CalculateNextPos ();
		}
	}
	
	/// <summary>
	/// A null piece logs an error and despawns at once, before any other field is set.
	/// </summary>
	public void Init(TrackPiece onPiece)
	{
		
		mOnTrackPiece = onPiece;
		if(mOnTrackPiece == null){
            Debug.LogError("create crashEnemy is error ");
			unSpawn ();
			return;
		}
		mCachedTrans = transform;
		// Every enemy is drawn at twice its prefab scale.
		mCachedTrans.localScale = Vector3.one*2;
		mCurrentSegment = -1;
		
		mCachedTrans.position =  mOnTrackPiece.transform.position;
		mMoveSpeed = 0;
		mIsFristUpdatPos = false;

		mOffsetDistance = Vector3.zero;
		mOffSetValue    = 0;
		mCEnemyState    = eCranshEnemyPosState.Nor;
		mOffsetZ        = 0;
		mDurationTime   = 0;
		mRunTime        = 0;
		
		// The integer overload of Random.Range excludes its upper bound, so the type is one of the
		// values 0, 1 or 2.
		mAIEnemyState = (eCrashEnemyType)Random.Range(0,3);
		
		// A site enemy faces along the piece; the moving types face back against it, the same way
		// as mMoveDir below.
		if ( mAIEnemyState == eCrashEnemyType.site ) mCachedTrans.forward =  mOnTrackPiece.transform.forward;
		else if( mAIEnemyState == eCrashEnemyType.randDir ) mCachedTrans.forward =  -mOnTrackPiece.transform.forward;
		else if( mAIEnemyState == eCrashEnemyType.straightLine ) mCachedTrans.forward =  -mOnTrackPiece.transform.forward;

		player = GamePlayer.SharedInstance;
		mCurrentState =  eCrashEnemyState.wait;
		
		if( mCachedAnimation != null ){			
			mCachedAnimation.CrossFade("Jump01", 0.3f);
		}
		
		// Must run after mCachedTrans is set and the facing chosen, because the sideways offset
		// uses the enemy's own right vector.
		RandPosWithTrackPiece();
		
		mMoveDir = -mOnTrackPiece.transform.forward;
		mQueuedCrashEnemies.Add( this );	
	}
	
	void unSpawn(){
		if( pool== null ) pool = PoolManager.Pools["CrashEnemy"];
		pool.Despawn (mCachedTrans,pool._perPrefabPoolOptions[mCrashPrefabIndex],true,false);
		mQueuedCrashEnemies.Remove( this );
	}
	
	void Update(){
		
		// While the game is not running or paused, or the player is dead, the enemy freezes
		// without changing state.
		if(!GameController.SharedInstance.IsGameStarted || 
		   GameController.SharedInstance.IsPaused      || 
		   player.IsDead){
			
			return;
		}	
		if( player == null|| mOnTrackPiece == null || mOnTrackPiece.GeneratedPath==null  ){
			unSpawn();
			return;
		}
		//当前ai的类型
		if (mOnTrackPiece.TrackType == TrackPiece.PieceType.kTPForestExit && mCurrentState!=eCrashEnemyState.outScene && mCurrentState!=eCrashEnemyState.outScreen) {
			mCurrentState  = eCrashEnemyState.outScene;
			mCurrentDestPos = mOnTrackPiece.CatchEnemyOutPos.position;
			mMoveDir        = mCurrentDestPos- mCachedTrans.position;
			mMoveDir        = mMoveDir.normalized;
			mCachedTrans.forward = mMoveDir;
		}
		// After a player hit the enemy flies along the fixed direction at player speed plus 100
		// for g_CrashFlyTime seconds, then despawns; no other state logic runs.
		if(mCurrentState == eCrashEnemyState.outScreen){
			mCrashTime-=Time.deltaTime;
			if(mCrashTime>0){
				mMoveSpeed = player.PlayerVelocity.magnitude + 100;
				mCachedTrans.position +=  mMoveDir * mMoveSpeed * Time.deltaTime;
			}else{
				unSpawn();
			}
			return;
		}
		if(mCurrentState == eCrashEnemyState.Null){
			return;
		}
		
		// Leaves at two thirds of the player's speed and despawns once within one frame's step of
		// the exit point.
		if( mCurrentState == eCrashEnemyState.outScene){
			mMoveSpeed = player.PlayerVelocity.magnitude * 0.6667f;
			
			Vector3 moveDir = mMoveDir * mMoveSpeed * Time.deltaTime;
			mCachedTrans.position += moveDir;
			float fdistance  = Mathf.Abs( moveDir.magnitude );
			if (Vector3.Distance(mCachedTrans.position, mCurrentDestPos) <= fdistance){
				unSpawn();
			}
		}else if( mCurrentState ==eCrashEnemyState.startDo){
			// site enemies never move here; the others walk the path and pick the next point on
			// arrival.
			if( mCEnemyState == eCranshEnemyPosState.Nor && mAIEnemyState != eCrashEnemyType.site){
				//动态计算获取移动速度
				SetMoveSpeed();			
				//算出子弹前进的方向和大小。
				Vector3 moveDir = mMoveDir * mMoveSpeed * Time.deltaTime;		
				//子弹移动位置
				mCachedTrans.position += moveDir;
				
				//因为浮点误差的问题，出现无限接近位置的情况是不停止更新位置
				//而且因为这个远大于1的无限位置影响了距离的计算从而导致位置的不正确
				float fdistance  = Mathf.Abs( moveDir.magnitude );
				if (Vector3.Distance(mCachedTrans.position, mCurrentDestPos) <= fdistance)
				{
					CalculateNextPos();
				}
			}else if( mCEnemyState == eCranshEnemyPosState.Jump ){
				// When the arc time is over, the enemy rejoins the path only if a nearest segment
				// is found, otherwise it keeps retrying each frame.
				if(mRunTime > mDurationTime){
					mCurrentSegment = CalculateNearSegment( mOnTrackPiece );
					if (mCurrentSegment != -1)
					{
						mCEnemyState = eCranshEnemyPosState.Nor;
						CalculateNextPos();
						if(mCachedAnimation!=null){
							mCachedAnimation.CrossFade("Jump01", 0.3f); 
						}
					}
					
				}else{
					mRunTime += Time.deltaTime;
					// The vertical speed starts at 3 and grows by g_Gravity per second in the
					// first half; in the second half it shrinks and the offset is negated, so the
					// enemy comes back down while moving forward at its path speed.
					float yOffset = 0;
					if (mRunTime > mDurationTime * 0.5f) {
						mCurrentJumpVelocity -= g_Gravity * Time.deltaTime;
						yOffset = -mCurrentJumpVelocity * Time.deltaTime;
					} else {
						mCurrentJumpVelocity += g_Gravity * Time.deltaTime;
						yOffset = mCurrentJumpVelocity * Time.deltaTime;
					}
					Vector3 endPos = mCachedTrans.position;
					Vector3 forward = mMoveDir * mMoveSpeed * Time.deltaTime;
					endPos += forward;
					endPos.y += yOffset;
					mCachedTrans.position = endPos;
				}				
			}else if( mCEnemyState == eCranshEnemyPosState.Right ){
				// The sideways phase moves at a fixed speed of 1; the forward phase uses the
				// normal path speed.
				mMoveSpeed = mIsFinshOffset ? SetMoveSpeed() : 1;
				//算出子弹前进的方向和大小。
				Vector3 moveDir = mMoveDir * mMoveSpeed * Time.deltaTime;		
				//子弹移动位置
				mCachedTrans.position += moveDir ;
				float fdistance  = Mathf.Abs( moveDir.magnitude );
				if (Vector3.Distance(mCachedTrans.position, mCurrentDestPos) <= fdistance){
					// At the end of the sideways phase a new target is set mOffsetZ ahead plus
					// another mOffSetValue sideways; at the end of the forward phase the enemy
					// returns to path following.
					if( !mIsFinshOffset ){
						mIsFinshOffset = true;
						Vector3 rightOffset = mCachedTrans.TransformDirection(Vector3.right);
						rightOffset = rightOffset.normalized;
						Vector3 forWard = mCachedTrans.forward;
						forWard = forWard.normalized;
						mCurrentDestPos = mCachedTrans.position + rightOffset * mOffSetValue + forWard * mOffsetZ;
						mMoveDir        = mCurrentDestPos - mCachedTrans.position;
						mMoveDir = mMoveDir.normalized;
					}else{
						mCurrentSegment = CalculateNearSegment( mOnTrackPiece );
						if (mCurrentSegment != -1)
						{
							mCEnemyState = eCranshEnemyPosState.Nor;
							CalculateNextPos();
							if(mCachedAnimation!=null){
								mCachedAnimation.CrossFade("Jump01", 0.3f); 
							}
						}
					}
				}
			}
				
		}else if(  mCurrentState == eCrashEnemyState.DoCalculatePos && mOnTrackPiece != null && mOnTrackPiece.GeneratedPath.Count > 0){
			mCurrentState =  eCrashEnemyState.startDo;
			CalculateNextPos();
		}
	}

	/// <summary>
	/// 计算得到下一个轨迹点位置
	/// </summary>
	bool CalculateNextPos(){
		if (mOnTrackPiece == null) 
			return false;
		
		if( mAIEnemyState == eCrashEnemyType.site ){
			return true;
		}else if( mAIEnemyState == eCrashEnemyType.randDir ){
			// Past the last point the enemy moves on to the next piece and starts again at segment
			// 0.
			if ((mCurrentSegment + 1) >= mOnTrackPiece.GeneratedPath.Count)
			{
				if (mOnTrackPiece.NextTrackPiece != null){
					mOnTrackPiece = mOnTrackPiece.NextTrackPiece;
					mCurrentSegment = 0;
					TrackPieceTypeDefinition sTrackTypeDefinition = TrackBuilder.SharedInstance.GetTypesFromTrackType( mOnTrackPiece.TrackType );
					// On a piece whose environment differs from 1 the enemy becomes a stationary
					// site enemy.
					if( sTrackTypeDefinition.Environment != 1 ){
						//当地图的类型改变的时候设置为静态not move
						mAIEnemyState = eCrashEnemyType.site;
						mMoveDir    = -mOnTrackPiece.transform.forward;				
						return false;
					}
				}
				else{
					// With no next piece yet, waits in DoCalculatePos until Update can retry.
					mCurrentState = eCrashEnemyState.DoCalculatePos;
					return false;
				}
			}
			if (mOnTrackPiece.GeneratedPath.Count <= 0)
            {
                mCurrentState =  eCrashEnemyState.DoCalculatePos;
				return false;
			}
			// Random walk of the sideways offset: from 1.5 the range is 0.9 to 2.1, clamped to at
			// most 1.7.
			mOffSetValue = Random.Range(mOffSetValue - 0.6f,mOffSetValue + 0.6f);
			mOffSetValue = Mathf.Clamp(mOffSetValue, -1.7f, 1.7f);
			Vector3 rightOffset = mCachedTrans.TransformDirection(Vector3.right);
			rightOffset = rightOffset.normalized;
			mCurrentDestPos = mOnTrackPiece.GeneratedPath[mCurrentSegment + 1] + rightOffset * mOffSetValue;
			mMoveDir        = mCurrentDestPos - mCachedTrans.position;
			mMoveDir        = mMoveDir.normalized;
			// Turns the enemy toward the new target, which also changes the right vector used for
			// the next offset.
			mCachedTrans.LookAt(mCurrentDestPos);
			// The index now names the point being targeted, so arrival advances to the following
			// point.
			mCurrentSegment++;
		}else if( mAIEnemyState == eCrashEnemyType.straightLine ){
			if ((mCurrentSegment + 1) >= mOnTrackPiece.GeneratedPath.Count)
			{			
				if (mOnTrackPiece.NextTrackPiece != null)
				{
					mOnTrackPiece = mOnTrackPiece.NextTrackPiece;
					mCurrentSegment = 0;
					
					TrackPieceTypeDefinition sTrackTypeDefinition = TrackBuilder.SharedInstance.GetTypesFromTrackType( mOnTrackPiece.TrackType );
					if( sTrackTypeDefinition.Environment != 1 ){
						//当地图的类型改变的时候设置为静态not move
						mAIEnemyState = eCrashEnemyType.site;
						mMoveDir    = -mOnTrackPiece.transform.forward;				
						return false;
					}
					
				}
				else
				{
                    //页面还没有重新刷新，就收到了重新计算位置的指令
                    mCurrentState = eCrashEnemyState.DoCalculatePos;
					return false;
				}
			}
			if (mOnTrackPiece.GeneratedPath.Count <= 0)
            {
                mCurrentState = eCrashEnemyState.DoCalculatePos;
				return false;
			}
			// straightLine keeps the same sideways offset from spawn instead of a random walk.
			mCurrentDestPos = mOnTrackPiece.GeneratedPath[mCurrentSegment + 1] + mOffsetDistance;
			mMoveDir        = mCurrentDestPos - mCachedTrans.position;
			mMoveDir        = mMoveDir.normalized;
			mCachedTrans.LookAt(mCurrentDestPos);
			mCurrentSegment++;
		}
		return true;
	}
	
	/// <summary>
	/// 根据所在传送带的位置来计算自身的位置 每一个传送进来的小龙人。都会在传送带的位置做出一定的
	/// 调整。是传送带右四个小龙人停在同一个位置。
	/// </summary>
	bool RandPosWithTrackPiece(){
		if (mOnTrackPiece == null|| mOnTrackPiece.GeneratedPath == null)
			return false;
		
		int nPathCount = mOnTrackPiece.GeneratedPath.Count;
		float fLength  = mOnTrackPiece.GeneratedPathLength;
		float fOffsetZ = fLength/g_InstanceNum;
		Vector3 forWard = -mOnTrackPiece.transform.TransformDirection(Vector3.forward);
		forWard = forWard.normalized;
		mCachedTrans.position += fOffsetZ*g_CurrentOffSetIndex* forWard;
		float fOffAxisX = Random.Range(-1.7f,1.7f);
		Vector3 rightOffset = mCachedTrans.TransformDirection(Vector3.right);
		rightOffset = rightOffset.normalized;
		mOffsetDistance = rightOffset* fOffAxisX;
		mCachedTrans.position += mOffsetDistance;
		g_CurrentOffSetIndex++;
		return true;
	}
	
	/// <summary>
	/// 是根据自身的位置来计算轨迹点的 下表是多少
	/// </summary>
	int CalculateNearSegment(TrackPiece trackPiece)
	{
		if (trackPiece == null)
			return -1;
		
		mOnTrackPiece = trackPiece;
		int nPathCount = mOnTrackPiece.GeneratedPath.Count;
		int nIdx = 0;
		for (; nIdx < (nPathCount - 1) ;++nIdx)
		{
			Vector3 fromPathPoint = mCachedTrans.position - mOnTrackPiece.GeneratedPath[nIdx];
			Vector3 toPathPoint = mOnTrackPiece.GeneratedPath[nIdx + 1] - mCachedTrans.position;
			if(Vector3.Dot(fromPathPoint.normalized,toPathPoint.normalized) > 0){
				break;
			}
		}
		// With no match the last index, count-1, is returned; with fewer than two points it is 0,
		// and -1 comes only from a null piece.
		return nIdx;
	}
	
	/// <summary>
	/// Both moving types run at two thirds of the player's speed; the value is also returned so it
	/// can be used inline.
	/// </summary>
	float SetMoveSpeed(){
		switch (mAIEnemyState )
		{
		case eCrashEnemyType.site:
			mMoveSpeed = 0;
			break;
		case eCrashEnemyType.randDir:
			mMoveSpeed = player.PlayerVelocity.magnitude * 0.6667f;
			break;
		case eCrashEnemyType.straightLine:
			mMoveSpeed = player.PlayerVelocity.magnitude * 0.6667f;
			break;
		default:
			mMoveSpeed = 0;
			break;
		}
		return mMoveSpeed;
	}
	
	/// <summary>
	/// Touching the player starts the fly-off, a Bullet layer object despawns the enemy and counts
	/// a catch, and EnemyCollider triggers start a jump or side step.
	/// </summary>
	void OnTriggerEnter( Collider other ){
		if( other.gameObject == player.gameObject && mCurrentState != eCrashEnemyState.outScreen ){
			if( player != null ){
				mCurrentState = eCrashEnemyState.outScreen;
				// Refreshes mMoveDir toward the next path point, which then sets the fly-off
				// direction.
				CalculateNextPos();
				// The sum is used as a direction, not a position: the path direction scaled by
				// 1000 plus 100 up gives a mostly flat flight with a slight climb.
				mCurrentDestPos = mMoveDir *1000.0f+ new Vector3(0,100f,0);
				mMoveDir   = mCurrentDestPos;
				mMoveDir   = mMoveDir.normalized;
				if( mCachedAnimation!=null ){
					mCachedAnimation.CrossFade("Jump02", 0.3f);
				}
				mCrashTime = g_CrashFlyTime;
			}
		}else if( other.gameObject.layer == LayerMask.NameToLayer("Bullet") ){
			unSpawn();
			GamePlayer.SharedInstance.nCatchEnemyNum++;
		}else if( other.gameObject.layer == LayerMask.NameToLayer("EnemyCollider")){
			// Stationary enemies ignore obstacles, and a jump or turn starts only from normal path
			// following.
			if( mAIEnemyState == eCrashEnemyType.site ) return;
			EnemyColliderType enemyType = other.GetComponent<EnemyColliderType>();
			if(enemyType==null) return;
            ColliderType colliderType = enemyType.colliderType;
			if( colliderType == ColliderType.jump && mCEnemyState == eCranshEnemyPosState.Nor ){
				if( mCachedAnimation != null ){
					mCachedAnimation.CrossFade("Jump02", 0.3f);
				}
				mCEnemyState = eCranshEnemyPosState.Jump;
				mOffsetZ     = other.transform.localScale.z;
				mCurrentJumpVelocity = 3;
				SetMoveSpeed();
				// Example: a collider with z scale 4 and a speed of 6 gives a jump lasting about
				// 0.67 seconds.
				mDurationTime = mOffsetZ / mMoveSpeed;
				mRunTime     = 0;
			
			}else if( colliderType == ColliderType.turnToRight && mCEnemyState == eCranshEnemyPosState.Nor){
				if( mCachedAnimation != null ){
					mCachedAnimation.CrossFade("Jump01", 0.3f);
				}
				mOffSetValue = 1.7f;
				mOffSetValue = Mathf.Clamp(mOffSetValue, -1.7f, 1.7f);
				Vector3 rightOffset = mCachedTrans.TransformDirection(Vector3.right);
				rightOffset = rightOffset.normalized;
				mCurrentDestPos = mCachedTrans.position + rightOffset * mOffSetValue;
				mMoveDir        = mCurrentDestPos - mCachedTrans.position;
				mMoveDir        = mMoveDir.normalized;
				
				mCEnemyState = eCranshEnemyPosState.Right;
				// The forward phase of the side step covers twice the collider's z scale.
				mOffsetZ     = other.transform.localScale.z*2;
				mIsFinshOffset = false;
			}else if( colliderType == ColliderType.turnToLeft && mCEnemyState == eCranshEnemyPosState.Nor){
				if( mCachedAnimation != null ){
					mCachedAnimation.CrossFade("Jump01", 0.3f);
				}
				mOffSetValue = -1.7f;
				mOffSetValue = Mathf.Clamp(mOffSetValue, -1.7f, 1.7f);
				Vector3 rightOffset = mCachedTrans.TransformDirection(Vector3.right);
				rightOffset = rightOffset.normalized;
				mCurrentDestPos = mCachedTrans.position + rightOffset * mOffSetValue;
				mMoveDir        = mCurrentDestPos - mCachedTrans.position;
				mMoveDir        = mMoveDir.normalized;
				// A left turn reuses the Right state with a negative offset, so the sideways moves
				// go to the left.
				mCEnemyState = eCranshEnemyPosState.Right;
				mOffsetZ     = other.transform.localScale.z*2;
				mIsFinshOffset = false;
			}
		}
	}
}
