/*
 * Advances the player character by one frame. It runs timers for states and bonuses, moves the
 * player vertically under gravity, places the player along the current track piece, checks for
 * landing and falling deaths, steps the lateral lane offset, and refreshes the model tilt, blink
 * alpha, shadow and coin-collection point. Update does these in a fixed order, and several early
 * returns skip everything after them: boss dead, held/dead/paused, certain end states, and the
 * first new-camera frames. Height is first integrated into newPlayerY, then combined with the
 * track point from CalcPointAlongTrackPiece, and snapped back to the track when a landing
 * condition holds. getCurrentLeftRightMoveSpeed returns the lateral speed and also records a
 * direction and the squared remaining distance, which the next frame's model swing reads.
 */
using UnityEngine;

#region GamePlayer.cs
public partial class GamePlayer : MonoBehaviour 
{

    /// <summary>
    /// Called once per frame by Unity. Order matters: gravity is integrated before the track point
    /// is sampled, and landing is tested after both, so moving a block changes which frame's values
    /// it sees.
    /// </summary>
    public void Update()
    {

        // Countdown of the swing window after a sideways move. It only decreases here; once it
        // reaches zero the yaw swing below stops and the on-foot landing run animation is allowed
        // again.
        if(jumpForLeftRightTime>0)
        {
            jumpForLeftRightTime -= Time.deltaTime;
        }	

        // Swing handling runs only before the level's finish sequence has started.
        if (!GameLevelMgr.SharedInstance.IsFinshEnd)
        {
            // The swing applies unless the player is jumping while sitting exactly on one of the
            // three lane x positions.
            if (isLeftRightMove())
            {
                //这里处理左右穿梭的时候角色摆动问题
                if (jumpForLeftRightTime > 0)
                {
                    // Direction and strength come from getCurrentLeftRightMoveSpeed, which is
                    // called later in this method, so the swing uses the values from its last
                    // call. Yaw is 12 degrees times the squared remaining distance: e.g. 0.5 left
                    // to travel gives an effect of 0.25 and a yaw of 3 degrees, negative for Left.
                    switch (CurrentTransferDir)
                    {
                        case TransferDirection.Left:
                            CharacterModelx.transform.localEulerAngles = new Vector3(0, -12 * CurrentTransferDirEffect, 0);
                            break;
                        case TransferDirection.None:
                            CharacterModelx.transform.localEulerAngles = Vector3.zero;
                            break;
                        case TransferDirection.Right:
                            CharacterModelx.transform.localEulerAngles = new Vector3(0, 12 * CurrentTransferDirEffect, 0);
                            break;
                    }
                }
                else if (IsJumping)
                {
                    // While jumping outside the swing window, any downward velocity is cut to
                    // zero, so the player holds the current height instead of descending.
                    if(CurrentJumpVelocity<0)
                        CurrentJumpVelocity = 0;
                }
                else
                {
                    // No swing window and no jump: the model faces straight ahead again.
                    CharacterModelx.transform.localEulerAngles = Vector3.zero;
                }
                //这里处理左右穿梭的时候角色摆动问题  end
            }
            else
            {
                //这里处理左右穿梭的时候角色摆动问题
                CharacterModelx.transform.localEulerAngles = Vector3.zero;
                //这里处理左右穿梭的时候角色摆动问题  end
            }

        }

	    // When the boss is dead the rest of the frame is skipped. A jump in progress is reset
	    // first so the player is not left in mid-air.
	    if(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
	    {
			if (BossManager.Instance.IsBossDead()) {
				if (IsJumping) {
					DoResetPlayerPostation();
				}
				return;
			}
		}
		
        // The tint is applied to RenderObject's material and then copied to the Monkey's shared
        // material. In Unity that changes every renderer using that shared material.
        doTintPlayer();		
		if(GameController.SharedInstance != null
		&&GameController.SharedInstance.Monkey != null
		&&GameController.SharedInstance.Monkey.mainRender != null 
		&&GameController.SharedInstance.Monkey.mainRender.sharedMaterial != null
		&&RenderObject != null
		&&RenderObject.material != null 
		)
        	GameController.SharedInstance.Monkey.mainRender.sharedMaterial.color = RenderObject.material.color;

		// Vertical acceleration for this frame, PlayerGravity unless fast-down is requested.
		float a = PlayerGravity;
		
        // Fast-down is a one-shot request: the flag is cleared on use, so the stronger gravity
        // lasts one frame unless it is set again.
        if (ShouldFastDown)
        {
            a = PlayerGravityFastDown;
            ShouldFastDown = false;
        }

        if ( HasDeathRotation )
        {
            // Each frame covers 6 percent of the remaining angle toward the death pose, so the
            // turn eases out and its speed depends on the frame rate.
            CharacterModelCacheTransform.rotation = Quaternion.Slerp( CharacterModelCacheTransform.rotation, DeathRotationQuat, 0.06f );
        }

        //当游戏中有FrezPanel的时候，停止人物移动
        if ( Hold || IsDead || GameController.SharedInstance.IsPaused )
        {
            // Dead, held or paused all stop the rest of the update. Only a mine-cart death of type
            // Mine keeps rolling, at 0.61 of run speed along the last track direction.
            if ( IsDead )
            {
                if ( IsJumping )
                {
                    DoResetPlayerPostation();
                }
                else if ( IsOnMineCart && DeathType == DeathTypes.Mine )
                {
                    float vecY = getRunVelocity() * 0.61F;
                    SetPlayerVelocity( vecY, true );
                    // Speed becomes this frame's step, and the position is advanced directly
                    // because the track placement below is skipped.
                    vecY = vecY * Time.deltaTime;
                    currentPosition = currentPosition + vecY * currentDirection;
                    this.transform.position = currentPosition;
                }
            }
            return;
        }
        else
        {

            // Finished level: the listed end states cancel any jump, and the win and
            // coordinate-lose end states then stop the update.
            if (GameLevelMgr.SharedInstance.IsFinshEnd)
            {
                // The Ware states are tested as a range, so this depends on the enum order from
                // WareEndY through WareEnd04.
                if (GameLevelMgr.SharedInstance.GameLeveState == eGameLeveState.eGameLeveState_LoseCoordinateEnd || (GameLevelMgr.SharedInstance.GameLeveState>=eGameLeveState.eGameLeveState_WareEndY && GameLevelMgr.SharedInstance.GameLeveState<=eGameLeveState.eGameLeveState_WareEnd04))
                {
                    if (IsJumping)
                    {
                        DoResetPlayerPostation();
                    }
                }

                // Holds the player still and turns the model 2 degrees a frame around axis. The
                // flag is read before the turn, so from 0 the check first sees 180 after 90 turns,
                // and that frame still turns once more, ending at 182.
                if (IsFubenPlayerRotation)
                {
                    PlayerVelocity = Vector3.zero;
                    GameController.SharedInstance.deltaTimeRunDistance = 0;

                    if (CharacterModelx.transform.localEulerAngles.y >= 180)
                    {
                        IsFubenPlayerRotation = false;
                    }
                    CharacterModelx.transform.Rotate(axis, 2);
                }

                if (GameLevelMgr.SharedInstance.GameLeveState == eGameLeveState.eGameLeveState_WinEnd ||
                    GameLevelMgr.SharedInstance.GameLeveState == eGameLeveState.eGameLeveState_LoseCoordinateEnd)
                {
                    return;
                }
            }

            // Tear state: the player runs at 0.55 of run speed until mTearTime reaches
            // mTotleTearTime. OnFlootFinishBack is then called once as the flag clears.
            if (mIsTeared)
            {
                mTearTime += Time.deltaTime;
                if (mTearTime>=mTotleTearTime)
                {
                    mIsTeared = false;
                    OnFlootFinishBack();
                }

                if (IsJumping)
                {
                    DoResetPlayerPostation();
                }

                float vecY = getRunVelocity() * 0.55F;
                SetPlayerVelocity(vecY, true);
            }

            // The blood display is updated only after the start piece has been handled.
            if (mIsMoveStartPiece)
            {
                UpdataPlayerBlood();
            }

            UpdataDistanceRate();

            // A crash lasts mTotleCrashTime, but its clock is frozen while mJumpCrash is set.
            // Landing clears both flags in the landing block below.
            if (mIsCrash)
            {
                if (!mJumpCrash)
                {
                     mCrashTime += Time.deltaTime;
                }

                if (mCrashTime >= mTotleCrashTime)
                {
                    mIsCrash = false;
                }
            }

            if (mIsBearWoman)
            {
                // Counts down only while positive, so FatWomanBearDown fires once, on the frame
                // the time crosses zero.
                if (mBearFatWomanTime > 0)
                {
                    mBearFatWomanTime -= Time.deltaTime;
                    if (mBearFatWomanTime <= 0)
                        FatWomanBearDown();
                }
            }

            // On a middle mine ledge without boost or invincibility, drifting toward the open side
            // starts a fall death. On a left ledge that is any offset above -0.4; on a right
            // ledge, any offset below 0.4.
            if (OnTrackPiece != null && !HasBoost && !HasInvincibility)
            {
                if (OnTrackPiece.TrackType == TrackPiece.PieceType.kTPMineLedgeLeftMiddle)
                {

                    if (PlayerXOffset > -0.4f)
                    {                        
                        IsOverGround = false;
                        IsOnMineCart = false;
                        doPlayAnimation(AnimType.kDeathFall, false, true, 0.1f);                       
                        StartDeathRotation(false);
                    }
                }
                else if (OnTrackPiece.TrackType == TrackPiece.PieceType.kTPMineLedgeRightMiddle)
                {
                    if (PlayerXOffset < 0.4f)
                    {
                        IsOverGround = false;
                        IsOnMineCart = false;
                        doPlayAnimation(AnimType.kDeathFall, false, true, 0.1f);
                        StartDeathRotation(false);
                    }
                }
            }

            // Delayed stumble and jump: each delay counts down, and the action is called once it
            // reaches zero.
            if (StumbleAfterDelay)
            {
                StumbleDelay -= Time.deltaTime;
                if (StumbleDelay <= 0.0f)
                {
                    Stumble(0);
                }
            }

            if (JumpAfterDelay)
            {
                JumpDelay -= Time.deltaTime;
                if (JumpDelay <= 0.0f)
                {
                    Jump(0);
                }
            }

            // The vacuum effect ends when its duration runs below zero.
            if (HasBonusEffect(BonusItemType.Vacuum))
            {
                VacuumDuration -= Time.deltaTime;
                if (VacuumDuration < 0.0f)
                {
                    ResetBonusTypeEffect(BonusItemType.Vacuum);
                }
            }

            if (HasBonusEffect(BonusItemType.Shield))
            {
                ShieldDuration -= Time.deltaTime;

                // In the last 2 seconds the shield effect shrinks. Size is Lerp(0.2, 0.6,
                // ShieldDuration*0.5), so 2 s gives 0.6, 1 s gives 0.4 and 0 s gives 0.2.
                if (ShieldDuration <= 2.0f)
                {
                    if (playingParticleFX[4] != null)
                    {
                        float size = Mathf.Lerp(0.2f, 0.6f, ShieldDuration * 0.5f);
                        shieldPS.startSize = size;
                    }
                }

                if (ShieldDuration < 0.0f)
                {
                    EndShield(false);
                }
            }

            float alpha = GetAlpha();

            if (HasBonusEffect(BonusItemType.Boost))
            {
                alpha = GetAlpha();
                // Once the remaining boost distance drops under the slow-down distance, the boost
                // trail in slot 3 goes back to the EffectItems pool. Nulling the slot keeps later
                // frames from despawning it again.
                if (BoostDistanceLeft < BonusItemProtoData.SharedInstance.BoostStartSlowDownDistance)
                {
                    SpawnPool pool = PoolManager.Pools["EffectItems"];
                    
                    if(pool != null && playingParticleFX != null && playingParticleFX[3] != null)
                    {
                        pool.Despawn(playingParticleFX[3]);
						playingParticleFX[3] = null;
                    }

                    // A wild boost ends here together with its invincibility, and alpha is
                    // restored to fully visible. A normal boost instead ends through the
                    // invincibility timer below.
                    if (mIsWildBoost)
                    {
                        EndBoost(false);
                        alpha = 1;
                        ResetInvincibility();
                        SetAlpha(alpha);
                        mIsWildBoost = false;
                    }

                    // The boost loop sound is stopped on every frame the boost stays under the
                    // slow-down distance.
                    AudioManager.SharedInstance.StopGameEffectsMusic(AudioManager.Sound_List.BoostLoop);
                }
            }

            if (HasBonusEffect(BonusItemType.Shoe))
            {
                SuperShoeDuration -= Time.deltaTime;
                if (SuperShoeDuration < 0.0f)
                {
                    ResetBonusTypeEffect(BonusItemType.Shoe);
                }
            }

            // The power glow blinks at 1 while two or more of vacuum, shield and boost are active,
            // or while a single one still has time left. It blinks at 2 when a single one is near
            // its end (shield or vacuum under 2 s, boost at or past the slow-down distance), or
            // when none of the three flags is set.
            if (GameController.SharedInstance.IsPowerActive())
            {
                float speed = 2;
                if ((mbBonusTypeVacuumEffect&&mbBonusTypeShieldEffect)||(mbBonusTypeVacuumEffect&&mbBonusTypeBoostEffect) || (mbBonusTypeShieldEffect && mbBonusTypeBoostEffect))
                {
                    speed = 1;
                }
                else if (mbBonusTypeBoostEffect)
                {
                    if (BoostDistanceLeft > BonusItemProtoData.SharedInstance.BoostStartSlowDownDistance)
                        speed = 1;
                }
                else if (mbBonusTypeShieldEffect)
                {
                    if (ShieldDuration > 2.0f)
                        speed = 1;
                }else if (mbBonusTypeVacuumEffect)
                {
                    if ( VacuumDuration > 2.0f)
                        speed = 1;
                }
               
                UIManager.SharedInstance.SetPowerGlowBlinkSpeed(speed);
            }

            if (HasInvincibility)
            {
                // Invincibility time drains only when there is no boost or the boost is already
                // slowing down, so a full-speed boost holds it.
                if (!HasBoost || (HasBoost && BoostDistanceLeft < BonusItemProtoData.SharedInstance.BoostStartSlowDownDistance))
                {
                    InvincibilityTimeLeft -= Time.deltaTime;
                }

                // Under 4 seconds the player blinks: alpha steps 0.1 per frame and reverses at 0
                // and 1, e.g. 1.0, 0.9, ... 0.0, 0.1. The value is written by SetAlpha only when
                // no wild boost is active.
                if (InvincibilityTimeLeft < 4.0f)
                {
                    alpha = GetAlpha();
                    if (alpha >= 1.0f)
                    {
                        slepDir = -1;
                        alpha = 1.0f;
                    }
                    else if (alpha <= 0.0f)
                    {
                        slepDir = 1;
                        alpha = 0.0f;
                    }

                    float step = 0.1f;
                    alpha += slepDir * step;
                }

                // With under a second of invincibility left, a normal boost ends with its end
                // sound, leaving the last second as plain invincibility.
                if (InvincibilityTimeLeft < 1.0f && HasBoost && !mIsWildBoost)
                {
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.BoostEnd, false);
                    EndBoost(true);                  
                    
                }

                // At zero, visibility is restored to full and invincibility is reset.
                if (InvincibilityTimeLeft < 0.0f && !mIsWildBoost)
                {
                    alpha = 1.0f;
                    ResetInvincibility();
                }

                if (!mIsWildBoost)
                {
                    SetAlpha(alpha);
                }
            }

			// Copied again after the blink alpha has been set, so the Monkey's material follows
			// this frame's colour.
			if(GameController.SharedInstance != null
			&&GameController.SharedInstance.Monkey != null
			&& GameController.SharedInstance.Monkey.mainRender != null
				)
			{
				GameController.SharedInstance.Monkey.mainRender.sharedMaterial.color = RenderObject.material.color;
			}

			TimeSinceLastPowerup += Time.deltaTime;

            // IsOnGround still holds the previous frame's value here, so gravity is doubled
            // whenever the player was airborne last frame.
            if (!IsOnGround)
            {
                a *= 2.0f;
            }


            // Force is an impulse: it is added once, scaled by the frame time, and then cleared.
            if (HasForce)
            {
                PlayerVelocity += PlayerForce * Time.deltaTime;

                doResetForce();
            }

            // Saved before any movement; compared with newPlayerY further down to tell rising from
            // falling.
            PreviousLocation = this.transform.position;

            if ( !mIsCancelGravity )
            {
                // Velocity is updated before position, so this frame's gravity already affects
                // this frame's height.
                CurrentJumpVelocity += a * Time.deltaTime;

                // During a long bounce the descent is held off. Once velocity turns downward,
                // FlyDistanceTraveled is spent by the distance run this frame, and while any is
                // left, vertical speed is zeroed and horizontal speed set to FlyHorizontalSpeed.
                // On the frame it goes negative, Fly03 plays once, because previousFlyDistance is
                // still positive then.
                if ( IsLongBounce && CurrentJumpVelocity <= 0.0f )
                {
                    float previousFlyDistance = FlyDistanceTraveled;
                    FlyDistanceTraveled -= GameController.SharedInstance.deltaTimeRunDistance;

                    if ( FlyDistanceTraveled >= 0.0f )
                    {
                        SetPlayerVelocity( FlyHorizontalSpeed, false );
                        CurrentJumpVelocity = 0.0f;
                    }
                    else if ( previousFlyDistance > 0 )
                    {
                        doPlayAnimation( AnimType.kMyJump_Fly03, false, false, 0.1f );
                    }
                }

                newPlayerY = this.transform.position.y;
                // newPlayerY starts from the current transform height, so the track offset added
                // below is a change in height, not an absolute height.
                newPlayerY += CurrentJumpVelocity * Time.deltaTime;

            }
            else
            {
                // With gravity cancelled, height is frozen for the time needed to cross MaxOffsetX
                // at the lateral speed; e.g. an offset of 2 at speed 10 gives 0.2 s. Adding one
                // more frame time in the test ends the freeze a frame early. The jump velocity is
                // then zeroed, so gravity restarts from rest.
                float movespeed = getCurrentLeftRightMoveSpeed();
                float time = MaxOffsetX / movespeed;
                mCancelGravityTime += Time.deltaTime;

                if ( mCancelGravityTime + Time.deltaTime >= time )
                {
                    mIsCancelGravity = false;
                    CurrentJumpVelocity = 0f;
                }
                else
                {
                    newPlayerY = this.transform.position.y;
                }

            }

            // 检测崩溃而添加
            if ( OnTrackPiece == null )
            {
                // Without a piece the player cannot be placed, so a new one is picked from the
                // track root first.
                ChooseNextTrackPiece( GameController.SharedInstance.trackRoot );
            }
            // 检测崩溃而添加

            float percent = 0;

            if (OnTrackPiece != null)
            {
                // oldPositionY keeps last frame's track height, so its difference to the new
                // height is how far the track moved vertically under the player.
                float oldPositionY = currentPosition.y;
                if (!GameCamera.SharedInstance.mIsNewCamera)
                {
                    //计算当前帧 行走路线在路上的坐标
                    percent = CalcPointAlongTrackPiece(OnTrackPiece, currentPosition.y, out currentPosition, out currentDirection);
                }
                else
                {
                     // With the new camera, early frames only run MoveStartTrackPiece and
                     // ChangeScale and then return, skipping landing and lateral movement until
                     // mIsMoveStartPiece is set.
                     if (!mIsMoveStartPiece)
                    {
                        MoveStartTrackPiece();
						ChangeScale();
                        return;                       
                    }
                     //计算当前帧 行走路线在路上的坐标
                     percent = CalcPointAlongTrackPiece(OnTrackPiece, currentPosition.y, out currentPosition, out currentDirection);
                }
               

                // 自动转弯
                if (autoTurn && currentDirection.sqrMagnitude > float.Epsilon)
                {
                    // The zero-length check keeps forward from being set to an undefined
                    // direction. Run velocity is refreshed from the new direction, except in a
                    // long bounce, which keeps FlyHorizontalSpeed.
                    this.transform.forward = currentDirection;
                    if (!IsLongBounce)
                    {
                        // 根据实际的路点方向矢量设置跑动速度
                        SetPlayerVelocity(getRunVelocity(), false);
                    }
                }

                float newPositionY = currentPosition.y;

                // On three-lane pieces the height comes from a lane-aware lookup using the aim
                // lane. The joint fields are updated by reference and carried into the next frame.
                if (OnTrackPiece.mIsCalculateThreeMove)
                {
                    GameModeSubwayRoad tmp = GameController.SharedInstance.CurrentPlayerAimLocation;
                    newPositionY = TrackPiece.GetTrackByTrackPieceHeight(currentPosition, OnTrackPiece, tmp, ref mJointOffsetY, ref mJointEndY, ref mIsJoint);
                }


                // A drop of one unit or more between frames starts camera smoothing. A jumping
                // player keeps its own height through IsSmoothJumpingThree; otherwise DownHillPath
                // runs. oldPositionY is then set to the new height so the drop is not added to the
                // player's height below.
                if (oldPositionY - newPositionY >= 1)
                {
                    IsSmoothCamera = true;
                    if (IsJumping)
                    {
                        IsSmoothJumpingThree = true;
                    }
                    else
                    {
                        DownHillPath();
                    }

                    oldPositionY = newPositionY;
                }
                currentPosition.y = newPositionY;
                tempVec3 = currentPosition;
                
                // Airborne height is newPlayerY plus the track's vertical change this frame, so
                // the player rides slopes. mFixedPositionYBySecondFloor is a one-frame correction
                // that is consumed here.
                if (IsAffectedByGravity())
                {
                    tempVec3.y = newPlayerY;
                    if (!IsSmoothJumpingThree)
                    {
                        tempVec3.y += currentPosition.y - oldPositionY;
                    }
                    tempVec3.y += mFixedPositionYBySecondFloor;
                    mFixedPositionYBySecondFloor = 0;
                }

                this.transform.position = tempVec3;

            }

            bool previousIsOnGround = IsOnGround;

            // These are conditions for "landing" on the ground
            //if this is not written this way, long jumps will not work.
            if (IsOverGround)
            {
                // Three ways to land, since && binds before ||: not falling and at or below the
                // track; not falling, not jumping or on a wire, and within 3 units above the
                // track, which keeps the player snapped to it; or falling and between the track
                // and 6 units under it.
                if (!IsFalling &&  newPlayerY <= currentPosition.y ||
                    !IsFalling &&  ( !IsJumping || IsHangingFromWire  ) && newPlayerY <= currentPosition.y + 3 ||//is hanging from wire
                    IsFalling &&  newPlayerY <= currentPosition.y &&  newPlayerY >= currentPosition.y - 6.0f)
                {
                    bool isOnGround = true;
                    // A jump landing on a ledge more than 0.1 off the safe side is not a landing.
                    // Left of centre on right or centre ledges, or right of centre on left or
                    // centre ledges, starts the fall death.
                    if (OnTrackPiece.IsLedge() && IsJumping && !HasInvincibility)
                    {
                        if (PlayerXOffset < -0.1f && (TrackBuilder.SharedInstance.IsAnyRightLedgeType(OnTrackPiece.TrackType) || TrackBuilder.SharedInstance.IsAnyCenterLedgeType(OnTrackPiece.TrackType)))
                        {
                            isOnGround = false;
                            StartDeathRotation(false);
                        }
                        else if (PlayerXOffset > 0.1f && (TrackBuilder.SharedInstance.IsAnyLeftLedgeType(OnTrackPiece.TrackType) || TrackBuilder.SharedInstance.IsAnyCenterLedgeType(OnTrackPiece.TrackType)))
                        {
                            isOnGround = false;
                            StartDeathRotation(false);
                        }
                    }

                    if (isOnGround)
                    {
                        // Landing from a jump, or a boosted or invincible player on a wire, clears
                        // the jump state and picks the landing animation. That is zipline idle,
                        // mine-cart idle set to its midpoint, or on foot a run animation once the
                        // swing window is over.
                        if (IsJumping || ((HasBoost && IsHangingFromWire) || (HasInvincibility && IsHangingFromWire)))
                        {
                            mIsBounce = false;
                            IsJumping = false;
                            mIsControlGravity = true;
                            ResetLongBounceData();

                            if (IsHangingFromWire)
                            {
                                doPlayAnimation(AnimType.kZiplineIdle, false, false, 0.1f);
                            }
                            else if (IsOnMineCart)
                            {
                                if (IsSliding && !IsDucking)
                                {
                                    StopSliding();
                                }

                                doPlayAnimation(AnimType.kMinecartIdle, false, true , 0.1f);
                                doPauseAnimation( false );
                                doSetAnimationTime( 0.5f );
                            }
                            else
                            {
                                if (jumpForLeftRightTime<=0)
                                {
                                    // A crash taken mid-jump ends on landing: both crash flags
                                    // clear and the roll plays before the run.
                                    if (mJumpCrash)
                                    {
                                        mJumpCrash = false;
                                        mIsCrash = false;
                                        doPlayAnimation(AnimType.kMyJumpCrashOnGroundRoll, false, true, 0.1f);
                                        doPlayAnimation(AnimType.kMyRun, true, true, 0.1f);
                                    }
                                    else if (!IsDead && !mIsBearWoman)
                                    {
                                        doPlayAnimation(AnimType.kMyRun, false, true, 0.1f);
                                    }
                                   
                                }
                               
                                SpawnPlayerParticleEffectEx(EffectPosition.Land, PlayerParticleEffect.DustLand, 1);
                                // Cleared so an old water hit does not decide the death type of a
                                // later fall.
                                lastCollidedLayer = 0;
                            }
                        }

                        // Every landing snaps the player to the track point and zeroes vertical
                        // speed, and AllowJump2 is re-armed for the next jump.
                        this.transform.position = currentPosition;
                        newPlayerY = currentPosition.y;
                        CurrentJumpVelocity = 0.0f;
                        IsOnGround = true;
                        IsSmoothJumpingThree = false;
                        IsSmoothCamera = false;
                        AllowJump2 = true;

                        // Until the bull guide is complete, landing ends any guided bull jump.
                        if (!GameProfile.SharedInstance.IsGuideBullComplete)
                        {
                            if (IsGuidingBullJump)
                            {
                                IsGuidingBullJump = false;
                            }
                            if (BullMgr.IsGuiding)
                            {
                                BullMgr.IsGuiding = false;
                            }
                        }
                    }

                }
            }
            else
            {
                IsOnGround = false;
            }

            if (IsHangingFromWire && !IsJumping)
            {
                
                // On a wire the model hangs from a pivot 3.8 above the track and rolls 45 degrees
                // per unit of offset change; e.g. an offset going from 0 to 0.5 rolls 22.5
                // degrees. lastZiplineRotation briefly holds the change before the new offset is
                // stored. An offset of about zero applies no roll and leaves the stored value.
                float roatation = PlayerXOffset;                

                this.transform.position = currentPosition;

                
                if (CharacterModelCacheTransform != null)
                {
                    // rotate around the pivot point
                    
                    Vector3 pivot = currentPosition;
                    pivot.y += 3.8f;
                    if (lastZiplineRotation != roatation)
                    {
                        if (roatation > float.Epsilon || roatation < -float.Epsilon )
                        {
                            lastZiplineRotation = (roatation - lastZiplineRotation);
                            pivot = currentPosition;
                            pivot.y += 3.8f;
                            CharacterModelCacheTransform.RotateAround(pivot, CharacterModelCacheTransform.forward, 45f * lastZiplineRotation);

                            lastZiplineRotation = roatation;
                        }
                    }

                    // The model is then shifted by the pivot minus the midpoint of the hands,
                    // which puts the hands on the pivot, and the collider centre follows the
                    // model.
                    Vector3 shoulder = CharacterLHand.position;
                    shoulder += CharacterRHand.position;
                    shoulder *= 0.5f;

                    pivot -= shoulder;

                    shoulder = CharacterModelCacheTransform.position;
                    shoulder += pivot;
                    CharacterModelCacheTransform.position = shoulder;

                    PlayerCollider.center = CharacterModelCacheTransform.localPosition;
                   
                }
                
            }

            // Minecart Animation
            if (IsOnMineCart)
            {
                // The mine cart shares lastZiplineRotation with the wire. Outside ±0.1 the model
                // tilts -22 degrees per unit of offset change about the back wheel on that side;
                // within ±0.1 its local pose is reset.
                if (PlayerXOffset < -0.1f || PlayerXOffset > 0.1F)
                {
                    if (lastZiplineRotation != PlayerXOffset)
                    {
                        lastZiplineRotation = (PlayerXOffset - lastZiplineRotation);
                        if (PlayerXOffset < -0.1f)
                        {
                            CharacterModelCacheTransform.RotateAround(MineWheelBackLeft.position, CharacterModelCacheTransform.forward, -22.0f * lastZiplineRotation);
                        }
                        else
                        {
                            CharacterModelCacheTransform.RotateAround(MineWheelBackRight.position, CharacterModelCacheTransform.forward, -22.0f * lastZiplineRotation);
                        }
                        lastZiplineRotation = PlayerXOffset;
                    }
                }
                else
                {
                    CharacterModelCacheTransform.localPosition = Vector3.zero;
                    CharacterModelCacheTransform.localRotation = Quaternion.identity;
                }

            }

            // Keeps the heading horizontal while jumping or on stairs, so a sloped path does not
            // pitch the player.
            if ( IsJumping || OnTrackPiece.IsStairs() )
            {
                tempVec3 = this.transform.forward;
                tempVec3.y = 0;

                this.transform.forward = tempVec3;
            }

            if(!IsFalling && !IsOnMineCart)
            {
                // Lateral step for this frame: the player's offset from the track point, with
                // height ignored, is projected onto the player's right vector.
                Vector3 vec3 = this.transform.right;//为了解决一个机型坐标不统一  这里右向量要通过计算得到
                tempVec3 = this.transform.position;
                tempVec3.y = currentPosition.y;
                tempVec3 -= currentPosition;

                GameController gameController = GameController.SharedInstance;
                if ( gameController.CurrentGameMode == GameMode.Normal )
                {
                    // Normal mode steers toward PlayerXOffset*0.85: the step is the target minus
                    // the current offset, scaled by 1.2 at the end.
                    distanceAlongRight = Vector3.Dot(vec3, tempVec3);
                    distanceAlongRight = PlayerXOffset * 0.85f - distanceAlongRight;

                    // On a zipline the step fades by segment. Segment 0 goes from full to 0.75 of
                    // it, segment 1 from 0.25 to 0, and the last two segments from 0 to 0.5 and
                    // then 0.5 to full. Other segments, and any segment past 1 while hanging, get
                    // zero.
                    if (OnTrackPiece.IsAZipLine)
                    {
                        if (currentSegment == 0)
                        {
                            distanceAlongRight = Mathf.Lerp(distanceAlongRight, distanceAlongRight * 0.5f, percent * 0.5f);
                        }
                        else if (currentSegment == 1)
                        {
                            distanceAlongRight = Mathf.Lerp(distanceAlongRight * 0.5f, 0, 0.5f + percent * 0.5f);
                        }
                        else if (currentSegment > 1 && !IsHangingFromWire)
                        {
                            if (currentSegment == OnTrackPiece.GeneratedPath.Count - 2)
                            {
                                distanceAlongRight = Mathf.Lerp(0, distanceAlongRight * 0.5f, percent);
                            }
                            else if (currentSegment == OnTrackPiece.GeneratedPath.Count - 1)
                            {
                                distanceAlongRight = Mathf.Lerp(distanceAlongRight * 0.5f, distanceAlongRight, percent);
                            }
                            else
                            {
                                distanceAlongRight = 0;
                            }
                        }
                        else
                        {
                            distanceAlongRight = 0;
                        }
                    }

                    distanceAlongRight = distanceAlongRight * 1.2f;
                }
				else if ( gameController.CurrentGameMode == GameMode.Subway )
                {
                     // Subway mode keeps distanceAlongRight as the lane offset and moves it toward
                     // -1.7, 0 or MaxOffsetX at movespeed per second, clamping at the target so it
                     // never overshoots. The call also refreshes the swing direction that the top
                     // of Update reads on the next frame.
                     float movespeed = getCurrentLeftRightMoveSpeed();
					
                    switch (gameController.CurrentPlayerAimLocation)
                    {
                        case GameModeSubwayRoad.Left:
                            {
                                //移动的时候
                                if (distanceAlongRight > -1.7f)
                                {
                                    // E.g. at movespeed 10 with 0.02 s frames the offset moves 0.2
                                    // per frame, so from 0 it reaches -1.7 in 9 frames, with the
                                    // last step clamped.
                                    distanceAlongRight = distanceAlongRight - Time.deltaTime * movespeed;
                                    if (distanceAlongRight <= -1.7f)
                                    {
                                        distanceAlongRight = -1.7f;
                                    }
                                }
                                else if (distanceAlongRight < -1.7f)
                                {
                                    distanceAlongRight = distanceAlongRight + Time.deltaTime * movespeed;
                                    if (distanceAlongRight >= -1.7f)
                                    {
                                        distanceAlongRight = -1.7f;
                                    }
                                }
                                //移动的時候 END
                            }
                            break;
                        case GameModeSubwayRoad.Middle:
                            {
                                //移动的时候
                                if (distanceAlongRight > 0)
                                {
                                    distanceAlongRight = distanceAlongRight - Time.deltaTime * movespeed;
                                    if (distanceAlongRight <= 0)
                                    {
                                        distanceAlongRight = 0;
                                    }
                                }
                                else if (distanceAlongRight < 0)
                                {
                                    distanceAlongRight = distanceAlongRight + Time.deltaTime * movespeed;
                                    if (distanceAlongRight >= 0)
                                    {
                                        distanceAlongRight = 0;
                                    }
                                }
                                //移动的時候 END
                            }
                            break;
                        case GameModeSubwayRoad.Right:
                            {
                                //移动的时候
                                if (distanceAlongRight < MaxOffsetX)
                                {
                                    distanceAlongRight = distanceAlongRight + Time.deltaTime * movespeed;
                                    if (distanceAlongRight >= MaxOffsetX)
                                    {
                                        distanceAlongRight = MaxOffsetX;
                                    }
                                }
                                else if (distanceAlongRight > MaxOffsetX)
                                {
                                    distanceAlongRight = distanceAlongRight - Time.deltaTime * movespeed;
                                    if (distanceAlongRight <= MaxOffsetX)
                                    {
                                        distanceAlongRight = MaxOffsetX;
                                    }
                                }
                                //移动的時候 END
                            }
                            break;
                    }
                }

                // Translate defaults to local space, so the step is along the player's own right.
                this.transform.Translate(Vector3.right * distanceAlongRight);
            }

            

            // Being below the track and not on a cart counts as falling, and the timer starts at
            // zero on the first such frame. After 0.25 s the hurt sound is requested on each
            // frame, and after 0.5 s the fall check below kills the player.
            if (newPlayerY < currentPosition.y && !IsOnMineCart)
            {
                TimeSinceFallStart += Time.deltaTime;

                if (!IsFalling)
                {
                    TimeSinceFallStart = 0.0f;
                    IsFalling = true;
                }
                
                if (TimeSinceFallStart > 0.25 && AudioManager.SharedInstance != null)
                {
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.hurt_male, false);
                }
            }
            else
            {
                // Leaving a fall returns the player to the run animation.
                if (IsFalling)
                {
                    doPlayAnimation(AnimType.kMyRun, false, true, 0.1f);
                }
                IsFalling = false;
            }

            if (IsJumping)
            {
                // Rising or falling is judged against the height saved before this frame's
                // movement.
                if (newPlayerY > PreviousLocation.y)
                {
                    IsJumpingUpPhase = true;
                }
                else
                {
                    IsJumpingUpPhase = false;
                }
            }

            // A slide ends after SlideDuration. Otherwise a grounded player's collider is reset to
            // the running size: centre height 0.6, radius 0.44.
            if (IsSliding)
            {
                TimeSinceSlideStart += Time.deltaTime;
                if (TimeSinceSlideStart >= SlideDuration)
                {
                    StopSliding();
                }
            }
            else if ( PlayerCollider != null && IsOnGround )
            {
                tempVec3 = PlayerCollider.center;
                tempVec3.y = 0.6f;
                PlayerCollider.radius = 0.44f;
                PlayerCollider.center = tempVec3;
            }

            // The first grounded frame after being airborne restarts the run, unless the player is
            // stumbling, sliding, on a zipline or on a cart.
            if (IsOnGround && previousIsOnGround == false && !IsStumbling && !IsSliding && !IsOnAZipline() && !IsOnMineCart)
            {
                doPlayAnimation(AnimType.kMyRun, false, true, 0.1f);
            }

            if (IsStumbling)
            {
                TimeSinceStumbleStart += Time.deltaTime;
                if (TimeSinceStumbleStart > StumbleDuration)
                {
                    IsStumbling = false;
                }
            }

            StumbleKillTimer += Time.deltaTime;

            //这里面做死亡判断 是否掉下去死亡
            if (IsFalling && TimeSinceFallStart > 0.5f)
            {
                // Death type: ledge pieces give MineLedge or Ledge, a last hit on the water layer
                // gives WaterFall, and anything else is a plain Fall. lastCollidedLayer is
                // compared with the mask value as a raw number.
                DeathTypes type = DeathTypes.Fall;

                if(OnTrackPiece)
                {
                    if(OnTrackPiece.IsLedge())
                    {
                        if (OnTrackPiece.IsMine())
                        {
                            type = DeathTypes.MineLedge;
                        }
                        else
                        {
                            type = DeathTypes.Ledge;
                        }

                    }
                    else if((int)lastCollidedLayer == WaterColliderLayerMask.value)
                    {
                        type = DeathTypes.WaterFall;
                    }
                }              

                Kill(type, "WangXiaoMing", false);                              
            }

            doAdjustAnimationSpeed();

            timeSinceLastCountRefesh += Time.deltaTime;

            // Turns and obstacles are counted once per new piece entered, and both counts reset
            // every 30 seconds.
            if (LastTrackPiece != OnTrackPiece)
            {
                LastTrackPiece = OnTrackPiece;

                if (OnTrackPiece.IsTurn())
                    turnCount++;

                if (OnTrackPiece.IsObstacle())
                    obstacleCount++;
            }
            if (timeSinceLastCountRefesh >= 30)
            {
                turnCount = 0;
                obstacleCount = 0;
                timeSinceLastCountRefesh = 0;
            }

            if (BlobShadow != null && GameController.SharedInstance != null)
            {
                // The blob shadow shows only when projected shadows are off and the player is not
                // on a wire, dead or falling. Its local height puts it 0.075 above the track under
                // the player, so 2 units up in a jump gives -1.925.
                bool visible = !IsHangingFromWire && !IsDead && !IsFalling && !GameController.SharedInstance.projectedShadowsEnabled();
                NGUITools.SetActive(BlobShadow.gameObject, visible);
                
                if (visible)
                {
                    tempVec3 = Vector3.zero;
                    float posSet = currentPosition.y - this.transform.position.y;
                    tempVec3.y = 0.075f + posSet;
                    
                    BlobShadow.localPosition = tempVec3;
                    BlobShadow.forward = currentDirection;
                }
            }

            // The coin collection point sits 0.5 above the model, 0.25 above it on a zipline, or
            // at the head on a mine cart.
            float coinyoffset = 0.5f;
            if (IsOnMineCart)
            {
                coinyoffset = 0;
            }
            else if (OnTrackPiece != null && OnTrackPiece.IsAZipLine)
            {
                coinyoffset = 0.25f;
            }
            // Vector3.up with y overwritten is simply (0, offset, 0).
            positionForCoinCollection = Vector3.up;
            positionForCoinCollection.y = coinyoffset;
            if (IsOnMineCart && CharacterHead != null)
            {
                positionForCoinCollection += CharacterHead.position;
            }
            else
            {
                positionForCoinCollection += CharacterModelCacheTransform.position;
            }

            //近景远处金币可能会跳跃一下，改为每一帧计算
            timeToReCalcCoinCollectScreenPosition--;
            // The point is taken to screen space with the game camera and back to world space with
            // the UI camera, giving a target in UI space; the old and new UI use different camera
            // pairs. It is computed only while the counter stays above zero after being
            // decremented.
            if (timeToReCalcCoinCollectScreenPosition > 0)
            {
                if (GameController.SharedInstance.IsStartOldUI)
                {
                    coinCollectScreenPosition = UIManager.SharedInstance.inGameVC.MainGameCamera.WorldToScreenPoint(positionForCoinCollection);
                    coinCollectScreenPosition = UIManager.SharedInstance.inGameVC.myCamera.ScreenToWorldPoint(coinCollectScreenPosition);
                }
                else
                {
                    coinCollectScreenPosition = GameCamera.SharedInstance.mMainCamera.WorldToScreenPoint(positionForCoinCollection);
                    coinCollectScreenPosition = UIDialogMgr.Instance.mUICamer.ScreenToWorldPoint(coinCollectScreenPosition);
                }
            }
            // A one-second countdown that wraps back to 1.
            doHandleInterval -= Time.deltaTime;
            if (doHandleInterval <= 0)
            {
                doHandleInterval = 1;
            }

            doUpdateHighSpeedRun();

            IngameUIMgr.Instance.UpdataPlayerBlood();

            // offsetY lifts the player, decaying 6 units per second unless isOffestY holds it;
            // e.g. 0.6 is gone in 0.1 s. The lift uses the decremented value, which on the last
            // frame can be slightly below zero, and it is skipped while jumping.
            if (offsetY > 0)
            {
                if (!isOffestY)
                {
                    offsetY -= 6 * Time.deltaTime;
                }

                if (!IsJumping)
                {
                    gameObject.transform.Translate(Vector3.up * offsetY);
                }
            }
        }
    }


    /// <summary>
    /// Returns false only when jumping with a world x exactly equal to MaxOffsetX, -1.7 or 0,
    /// compared as floats; every other state returns true.
    /// </summary>
    private bool isLeftRightMove()
    {
        bool isLeftRightMove = (CachedTransform.position.x == MaxOffsetX || CachedTransform.position.x == -1.7f || CachedTransform.position.x == 0) && IsJumping;

        return !isLeftRightMove;
    }

    /// <summary>
    /// Returns FlyVerticalSpeed in every case; its other work is setting CurrentTransferDir and
    /// CurrentTransferDirEffect. For example, target Middle with distanceAlongRight 0.5 sets Left
    /// and an effect of 0.25. Outside Subway mode the direction is None and the effect is 0.
    /// </summary>
    private float getCurrentLeftRightMoveSpeed()
    {
        
        CurrentTransferDir = TransferDirection.None;
        GameController gameController = GameController.SharedInstance;
        float vec3X = 0;
        if (gameController.CurrentGameMode == GameMode.Subway)
        {
             switch (gameController.CurrentPlayerAimLocation)
                    {
                        case GameModeSubwayRoad.Left:
                            {
                                CurrentTransferDir = TransferDirection.Left;
                                if (distanceAlongRight > -1.7f)
                                {
                                    vec3X = distanceAlongRight + MaxOffsetX;
                                }
                                else if (distanceAlongRight < -1.7f)
                                {
                                    vec3X = -distanceAlongRight - MaxOffsetX;
                                }
                                else
                                {
                                    CurrentTransferDir = TransferDirection.None;
                                }
                            }
                            break;
                        case GameModeSubwayRoad.Middle:
                            {
                                if (distanceAlongRight > 0)
                                {
                                    CurrentTransferDir = TransferDirection.Left;
                                    vec3X = distanceAlongRight;
                                }
                                else if (distanceAlongRight < 0)
                                {
                                    CurrentTransferDir = TransferDirection.Right;
                                    vec3X = -distanceAlongRight;
                                }
                                else
                                {
                                    CurrentTransferDir = TransferDirection.None;
                                }
                            }
                            break;
                        case GameModeSubwayRoad.Right:
                            {
                                if (distanceAlongRight < MaxOffsetX)
                                {
                                    CurrentTransferDir = TransferDirection.Right;
                                    vec3X = MaxOffsetX - distanceAlongRight;
                                }
                                else if (distanceAlongRight > MaxOffsetX)
                                {
                                    CurrentTransferDir = TransferDirection.Left;
                                    vec3X = distanceAlongRight;
                                }
                                else
                                {
                                    CurrentTransferDir = TransferDirection.None;
                                }
                            }
                            break;
                    }
        }
         // Squaring makes the swing grow quickly with distance: 1 unit left gives 12 degrees of
         // yaw, while 0.3 gives about 1.1.
         vec3X = vec3X * vec3X;
         CurrentTransferDirEffect = vec3X;
         float movespeed = FlyVerticalSpeed;

         return movespeed;
     }
}
#endregion
