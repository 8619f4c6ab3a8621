using UnityEngine;

/// <summary>
/// A shot from the pool "Bullet", fired by the player's Gun or an enemy's GunForEnemy. Init gives
/// it its speed, lifetime in seconds, damage, prefab type and owner; it then flies straight along
/// its forward axis and returns to the pool when its lifetime runs out or it hits its target: a
/// player's shot stops in the first enemy it enters (the enemy takes the Damage itself), an enemy's
/// shot stops in the player and costs the player Damage HP unless a boost, invincibility or a
/// shield protects them.
/// </summary>
public class Bullet : MonoBehaviour
{
    public BulletOwner Owner = BulletOwner.Player;
    public float Damage;
    /// <summary>
    /// Frames flown since the bullet was fired; GunForEnemy zeroes it on each spawn.
    /// </summary>
    public int LookTime;

    private float mSpeed;
    private float mLifeTime;

    /// <summary>
    /// poolType names the prefab the shot was spawned from; the pool finds that itself on despawn.
    /// </summary>
    public void Init(float speed, float lifeTime, float damage, BulletPoolType poolType, BulletOwner owner)
    {
        mSpeed = speed;
        mLifeTime = lifeTime;
        Damage = damage;
        Owner = owner;
    }

    void Update()
    {
        if (GameController.SharedInstance != null && GameController.SharedInstance.IsPaused)
        {
            return;
        }

        mLifeTime -= Time.deltaTime;
        if (mLifeTime <= 0f)
        {
            Despawn();
            return;
        }
        transform.position += transform.forward * mSpeed * Time.deltaTime;
        LookTime++;
    }

    void OnTriggerEnter(Collider other)
    {
        if (Owner == BulletOwner.Player)
        {
            if (other.GetComponent<NewEnemy>() != null || other.GetComponent<NPCPlayer>() != null || other.GetComponent<CrashEnemy>() != null)
            {
                Despawn();
            }
        }
        else if (GamePlayer.SharedInstance != null && other.gameObject == GamePlayer.SharedInstance.gameObject)
        {
            GamePlayer player = GamePlayer.SharedInstance;
            if (!player.HasBoost && !player.HasInvincibility)
            {
                if (player.HasShield)
                {
                    player.HurtShield(1);
                }
                else
                {
                    player.Crash(Mathf.RoundToInt(Damage), false);
                }
            }
            Despawn();
        }
    }

    private void Despawn()
    {
        PoolManager.Pools["Bullet"].Despawn(transform);
    }
}
