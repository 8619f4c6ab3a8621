/*
 * Pooled projectile fired from in front of the player. FireBullet places it 2 units ahead along
 * the player's forward direction, and InstanceBullet takes one from the "MisssilePool" pool and
 * resets its direction and age. Each Update moves it until 5 seconds have passed, then returns it
 * to the pool. A hit on a boss removes 100 blood, and a hit on a matching layer sends the struck
 * object flying; both return the bullet to the pool.
 */
using UnityEngine;

public class NewBullet : MonoBehaviour
{
    private const float mTotleLifeTime = 5.0f;
    
    private eNewBulletState mBulletState = eNewBulletState.eNewBulletState_Fire;

    public LayerMask mObsLayer;
    public LayerMask mBossLayer;
    
    private float mMoveSpeed = 0.0f;
    private Vector3 mMoveDir;

    private float mLifeTime = 0.0f;

    public static void FireBullet()
    {
        Vector3 startPos = GamePlayer.SharedInstance.transform.position + new Vector3(0.0f,0.0f,0.0f);

        Vector3 forward = GamePlayer.SharedInstance.transform.forward;
        startPos = startPos + forward * 2.0f;

        InstanceBullet(startPos, forward);
    }

    public static NewBullet InstanceBullet(Vector3 startPos, Vector3 forward)
    {
        NewBullet missile = null;

        SpawnPool spawnPool = PoolManager.Pools["MisssilePool"];
        if (spawnPool != null)
        {
            // Always spawns the pool's first prefab entry.
            Transform instance = spawnPool.Spawn(spawnPool._perPrefabPoolOptions[0].prefab);
            instance.rotation = Quaternion.identity;
            instance.position = startPos;

            instance.forward = forward;

            missile = instance.GetComponent<NewBullet>();
            if (missile != null)
            {
                missile.mMoveDir = forward;
                // A reused instance would otherwise keep its old age and despawn at once.
                missile.mLifeTime = 0.0f;
            }
        }

        return missile;
    }

    void OnDesSpawn()
    {
        SpawnPool spawnPool = PoolManager.Pools["MisssilePool"];
        if (spawnPool != null)
        {
            spawnPool.Despawn(this.transform, spawnPool._perPrefabPoolOptions[0], true, true);
        }
    }

    private void Move()
    {
        if (mBulletState == eNewBulletState.eNewBulletState_Fire)
        {
            // Speed follows the player's current run velocity each frame, so the bullet stays 10
            // units per second faster than the player.
            mMoveSpeed = GamePlayer.SharedInstance.getRunVelocity() + 10;

            transform.position += mMoveSpeed * Time.deltaTime * mMoveDir;
        }
    }

    // Update is called once per frame
    void Update()
    {
        mLifeTime = mLifeTime + Time.deltaTime;
        // Once 5 seconds have passed the bullet goes back to the pool instead of moving.
        if (mLifeTime >= mTotleLifeTime)
        {
            OnDesSpawn();
        }
        else
        {
            Move();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The boss check runs first and returns, so a boss hit never also takes the fly-out path.
        BossBehaviour bossBehaviour = other.gameObject.GetComponent<BossBehaviour>();
        if (bossBehaviour != null)
        {
            bossBehaviour.AddBlood(-100);

            OnDesSpawn();

            return;
        }

        // Compares the single-bit mask of the collider's layer with each whole mask, so it matches
        // only a mask that holds exactly that one layer. Example: layer 8 gives 256, which matches
        // a mask value of 256 but not 768, which covers layers 8 and 9.
        int otherLayer = (1 << other.gameObject.layer);
        if (otherLayer == mObsLayer.value || otherLayer == mBossLayer.value)
        {
            HitObstacle(other);

            OnDesSpawn();
        }
    }

    void HitObstacle(Collider other)
    {
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Obstacle_Hit_Fly, false);

        TargetFlyOut targetFlyOut = other.gameObject.GetComponent<TargetFlyOut>();
        if (targetFlyOut == null)
        {
            // The component is added on the first hit only; later hits reuse it.
            targetFlyOut = other.gameObject.AddComponent<TargetFlyOut>();
        }

        // With an Obstacle above the collider the fly-out offset comes from its type; otherwise it
        // is zero. Speed is the bullet speed less 5 in both cases.
        Obstacle obstacle = GamePlayer.SharedInstance.getObstacleInParent(other.transform);
        if (obstacle != null)
        {
            targetFlyOut.StartFly(transform.forward, mMoveSpeed - 5, ObstaclePivotOffset.getObstacleDataByType(obstacle.obstacleTypeChoose));
        }
        else
        {
            targetFlyOut.StartFly(transform.forward, mMoveSpeed - 5, Vector3.zero);
        }
    }
}
