/*
 * Drives a boss weapon after it spawns. SetData starts the lance trail, OnFlyFinish starts the
 * rattler rolling or lands the lance once Fly and RotateItem both finish, and Update moves a
 * rolling rattler forward. On player contact, it resolves the hit in a fixed order. A sliding
 * player sends a rattler back to damage the boss, boost or invincibility just remove the weapon, a
 * shield absorbs one hit, and otherwise the player crashes. OnRecycle also stops the animation and
 * lance effects, so a reused weapon starts with none playing.
 */
using UnityEngine;
using System.Collections;


/// <summary> 
/// 长矛作为boss武器的判断方法
/// 1.持有加速或者无敌道具时
/// 2.持有护盾时，小部分血量减少 Rank 4 以后不让持有护盾
/// 3.持有护盾，抵挡1次
/// 
/// 毒气 和 夹子 作为boss武器的判断方法
/// 1. 持有加速或者无敌道具时
/// 2. 持有护盾时
/// </summary>
public class BossWeaponItem : BossItemBase {

    [SerializeField]
    private Animation mAnimation;

    [SerializeField]
    private ParticleSystem mLanceLandOnEffect;

    [SerializeField]
    private ParticleSystem mLanceTuoWeiEffect;

    /// <summary>
    /// Speed in local units per second along z. At 7.5, a rattler advances about 0.125 units per
    /// frame at 60 frames per second.
    /// </summary>
    private float dMovingSpeed = 7.5f;

    public override void OnRecycle()
    {
        //reset所有武器的特效
        base.OnRecycle();
        //vulcan just hasn't this effect.
        if (mAnimation != null)
        {
            mAnimation.Stop();
        }
        if (mLanceLandOnEffect != null)
        {
            mLanceLandOnEffect.Stop();
        }
        if (mLanceTuoWeiEffect != null)
        {
            mLanceTuoWeiEffect.Stop();
        }
    }

    public override void SetData(int val, BossFactory factory, int i)
    {
        base.SetData(val, factory, i);
        //播放武器特效
        switch ((BossSkill)id)
        {
            case BossSkill.Lance:
                if(mLanceTuoWeiEffect != null && GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect)
                {
                    mLanceTuoWeiEffect.Play();
                }
                break;
            case BossSkill.Rattler:
                //发现响尾蛇没有此效果
                break;
            case BossSkill.PoisonGas:
                break;
            case BossSkill.Clamp:
                break;
            default:
                break;
        }
    }

    //reset其他武器的特效
    protected override void OnFlyFinish()
    {
        //响尾蛇在抵达player附近运动一段距离后变换朝向发射
        if ( id == (int)BossSkill.Rattler)
        {
            transform.rotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            // Roll is queued to start after GunTong ends, and bStartMoving then lets Update push
            // the rattler forward.
            mAnimation.Play("GunTong");

            mAnimation.Play("Roll", AnimationPlayMode.Queue);
            bStartMoving = true;
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.RattlerRunning);
            // The boss tip opens only in the boss guide, and only when the tear guide is not
            // already showing.
            if(GameProfile.SharedInstance.IsBossNewbieGuide && !PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI.bShowingTearGuide)
            {
                PELRIMEXNewbieGuideMgr.Instance.OpenTipBoss();
            }
        }
        else if(id == (int)BossSkill.Lance)
        {
            mLanceTuoWeiEffect.Stop();
            if(GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect)
            {
                mLanceLandOnEffect.Play();
            }
            
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LanceOnLand);
        }
    }


    protected override void Update()
    {
        base.Update();
        // Movement stops while the game is paused, and it does not start until OnFlyFinish starts
        // the roll.
        if (bStartMoving && !GameController.SharedInstance.IsPaused)
        {
            transform.localPosition += new Vector3(0, 0, Time.deltaTime * dMovingSpeed);
        }
    }

	private void OnTriggerEnter (Collider other)
    {
        //粒子特效
        if (mCollectEffect != null && GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect)
        {
            mCollectEffect.Play();
        }
        if (other.gameObject.Equals(GamePlayer.SharedInstance.gameObject))
        {

            // Checked before boost and invincibility, so a sliding player always sends the rattler
            // back. The boss damage is BossNetWork's weapon damage times AttackAdd, floored.
            if (id == (int)BossSkill.Rattler && GamePlayer.SharedInstance.IsSliding)
            {
                bStartMoving = false;
                //动画暂修改为Shake
                if (mAnimation != null)
                {
                    mAnimation.Play("Shake");
                }
                FlyToBoss(() =>
                    {
                        BossManager.Instance.AddBlood(Mathf.FloorToInt(-1 * ISingleton<BossNetWork>.Instance.GetWeaponDamage2BossById(id) * BossManager.Instance.AttackAdd));
                        ClearMySelf();
                    });
                return;
            }
            if (GamePlayer.SharedInstance.HasBoost)
            {
                //nothing happend
                ClearMySelf();
                return;
            }
            if (GamePlayer.SharedInstance.HasInvincibility)
            {
                //nothing happend
                ClearMySelf();
                return;
            }
            //需要检查护盾是什么时候被拿走的,如果在被boss 武器袭击时拿走就不需要再次检查.
            //只需要检查是否有无敌道具和加速即可,在onhit中完成
            if (GamePlayer.SharedInstance.HasShield)
            {
                GamePlayer.SharedInstance.HurtShield(1);
                ClearMySelf();
                return;
            }
            // Lance and rattler knock the player back, while gas and clamp pass false, so the
            // player is not knocked away.
            bool bKnock = true;
            switch ((BossSkill)id)
            {
                case BossSkill.Lance:
                    break;
                case BossSkill.Rattler:
                    break;
                case BossSkill.PoisonGas:
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.StepOnGas);
                    bKnock = false;
                    break;
                case BossSkill.Clamp:
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.StepOnTrail);
                    //夹子是卡主玩家,所以不弹开
                    bKnock = false;
                    break;
                default:
                    break;
            }

            // Crash damage is the weapon value, scaled and rounded. For example, value 20 with
            // dHurtCoefficient 1.5 gives 30.
            GamePlayer.SharedInstance.Crash(Mathf.RoundToInt(value * BossManager.Instance.dHurtCoefficient), bKnock);
            ClearMySelf();

        }
    }
}
