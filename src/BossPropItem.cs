/*
 * Handles a boss prop touching something. The collect effect plays on any trigger contact, and
 * only contact with the player acts on the prop kind, chosen by casting id to BOSS_PROPS.
 */
using UnityEngine;

public class BossPropItem : BossItemBase {
    
	private void OnTriggerEnter (Collider other)
    {
        //吃到红色卫星后播放的粒子特效,吃到陷阱后的特效
        if(mCollectEffect != null && GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect)
        {
            mCollectEffect.Play();
        }

        if (other.gameObject.Equals(GamePlayer.SharedInstance.gameObject))
        {
            switch ((BOSS_PROPS)id)
            {
                // Blood and Shield take no action in this handler, so such an item is removed
                // later by the distance check in the base Update.
                case BOSS_PROPS.Blood:
                    break;
                case BOSS_PROPS.Shield:
                    break;
                case BOSS_PROPS.Missile:
                    // The missile flies to the boss first, and on arrival it damages the boss and
                    // recycles itself. Example: damage 10 and AttackAdd 1.25 give -12.5, which is
                    // floored to -13 blood.
                    FlyToBoss(()=>
                        {
                            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.MissileExpose);
                            BossManager.Instance.AddBlood(Mathf.FloorToInt(-1 * BossManager.Instance.GetPropDamage2BossById(id) * BossManager.Instance.AttackAdd));
                            ClearMySelf();
                        });
                    GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 0.3f, true);
                    AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.MissileFlying);
                    break;

                case BOSS_PROPS.MysteryBox:
                    GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 0.3f, true);
                    ClearMySelf();
                    break;
                default:
                    break;
            }
        }
	}

}
