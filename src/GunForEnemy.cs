using UnityEngine;

/// <summary>
/// 敌人武器类
/// </summary>
public class GunForEnemy : MonoBehaviour
{
    /// <summary>
    /// 攻击结束代理
    /// </summary>
    public GunForEnemy.FinshAttkDelegate mFinshAttkDele;
    /// <summary>
    /// 启动延迟,开始延迟时间
    /// </summary>
    public float StartAfterTime { get; set; }
    /// <summary>
    /// 敌人是否可攻击,enemy是否可射击
    /// </summary>
    public bool CanEnemyAttackPlayer;
    /// <summary>
    /// 开火间隔
    /// </summary>
    private float FireInterval;
    /// <summary>
    /// 枪的攻击力
    /// </summary>
    public float Hurt { get; set; }
    /// <summary>
    /// 每次攻击射击的子弹数量
    /// </summary>
    public int preAttkBulletNum { get; set; }
    /// <summary>
    /// 攻击时间,攻击持续时间
    /// </summary>
    public float attkTime { get; set; }
    /// <summary>
    /// 敌人
    /// </summary>
    public GameObject Enemy;
    /// <summary>
    /// 实际攻击延时时间
    /// </summary>
    private float nAttkWaitTime;
    /// <summary>
    /// 子弹预置
    /// </summary>
    public Transform PrefabBullet;
    /// <summary>
    /// 子弹缓冲池
    /// </summary>
    private SpawnPool spawnPoolBullet;
    /// <summary>
    /// 玩家
    /// </summary>
    private GamePlayer Player;
    /// <summary>
    /// 下一开火间隔
    /// </summary>
    private float currentFireInterval;
    /// <summary>
    /// 攻击时枪火效果
    /// </summary>
    public GameObject GunEffects;
    /// <summary>
    /// 本次攻击已射击子弹数
    /// </summary>
    private int offsetInterval;
    /// <summary>
    /// 每发子弹间隔时间
    /// </summary>
    private float preAttTime;
    /// <summary>
    /// 攻击子弹时间记录
    /// </summary>
    float attkBulletTime;

    /// <summary>
    /// 当前子弹类型
    /// </summary>
    public  BulletPoolType mCurrentBullent;
    public float BulletSpeed = 10;
    // Use this for initialization
    void Start()
    {
        Player = GamePlayer.SharedInstance;
    }

    // Update is called once per frame
    void Update()
    {
        // Any frame where shooting is blocked hides the muzzle effect but keeps the burst state,
        // so the burst resumes when play continues.
        if (!(base.gameObject.activeSelf) || Player == null || Player.IsDead || GameController.SharedInstance.IsPaused || !GameController.SharedInstance.IsGameStarted)
        {
            SetDisableGunEffects(false);
            return;
        }
        //表现：敌人射击
        if (CanEnemyAttackPlayer)
        {
            // The start delay comes before every burst, because StartShoot copies StartAfterTime
            // into this counter each time.
            if (nAttkWaitTime > 0)
            {
                nAttkWaitTime -= Time.deltaTime;
                return;
            }
            if (spawnPoolBullet == null)
            {
                //获取名为Bullet的缓冲池
                spawnPoolBullet = PoolManager.Pools["Bullet"];
            }
            attkBulletTime += Time.deltaTime;
            // attkBulletTime starts equal to preAttTime, so the first bullet fires on the first
            // frame after the delay. For example, attkTime 1 and preAttkBulletNum 4 give one shot
            // every 0.25s.
            if (attkBulletTime >= preAttTime && offsetInterval < preAttkBulletNum)
            {
                attkBulletTime = 0;
                //已射击子弹数加1
                offsetInterval++;
                ShootBullet();
                //设置枪火为活动状态
                SetDisableGunEffects(true);
            }
            else if(attkBulletTime>0.2f || attkBulletTime >= preAttTime)
            {
                // The finish check runs in the part of the gap after 0.2s, or once the gap has
                // passed when the bullet count is already reached.
                if (offsetInterval >= preAttkBulletNum)
                {
                    //执行攻击结束代理
                    if (mFinshAttkDele != null)
                    {
                        // The callback runs before CancelShoot, so a handler that calls StartShoot
                        // has its new burst cancelled straight away.
                        mFinshAttkDele();
                    }
                    //取消射击
                    CancelShoot();
                }
                else
                {
                    //设置枪火无效状态
                    SetDisableGunEffects(false);
                }
            }
        }
        else
        {
            //设置枪火无效状态 
            SetDisableGunEffects(false);    
        }
    }

    /// <summary>
    /// 设置枪火效果活动状态
    /// </summary>
    /// <param name="isActive"></param>
    public void SetDisableGunEffects(bool isActive)
    {
        // GunEffects must be assigned, because it is dereferenced with no null check.
        if (GunEffects.activeSelf != isActive)
        {
            GunEffects.SetActive(isActive);
        }
    }

    /// <summary>
    /// 播放射击音效
    /// </summary>
    public void PlayShootAudio()
    {
        Transform parent = base.gameObject.transform.parent;
        if (parent.gameObject.name == "Weapon_One_prefab(Clone)")
        {
        }
        else if (parent.gameObject.name == "Weapon_Two_prefab(Clone)" || parent.gameObject.name == "Weapon_AK47_prefab")
        {
        }
    }

    /// <summary>
    /// 射击实现相关操作
    /// </summary>
    private void ShootBullet()
    {
        Vector3 pos = transform.position;
        // Bullets spawn one unit below the gun.
        pos.y -= 1;
        //从缓冲池中获取子弹
        Transform myBullet = spawnPoolBullet.Spawn(PrefabBullet, pos, Quaternion.identity, true, false);
        //子弹方向
        myBullet.forward = myBullet.TransformDirection(-Player.transform.forward);
        //获取子弹控制对象
        Bullet mBullet = myBullet.GetComponent<Bullet>();
        // LookTime is reset on every spawn because pooled bullets keep their fields from earlier
        // use.
        mBullet.LookTime = 0;
        //子弹速度等于子弹速度减去玩家奔跑速度
        float bulletSpeed = this.BulletSpeed;
        // The player's run velocity is taken away so the bullet's speed matches relative to the
        // running player. If the player runs faster than BulletSpeed, the speed becomes negative.
        bulletSpeed = this.BulletSpeed - GamePlayer.SharedInstance.getRunVelocity();
        //子弹初始化
        mBullet.Init(bulletSpeed * 1, 1.5f, Hurt, this.mCurrentBullent, BulletOwner.Enemy);
        //射击声音
        PlayShootAudio();
    }

    /// <summary>
    /// 开始射击
    /// </summary>
    public void StartShoot()
    {
        CanEnemyAttackPlayer = true;
        nAttkWaitTime = StartAfterTime;
        offsetInterval = 0;
        // preAttkBulletNum must be above zero. With 0, integer-to-float division gives infinity or
        // NaN and the burst timing breaks.
        preAttTime = attkTime / preAttkBulletNum;
        attkBulletTime = preAttTime;
        SetDisableGunEffects(false);
    }

    /// <summary>
    /// 取消射击
    /// </summary>
    public void CancelShoot()
    {
        CanEnemyAttackPlayer = false;
        SetDisableGunEffects(false);
    }

    /// <summary>
    /// 攻击结束代理
    /// </summary>
    public delegate void  FinshAttkDelegate();

}
