/*
 * Implements the player's special moves and their score side effects: the reward for a correct
 * quiz answer, knocking obstacles flying, the long bounce launched from a bull's back, buff
 * duration bookkeeping, and a jump up to a second floor 7 units above the track. doJumpFromBull
 * derives horizontal and vertical speeds from the bull spacing and hands them to PlayerLongBounce,
 * which sets IsLongBounce and the jump flags. ResetLongBounceData clears those flags and restores
 * the bull camera. The second-floor methods share mGroundState and mFixedPositionYBySecondFloor.
 * JumpToSecondFloor enters TO_SECOND_GROUND, UpdateSecondFloor promotes it to IN_SECOND_GROUND
 * after a 7-unit rise, GetGeneratedPath then lifts the track path by 7, and FallToFirstFloor or
 * ResetSecondFloor return to the first floor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controld the main character.
/// </summary>
public partial class GamePlayer : MonoBehaviour
{
	/// <summary>
	/// Values are cast to int to index AnimTypeMap (see TriggerQTEEndPos), so inserting or
	/// reordering members shifts every later index. Members run from 0 without gaps, so
	/// kAnimTypeTotal equals the number of members before it, and kAnimNames_Max is an alias for
	/// it.
	/// </summary>
	public enum AnimType
	{
		kRun = 0,
		kRunAttack,
		kJump,
		kJumpAttack,
		kSlide,
		kSlideAttack,
		kSlideIdle,
		kZiplineEnter,
		kZiplineIdle,
		kZiplineExit,
		kMinecartEnter,
		kMinecartIdle,
		kMinecartExit,
		kMinecartDuck,
		kStumble,
		kDeathSplat,
		kDeathFall,
		kDeathWaterfall,
		kDeathMineDuck,
		kIdolIdle,
		kJump2,
		kSlipperyRope,
		
		kMyIdle,
		kMyRun,
		kMyJump,
		kMySlide,
		kMyCrash,
		kMyRunWinEnd,
		kMyRunShiatsu,
		kMyRunLoseEnd,
		kMyStumble,
		kMyLeftJump,
		kMyRightJump,
		kMyDeathTearCard,
		kMyDeathDrag,
		kMyDeathPullUp,
		kMyBearUp,
		kMyBearDown,
		kMyIdle01,
		kMyOpenClimb,
		kMyOpenJumpRum,
		kMyOpenLeft,
		kMyOpenRight,
		kMyOpenUp,
		kMyTwistNPC,
		kMyTwistPlayer,
		kMyTearDown,
		KMyLunge,
		KMyDown, //跑到终点死掉
		kMyFlaunt, //挑衅
		kMyProvoke, //嘲讽
		kMyPvP_VS, //pvp对峙（这只一个姿势，应该不需要更改）动画名称
		kMyRunWindUp,
        kMyFlyGround,
        kMyGrabEmpty,
        kMyJump_Fly01,
        kMyJump_Fly02,
        kMyJump_Fly03,
        kMyJumpCrash,
        kMyJumpCrashOnGroundRoll,
		kMyFailDown,	// 失败倒地
		kMyFailFight,	// 失败对峙
		kMyPushRun,		// 推小车
		kMyGoLook,
		kMyGoSpinRun,
		kMyGoRun,
		kMyGoDoubleJump,
		kMyIKongShenDian,
		kMyReadyRun,
		
		// 总数
		kAnimTypeTotal,
		kAnimNames_Max = kAnimTypeTotal,
	};
	
	/// <summary>
	/// Progress of the second-floor jump: on the first floor, rising toward the second, standing on
	/// the second.
	/// </summary>
	enum GROUND_STATE
	{
		IN_FIRST_GROUND = 0,
		TO_SECOND_GROUND = 1,
		IN_SECOND_GROUND = 2,
	};
	public enum eWeaponType//最多有两种武器装备
	{
		eWeaponType_Nor = 0,//没有装备武器
		eWeaponType_One = 1,//一把武器
		eWeaponType_Doubel = 2,//两把武器	
	}
	
	/// <summary>
	/// Pays out one quiz reward from the current question data, checking energy first, then gold,
	/// then score. Only the first positive field is applied. The amount is always recorded for
	/// score verification, and that amount is 0 when no field is positive.
	/// </summary>
	private void updateQuizCorrectResult()
	{
		int gainParam = 0;
		
		if( IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.energeReward > 0)
		{
			gainParam = IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.energeReward;
			
			AddPlayerCurrentBlood(IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.energeReward);
			
			GainAttributeTipMgr.Instance.GainAttributeTip(eGainType.eGainType_Phy, gainParam, true);
			
			SpawnPlayerParticleEffectEx(EffectPosition.Land, PlayerParticleEffect.Energe_Add_Prefab, 1.0f, true);
		}
		else if( IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.goldReward > 0)
		{
			gainParam = IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.goldReward;
			
			AddCoinsToScore( IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.goldReward);
			
			GainAttributeTipMgr.Instance.GainAttributeTip(eGainType.eGainType_Coin, gainParam, true);
			
			SpawnPlayerParticleEffectEx( EffectPosition.Land , PlayerParticleEffect.CoinCollect, 1.0f, true);
		}
		else if( IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.scoreReward > 0)
		{
			gainParam = IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.scoreReward;
			
			AddScore( IngameUIMgr.Instance.mIngameMainUI.mQuizControl.qd.scoreReward);
			
			GainAttributeTipMgr.Instance.GainAttributeTip(eGainType.eGainType_Score, gainParam, true);
			
			SpawnPlayerParticleEffectEx( EffectPosition.Land , PlayerParticleEffect.CoinCollect, 1.0f, true);
		}
		
		ScoreVerify.Instance.AddVeriftData( eVerifyEnum.eVerifyEnum_OtherScore , gainParam );
		
	}
	/// <summary>
	/// 击中飞的东西：将其炸飞
	/// </summary>
	/// <param name='other'>
	/// 飞 
	/// </param>
	void HitOtherFly(Collider other)
	{
		//答题弹板
		if (other.name.Contains("QuizEndCollider_prefab"))
		{
			// Colliders whose name contains the quiz-end marker are ignored entirely: no sound,
			// effect, launch or score.
			return;
		}
		
		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Obstacle_Hit_Fly);
		
		SpawnPlayerParticleEffect(PlayerParticleEffect.Boost_Hit_obstacle);
		
		// Reuses a TargetFlyOut already on the object or adds one, then launches it along the
		// player's direction at the player's current speed. The pivot offset comes from the
		// obstacle's type when an Obstacle is found among its parents, and is zero otherwise.
		TargetFlyOut tfo = other.gameObject.GetComponent<TargetFlyOut>();
		
		if(tfo==null)
		{
			tfo = other.gameObject.AddComponent<TargetFlyOut>();
		}
		Obstacle ob = getObstacleInParent(other.transform);
		if (ob != null) {
			tfo.StartFly(currentDirection, PlayerVelocity.magnitude, ObstaclePivotOffset.getObstacleDataByType(ob.obstacleTypeChoose));
		} else {
			tfo.StartFly(currentDirection, PlayerVelocity.magnitude, Vector3.zero);
		}
		
		// Wild boost raises the reward from 50 to 200 points. The reward is added straight to the
		// shared score, recorded for verification and pushed to the HUD.
		int score = mIsWildBoost ? 200 : 50;
		
		GainAttributeTipMgr.Instance.GainAttributeTip(eGainType.eGainType_Score, score, true);

		SharedInstance.Score += score;
		ScoreVerify.Instance.AddVeriftData( eVerifyEnum.eVerifyEnum_OtherScore , score );
		
		IngameUIMgr.Instance.mIngameMainUI.SetScore(SharedInstance.Score);
		
		if (SharedInstance.mIsPVP)
		{
			// 生成僵尸奖励积分
			ISingleton<PVPEnemyAI>.Instance.AddObstacleScore();
		}
	}
	
	
	/// <summary>
	/// Places the player at the end point of the wind-up clip; TriggerQTEEndPos also leaves the
	/// animation stopped.
	/// </summary>
	public void UpdateGameLeveWinPos()
	{
		transform.position = TriggerQTEEndPos();
	}
	
	//动画到小孩大界面，设置人物的位置
	public Vector3 TriggerQTEEndPos()
	{
		Transform transRoot = CachedTransform;
		
		
		// Poses the model at the last frame of the wind-up clip without playing through it.
		// Setting the state time to the clip length and calling Sample applies that pose to the
		// bones, and Stop keeps the clip from continuing.
		string newClipName = AnimTypeMap[(int)AnimType.kMyRunWindUp];
        AnimateObject.Play(newClipName);

        AnimationState state = AnimateObject[newClipName];
        state.time = state.length;
        AnimateObject.Sample();
        AnimateObject.Stop();

        Transform TransformBone = AssetMgr.Instance.GetTransObj("Bip01", transRoot);

        // The Bip01 bone's world position in that pose, with y forced to 0, is the returned
        // ground-level end position.
        Vector3 headPos = TransformBone.position;
        headPos.y = 0f;
		
        return headPos;
	}
	
	/// <summary>
	/// 牛背跳跳跃计数
	/// </summary>
	/// 
	void BullJumpAward()
	{
		// Counts the bull jump and grants a flat 500 points, which are shown as a tip, recorded
		// for verification and added through AddScore.
		JumpFromBullCount++;
		GainAttributeTipMgr.Instance.GainAttributeTip(eGainType.eGainType_Score, 500, true);
		ScoreVerify.Instance.AddVeriftData( eVerifyEnum.eVerifyEnum_OtherScore , 500 );
		AddScore(500);
	}
	
	/// <summary>
	/// 从牛背跳
	/// </summary>
	void doJumpFromBull(BullObstacle b, Collider other)
	{
        // During the bull guide, only bulls moving the same way as the player advance the guide
        // counter.
        if (!GameProfile.SharedInstance.IsGuideBullComplete && b.moveType == eMoveForPlayer.eMoveForPlayer_Same)
        {
            BullMgr.s_CurGuide_Count++;
        }
		b.GuideEffectToggle(false);
		
		// Bull spacing defaults to 5 when the bull belongs to no group.
		BullGroup btw = BullMgr.GetBullGroup(b.transform);
		
		float distanceBetweenBulls = 5;
		
		if(btw != null)
		{
			distanceBetweenBulls = btw.distanceBetweenBulls;
		}
		
		SpawnEffectAtPosition(PlayerParticleEffect.Quiz, other.transform.position, 0.5f, true);
		
		// Sets the share of the spacing spent horizontally: 0.01 for spacing above 0 up to 8, 0.2
		// above 8 and below 10, and 0.3 otherwise, including spacing of 0 or less. Example:
		// spacing 9 gives speedZ 1.8, speedY (9 − 1.8)/2/10 = 0.36, and then speedZ = 1.8/10 ×
		// FlyHorizontalSpeed.
		float percentage = 0.5f;
		if (distanceBetweenBulls > 0 && distanceBetweenBulls <= 8 ) {
			percentage = 0.01f;
		}else if(distanceBetweenBulls > 8 && distanceBetweenBulls < 10){
			percentage = 0.2f;
		}else {
			percentage = 0.3f;
		}
		
		float speedZ =  distanceBetweenBulls * percentage;
		
		//将当前速度的10%算做加速度
		float speedY = (distanceBetweenBulls - speedZ)/2f/10f;
		speedZ = (speedZ)/10f * FlyHorizontalSpeed;
		
		// The vertical launch speed is speedY scaled by gravity and made positive, whatever the
		// sign of PlayerGravity.
		float jumpVelocity = Mathf.Abs(speedY * PlayerGravity);
		
		// Clears any long bounce in progress first, because PlayerLongBounce returns early while
		// IsLongBounce is set.
		ResetLongBounceData();
		
		BullJumpAward();
		// Camera bands by spacing: 5 to under 10 gives (8, 1), and 10 to under 15 gives (10, 2).
		// Spacing below 5 or at least 15 falls into the last branch.
		if (distanceBetweenBulls >= 5 && distanceBetweenBulls < 10) {
			BullMgr.CameraAnim(8,1);
		}else if(distanceBetweenBulls >= 10 && distanceBetweenBulls < 15){
			BullMgr.CameraAnim(10,2);
		} else{
			BullMgr.CameraAnim(12,2.5f);
		}
		
		// Set so that ResetLongBounceData later knows to reset the bull camera.
		IsJumpFromBull = true;
		
		// speedZ is passed as the flyDistanceTraveled argument.
		PlayerLongBounce(speedZ,jumpVelocity);
	}
	

	public void PlayerLongBounce(float flyDistanceTraveled = 100f, float jumpVelocity = 0)
    {
		// Does nothing while a long bounce is already active or while mIsBearWoman is set.
		if (IsLongBounce || mIsBearWoman)
		{
            return;	
		}
		
		if( IsSliding)
		{
			StopSliding();	
		}
		
		FlyDistanceTraveled = flyDistanceTraveled;
		
        // A nonzero jumpVelocity is used as given. For zero, clamping 1 into the range
        // [FlyVerticalSpeed, FlyVerticalSpeed] always yields FlyVerticalSpeed.
        if (jumpVelocity != 0)
        {
            CurrentJumpVelocity =  jumpVelocity;
        }
		else
		{
			CurrentJumpVelocity = Mathf.Clamp(1, FlyVerticalSpeed, FlyVerticalSpeed);
		}		
		
        this.JumpAfterDelay = false;
        this.IsJumping = true;
        this.IsSliding = false;
		
		IsLongBounce = true;

        if (AudioManager.SharedInstance != null)
        {
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PlayerJump);
        }
        SpawnPlayerParticleEffect(PlayerParticleEffect.LongBounceRush, 0f, false);
        doPlayAnimation(AnimType.kMyJump_Fly01, false, false, 0.1f);
        doPlayAnimation(AnimType.kMyJump_Fly02, true, false, 0.1f);
    }
	
	/// <summary>
	/// Ends a long bounce by clearing its flag, resetting the bull camera only when the bounce came
	/// from a bull, and removing the rush effect. With no bounce active, only the effect reset has
	/// any result.
	/// </summary>
	public void ResetLongBounceData()
	{
		if(IsLongBounce)
		{
			IsLongBounce = false;
		}
	
		if(IsJumpFromBull)
		{
			IsJumpFromBull = false;
			BullMgr.ResetCamera();
		}
		
		ResetEffect(PlayerParticleEffect.LongBounceRush);
	}
	
	/// <summary>
	/// Upserts the buff entry for funcType in the shared buff list. The first entry with that type
	/// gets its duration overwritten; otherwise a new entry is appended. The returned value is
	/// always the time passed in.
	/// </summary>
	public float PropTimeliness(ePropFuctionType funcType , float time)
	{
		float retTime = 0;
		
		List<PlayerBuffData> lsBuffData = SharedInstance.mPlayerBuffDataList;
		
		PlayerBuffData PlayerBuffData = lsBuffData.Find( (PlayerBuffData data) => {
			return data.functionType == funcType;
		});
		
		if( PlayerBuffData != null )
		{
				PlayerBuffData.fTimeliness = time;
		}
		else
		{
			PlayerBuffData = new PlayerBuffData();
	    	PlayerBuffData.functionType = funcType;
		    PlayerBuffData.fTimeliness = time;
			
			lsBuffData.Add(PlayerBuffData);
		}
		
		retTime = PlayerBuffData.fTimeliness; 
		
		return retTime;
	}
 
    /// <summary>
    /// Returns to the first-floor state with no vertical offset and no pending drop.
    /// </summary>
    void ResetSecondFloor()
    {
        mGroundState = GROUND_STATE.IN_FIRST_GROUND;
        mFixedPositionYBySecondFloor = 0;
        mDrop = false;
    }
    /// <summary>
    /// Picks the current track piece's alternate or main path. On the second floor it returns a new
    /// list with every point raised by 7, leaving the piece's own list unchanged. It returns null
    /// when the chosen path is null.
    /// </summary>
    List<Vector3> GetGeneratedPath()
    {
        List<Vector3> generatedPath = null;
        if (OnTrackPiece.UseAlternatePath)
        {
            generatedPath = OnTrackPiece.Alternate_GeneratedPath;
        }
        else
        {
            generatedPath = OnTrackPiece.GeneratedPath;
        }
        
        if( generatedPath != null && mGroundState == GROUND_STATE.IN_SECOND_GROUND )
        {
            List<Vector3> generatedPath2 = new List<Vector3>();
            foreach(Vector3 v in generatedPath)
            {
                Vector3 v2 = v;
                v2.y += 7;
                generatedPath2.Add( v2 );
            }
            return generatedPath2;
        }
        else if( generatedPath != null )
        {
            return generatedPath;
        }
        return null;
    }
	/// <summary>
	/// 玩家跳到2楼
	/// </summary>
    public bool JumpToSecondFloor()
    {
        // Returns false while already jumping, when not on the first floor, or in any stumble,
        // crash, down, fall, wire-hanging or minecart state.
        if (IsJumping)
        {
            return false;
        }
        if ( mGroundState != GROUND_STATE.IN_FIRST_GROUND )
        {
            return false;
        }
		
		if(IsStumbling || mIsCrash || mIsDown || IsFalling || IsHangingFromWire || IsOnMineCart)
		{
			return false;
		}
        
        if (IsSliding)
        {
            RecoverPlayingParticleFXLocalPosition();
        }
        IsJumpingUpPhase = true;

        if (AudioManager.SharedInstance != null)
        {
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PlayerJump);
        }

        CurrentJumpVelocity = 21;
        this.JumpAfterDelay = false;
        this.IsJumping = true;
        this.IsSliding = false;

        doPlayAnimation(AnimType.kMyJump, false, false, 0.1f);

		// A jump on zipline segments 3 to 5 also starts hanging from the zipline.
		if (OnTrackPiece.IsAZipLine == true && currentSegment >= 3 && currentSegment <= 5 )
		{
			IsOverGround = true;
			
			onStartZipLineHang(OnTrackPiece, currentSegment);   
		}
        // Once this state is set, UpdateSecondFloor watches for the 7-unit rise.
        mGroundState = GROUND_STATE.TO_SECOND_GROUND;
        
        // 镜头跟随玩家
        CameraFllowMe( true );
        
        return true;
    }
	/// <summary>
	/// 更新跳楼逻辑
	/// </summary>
    void UpdateSecondFloor()
    {
        // After the player rises 7 above currentPosition.y, the state becomes IN_SECOND_GROUND and
        // the y offset −7 is stored.
        if (mGroundState == GROUND_STATE.TO_SECOND_GROUND)
        {
            if (transform.position.y >= currentPosition.y + 7)
            {
                mGroundState = GROUND_STATE.IN_SECOND_GROUND;
                mFixedPositionYBySecondFloor = -7;
            }
        }

        // When not jumping and the player's height matches currentPosition.y within 1e-6, camera
        // following is switched off.
        if (!IsJumping)
        {
          if (Mathf.Abs(transform.position.y  - currentPosition.y) <= 0.000001f)
          {
            CameraFllowMe( false );
          }
        }

        Vector3 cameraPosition = transform.position - GameCamera.SharedInstance.transform.position;
    }
	/// <summary>
	/// 镜头跟随玩家
	/// </summary>
    void CameraFllowMe( bool bIsFllow )
    {
    }
	/// <summary>
	/// 玩家下落回一楼
	/// </summary>
    void FallToFirstFloor()
    {
        // Acts only on the second floor: it switches straight to IN_FIRST_GROUND, stores the
        // offset +7, and marks the player as jumping and falling. In any other state it does
        // nothing.
        if ( mGroundState == GROUND_STATE.IN_SECOND_GROUND )
        {
          CameraFllowMe( true );
          
          mGroundState = GROUND_STATE.IN_FIRST_GROUND;
          mFixedPositionYBySecondFloor = 7;
          IsJumping = true;
          IsFalling = true;
        }
    }
}
