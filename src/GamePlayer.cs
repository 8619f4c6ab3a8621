/*
 * Drives per-frame health drain, resurrection refill, distance-tiered speed and drain rates, and
 * one vertical step of a jump-pad launch. UpdataDistanceRate truncates the distance traveled and,
 * whenever it falls outside the current inclusive [min, max] band, calls the matching chooser.
 * That chooser reads the config entry at its current index, stores the new band, rate or speed,
 * and advances the index. An end flag read from config stops further tiers, and the three reset
 * methods zero the bands, indexes and flags so tiers start again from index 0. UpdataPlayerBlood
 * turns accumulated distance into whole health points.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家类
/// </summary>
public partial class GamePlayer : MonoBehaviour
{
    #region 角色自动掉血相关

    #region 关卡

    /// <summary>
    /// Either refills health while resurrecting or drains it, unless an exemption holds. Each
    /// branch adds run distance to its own accumulator and truncates it into whole HP. It resets
    /// the accumulator only after at least 1 HP is applied, so small per-frame distances add up
    /// instead of being lost.
    /// </summary>
    private void UpdataPlayerBlood()
    {
        if (mIsResurrect)
        {
            //计算复活血量
            mResurrectRunDistance += GameController.SharedInstance.deltaTimeRunDistance;

            // Refill grows with distance since the last payout: DropHp is the amount owed for that
            // distance (5 per distance unit), e.g. 3.2 units gives 16, and the int cast drops the
            // fraction.
            int DropHp = (int)(mResurrectRunDistance * 5);
            //恢复血
            if (mResurrectAddBlood - DropHp <= 0 || mPlayerCurrentBlood + DropHp >= mPlayerMaxBlood)
            {
                // Resurrection ends once the remaining refill pool can't cover this payout, or
                // once the payout would reach max health.
                IngameUIMgr.Instance.mIngameMainUI.setBloodCircleEffectState(false);

                mIsResurrect = false;
                // The final payout is the whole remaining pool instead of DropHp, so the total
                // refill equals the pool. For example, pool 10 with DropHp 16 adds 10. If health
                // would pass the max, the clamp below trims it.
                DropHp = mResurrectAddBlood;
                mResurrectAddBlood = 0;
                GuidTipUI.bHaveBeenTip = false;
            }
            else
            {
                // The pool shrinks by each payout. Distance resets only when at least 1 HP was
                // paid, so 0.1 units keeps accumulating until about 0.2 yields 1 HP.
                mResurrectAddBlood -= DropHp;
                if (DropHp >= 1)
                    mResurrectRunDistance = 0;
            }

            // Applies the refill and caps it at max health, then refreshes the health UI on every
            // resurrecting frame.
            mPlayerCurrentBlood += DropHp;
            if (mPlayerCurrentBlood >= mPlayerMaxBlood)
                mPlayerCurrentBlood = mPlayerMaxBlood;

            IngameUIMgr.Instance.UpdataPlayerBlood();
        }
        else if (HasBoost || SuperShoeDuration > 0.0f || IsLongBounce || mbIsFinalSprinting 
            || GameLevelMgr.SharedInstance.IsFinshEnd || !NPCPlayer.IsDropHp() 
            || !TearYouNPCPlayer.IsDropHp() || isQuizStartCollisionWentThrough
            || mIsThreeRoadNotShedHp)
        {
            // Any of these states skips draining entirely. The drain accumulator is not advanced
            // on those frames, so distance run during them never costs health later.
            return;
        }
        else
        {
            mDropRunDistance += GameController.SharedInstance.deltaTimeRunDistance;

            //本次扣的血量
            int DropHp = (int)((mDropHpRate + mExtraDropHpRate) * mDropRunDistance);
            // Special-track distance is counted only while the flag is set, and it does not affect
            // the drain amount.
            if (mIsExtraAddDiffHpRate)
                mSpecialTrackDistance += GameController.SharedInstance.deltaTimeRunDistance;
            if (DropHp >= 1)
            {
                mDropRunDistance = 0;
                mPlayerCurrentBlood -= DropHp;
                // Only health pushed below zero takes this branch. Health is clamped to 0, the UI
                // is refreshed, the obstacle is cleared with argument 2, and the player is killed
                // as a Fall. Landing exactly on 0 does not enter this branch.
                if (mPlayerCurrentBlood < 0)
                {
                    mPlayerCurrentBlood = 0;
                    IngameUIMgr.Instance.UpdataPlayerBlood();
                    //移除空气墙,以免造成不必要的Debug
                    ClearObstacle(2);
                    //如果没有血了，会导致死亡，可又没有捡到道具，所以有一个断崖死这种说法
                    Kill(DeathTypes.Fall, "WangLiHua");
                }

                if (mIsStatistics)
                {
                    // While statistics are on, each applied drain is added to the running total.
                    mStatisticsStartDistanceSubePhy += DropHp;
                }
            }
            // The low-health tip opens at 200 HP or less while the flag is unset. The resurrection
            // branch clears the flag, so the tip can appear again after a revival.
            if (!GuidTipUI.bHaveBeenTip)
            {
                if (mPlayerCurrentBlood <= 200)
                {
                    IngameUIMgr.Instance.OpenSpecialTipUI(eSpecialTip.eSpecialTip_Eney);
                }
            }

            // The blood warning effect shows only for health in (0, 200]. It is closed at 0 and
            // above 200.
            if (mPlayerCurrentBlood > 0 && mPlayerCurrentBlood <= 200)
                IngameUIMgr.Instance.ShowBloodTipEffect();
            else
                IngameUIMgr.Instance.CloseBloodTipEffect();
        }
    }
    #endregion
    //选择无尽模式的速度提升
    private void ChooseEndlessNextSpeed()
    {
        // Runs only in Endless and Boss modes. It reads the EndlessSpeed config row at the current
        // index, stores the speed band and stage, advances the index and applies the stage as max
        // run velocity. Once an entry's bEndless is true, later calls return early and the last
        // stage stays.
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless || GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
        {
            if (mIsEndlessMaxSpeed)
            {
                return;
            }
            else
            {
                Dictionary<int, TrackDistanceRateConfigData> trackDisRateDict = LoadConfigMgr.Instance.mDicTrackDistanceRateConfigData;
                TrackDistanceRateConfigData currentTrackDistanceData = null;
                if (trackDisRateDict.TryGetValue((int)(eDistanceRateState.eDistanceRateState_EndlessSpeed), out currentTrackDistanceData))
                {
                    mIsEndlessMaxSpeed = currentTrackDistanceData.bEndless[mIndexForEndlessSpeed];
                    mEndlessSpeedStage = currentTrackDistanceData.nRate[mIndexForEndlessSpeed];
                    mMinDistanceForEndlessSpeed = currentTrackDistanceData.nMinDistanceStage[mIndexForEndlessSpeed];
                    mMaxDistanceForEndlessSpeed = currentTrackDistanceData.nMaxDistanceStage[mIndexForEndlessSpeed];
                    //更改下表
                    mIndexForEndlessSpeed += 1;
                    //设置玩家跑动速度
                    SetMaxRunVelocity(mEndlessSpeedStage);
                    #region UI速度提升
                    // The speed-up banner and sound appear only in Endless mode and only when the
                    // new stage exceeds the first tier's rate. The initial selection, which equals
                    // nRate[0], shows nothing.
                    if (mEndlessSpeedStage > currentTrackDistanceData.nRate[0] && GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless)
                    {
                        IngameUIMgr.Instance.mIngameMainUI.OpenAddSpeedUI(2.0f);
                        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Speed_Up, false);
                    }


                    #endregion

                }
                else
                {
                    Debug.LogError("error=================================eDistanceRateState_EndlessSpeed");
                    return;
                }

            }
        }
    }

    //重新设置距离分数段
    private void ResetDistanceScore()
    {
        // A [0, 0] band keeps distance 0 inside it. At distance 1 the band no longer holds, so
        // ChooseNextDistanceScore picks index 0.
        mMinDistance = 0;
        mMaxDistance = 0;
        mDistanceIndex = 0;
        mIsDistanceEndless = false;
    }

    #region 关卡模式
    private void ResteLevelSpeedStats()
    {
        // Zeroes the level-mode band and index so ChooseLevelNextRatio starts again from the row's
        // first entry once distance leaves [0, 0].
        minDistanceInLevelMode = 0f;
        maxDistanceInLevelMode = 0f;
        indexInLevelMode = 0;
        bIsEndSpeedUpInLevelMode = false;
    }

    #endregion

    //重设值无尽模式的速度
    private void ResetEndlessSpeedData()
    {
        // Zeroes the endless speed band and index so the next out-of-band check reloads tier 0.
        mMinDistanceForEndlessSpeed = 0;
        mMaxDistanceForEndlessSpeed = 0;
        mIndexForEndlessSpeed = 0;
        mIsEndlessMaxSpeed = false;
    }

    /// <summary>
    /// 选择下一下级(关卡模式)
    /// </summary>
    private void ChooseLevelNextRatio()
    {
        // Runs only in Fuben mode. It looks up the config row for the level being played and takes
        // the entry at indexInLevelMode for the end flag, band, drain stage and speed. The speed
        // is applied both as max velocity and immediately as current velocity.
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            if (bIsEndSpeedUpInLevelMode == true)
            {
                return;
            }
            else
            {
                int fengKouID = GameLevelMgr.SharedInstance.LevelToPlay;
                Dictionary<int, FubenConfigData> trackDisRateDict = LoadConfigMgr.Instance.mDicFbConfigData;
                FubenConfigData currentTrackDistanceData = null;

                if (trackDisRateDict.TryGetValue(fengKouID, out currentTrackDistanceData))
                {
                    bIsEndSpeedUpInLevelMode = currentTrackDistanceData.bEnd[indexInLevelMode];
                    minDistanceInLevelMode = currentTrackDistanceData.minDistance[indexInLevelMode];
                    maxDistanceInLevelMode = currentTrackDistanceData.maxDistance[indexInLevelMode];

                    //确定掉血率
                    mDropHpStage = currentTrackDistanceData.obstacleHurts[indexInLevelMode];


                    int nRatio = currentTrackDistanceData.speeds[indexInLevelMode];
                    //设置玩家跑动速度
                    SetMaxRunVelocity(nRatio);
                    //立即将速度设置到最高的那一级，
                    SetPlayerVelocity(nRatio, false);
                    //更改下表
                    indexInLevelMode += 1;

                    #region UI速度提升
                    if (nRatio > currentTrackDistanceData.speeds[0] && GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless)
                    {
                        IngameUIMgr.Instance.mIngameMainUI.OpenAddSpeedUI(2.0f);
                    }
                    #endregion

                }
                else
                {
                    Debug.LogError("-------------Get SpeedUp data Error in Level Mode-------------");
                    return;
                }
            }
        }

    }

    //选择下一下级(无尽模式)
    private void ChooseNextDistanceScore()
    {
        // Advances the drain tier using the Hp config row. It stores the band and the drain stage
        // for the current index, then moves the index on. After an entry marked bEndless, further
        // calls return at once.
        if (mIsDistanceEndless)
        {
            return;
        }
        else
        {
            Dictionary<int, TrackDistanceRateConfigData> trackDisRateDict = LoadConfigMgr.Instance.mDicTrackDistanceRateConfigData;
            TrackDistanceRateConfigData currentTrackDistanceData = null;
            if (trackDisRateDict.TryGetValue((int)(eDistanceRateState.eDistanceRateState_Hp), out currentTrackDistanceData))
            {
                mIsDistanceEndless = currentTrackDistanceData.bEndless[mDistanceIndex];
                mMinDistance = currentTrackDistanceData.nMinDistanceStage[mDistanceIndex];
                mMaxDistance = currentTrackDistanceData.nMaxDistanceStage[mDistanceIndex];

                //确定掉血率
                mDropHpStage = currentTrackDistanceData.nRate[mDistanceIndex];


                //更改下表
                mDistanceIndex += 1;
            }
            else
            {
                Debug.LogError("--------------eDistanceRateState.eDistanceRateState_Hp");
                return;
            }
        }
    }

    //更新跑动额距离相关信息
    private void UpdataDistanceRate()
    {
        // Distance is truncated to int, and the band checks are inclusive. For example, with band
        // [0, 500], distance 500 stays in tier while 501 triggers the next one.
        int nRunDistance = (int)(GameController.SharedInstance.DistanceTraveled);
        //无尽模式处理
        if (!mIsDistanceEndless)
        {
            if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless || GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
            {
                if (!(nRunDistance >= mMinDistance && nRunDistance <= mMaxDistance))
                {
                    ChooseNextDistanceScore();
                }
            }
        }


        //关卡模式和无尽模式 共享 掉血率增加 速度增加变化
        if (!bIsEndSpeedUpInLevelMode && GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            if (!(nRunDistance >= minDistanceInLevelMode && nRunDistance <= maxDistanceInLevelMode))
            {
                ChooseLevelNextRatio();
            }
        }
        else if (!mIsEndlessMaxSpeed)
        {
            if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless || GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
            {
                if (!(nRunDistance >= mMinDistanceForEndlessSpeed && nRunDistance <= mMaxDistanceForEndlessSpeed))
                {
                    ChooseEndlessNextSpeed();
                }
            }
        }

    }

    #endregion

    //跟随跳台跳跃运动
    private void DoResetPlayerPostation()
    {
        // Velocity is updated by gravity before the position uses it. For example, velocity 5,
        // gravity -20 and dt 0.05 give a new velocity of 4 and a Y step of +0.2.
        float gravity = PlayerGravity;
        CurrentJumpVelocity += gravity * Time.deltaTime;
        PreviousLocation = transform.position;
        newPlayerY = transform.position.y;
        newPlayerY += (CurrentJumpVelocity * Time.deltaTime);

        // During the smooth three-lane jump, the track reference height is capped at
        // mSmoothJumpingHeight. Below the cap, it is recomputed from the track piece, either by
        // the joint-aware height lookup or by sampling along the piece.
        if (IsSmoothJumpingThree)
        {
            if (newPlayerY >= mSmoothJumpingHeight)
            {
                currentPosition.y = mSmoothJumpingHeight;
            }
            else
            {
                if (OnTrackPiece.mIsCalculateThreeMove)
                {
                    GameModeSubwayRoad GoalLocation = GameController.SharedInstance.CurrentPlayerAimLocation;
                    float offsetX = TrackPiece.GetTrackByTrackPieceHeight(currentPosition, OnTrackPiece, GoalLocation, ref mJointOffsetY, ref mJointEndY, ref mIsJoint);
                    currentPosition.y = offsetX;
                }
                else
                {
                    CalcPointAlongTrackPiece(OnTrackPiece, currentPosition.y, out currentPosition, out currentDirection);
                }

                IsSmoothCamera = true;
            }
        }

        // The transform is written only while the new Y is at or above the track reference height.
        // Otherwise this call leaves the position unchanged.
        if (newPlayerY >= currentPosition.y)
        {

            tempVec3 = currentPosition;
            tempVec3.y = newPlayerY;
            transform.position = tempVec3;
            GameController gameController = GameController.SharedInstance;
            if (gameController.CurrentGameMode == GameMode.Subway)
            {
                float Offset = 0;
                Vector3 rightDirection = transform.TransformDirection(Vector3.right);
                if (gameController.CurrentPlayerAimLocation == GameModeSubwayRoad.Left)
                {
                    Offset = -1.7f;
                }
                else if (gameController.CurrentPlayerAimLocation == GameModeSubwayRoad.Right)
                {
                    Offset = MaxOffsetX;
                }
                else if (gameController.CurrentPlayerAimLocation == GameModeSubwayRoad.Middle)
                {
                    Offset = 0;
                }
                // The lane offset is added along the player's right axis after placing at the
                // track point: Left shifts by -1.7, Right by MaxOffsetX, Middle by 0.
                transform.position += Offset * rightDirection;//调整x轴（左右平移）
            }

            // After a position update, gravity control is on and the bounce and crash flags are
            // cleared.
            mIsCancelGravity = false;
            mIsControlGravity = true;
            mIsBounce = false;
            mIsCrash = false;
            mJumpCrash = false;

        }
    }
}
