/*
 * Fires the player's bullets from the pool named "Bullet", showing a muzzle effect while firing.
 * Each frame Update checks that the gun is active, the player is alive and the game is running. It
 * then either fires repeatedly every FireInterval after a one-off start delay while the static
 * CanShoot is set, or fires a single shot toward WarehouseShootPostion when CanWarehouseShoot is
 * set. The three static fields are shared by every Gun instance. DoShoot fires one bullet at once,
 * outside these timers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器类
/// </summary>
public class Gun : MonoBehaviour
{
    /// <summary>
    /// 启动延迟，开始延迟时间
    /// </summary>
    public float StartAfterTime;
    /// <summary>
    /// 开火间隔,子弹开火间隔
    /// </summary>
    public float FireInterval;
    /// <summary>
    /// 子弹预置列表
    /// </summary>
    public List<Transform> PrefabBulletItemS;
    /// <summary>
    /// 子弹预置
    /// </summary>
    public Transform PrefabBullet;
    /// <summary>
    /// 当前子弹类型
    /// </summary>
    public BulletPoolType mCurrentBullent;
    /// <summary>
    /// 子弹速度
    /// </summary>
    public float BulletSpeed;
    /// <summary>
    /// 缓冲池
    /// </summary>
    private SpawnPool spawnPoolBullet;
    /// <summary>
    /// 玩家
    /// </summary>
    private GamePlayer Player;
    /// <summary>
    /// 当前开火间隔
    /// </summary>
    private float currentFireInterval;
    /// <summary>
    /// 枪的攻击力
    /// </summary>
    public float Hurt;
    /// <summary>
    /// 枪火效果
    /// </summary>
    public GameObject GunEffects;
    /// <summary>
    /// 是否可攻击，表示是否可发射子弹
    /// </summary>
    public static bool CanShoot = false;
    /// <summary>
    /// 仓库是否可攻击，表示是否可发射子弹
    /// </summary>
    public static bool CanWarehouseShoot;
    /// <summary>
    /// 仓库射击位置
    /// </summary>
    public static Transform WarehouseShootPostion;
    
    void Awake()
    {
        // The enum value is used as a list index, so PrefabBulletItemS must hold an entry for it;
        // for example, a value of 2 needs at least three prefabs.
        PrefabBullet = PrefabBulletItemS[(int)mCurrentBullent];   
    }

    void Start()
    {
        //初始化PLAYER
        Player = GamePlayer.SharedInstance;       
    }

    void Update()
    {
        // 未开启 或 玩家死亡 或 游戏暂停 或 游戏未开始
        if (!(base.gameObject.activeSelf) || Player == null || Player.IsDead || GameController.SharedInstance.IsPaused || !GameController.SharedInstance.IsGameStarted)
        {
            DisableGunEffects();
            return;
        }

        //判断是否开始射击
        if (CanShoot)
        {
            //子弹开始
            if (StartAfterTime > 0)
            {
                // The delay is spent only once; only Init sets it again, and it does not reset the
                // fire timer.
                StartAfterTime -= Time.deltaTime;
                return;
            }
            //计算开火时间
            currentFireInterval -= Time.deltaTime;
            // currentFireInterval starts at 0, so the first shot comes on the first frame after
            // the delay. At most one bullet is fired per frame, even when deltaTime is longer than
            // FireInterval.
            if (currentFireInterval <= 0)
            {
                if (spawnPoolBullet == null)
                {
                    //获取名为Bullet的缓冲池
                    spawnPoolBullet = PoolManager.Pools["Bullet"];
                }
                //枪光效果
                GunEffects.SetActive(true);

                //从缓冲池生成子弹
                Transform myBullet = spawnPoolBullet.Spawn(PrefabBullet, transform.position, Quaternion.identity, true, false);
                // The bullet takes the player's rotation, not the gun's.
                myBullet.eulerAngles = Player.transform.eulerAngles;
                //获取子弹控制对象
                Bullet mBullet = myBullet.GetComponent<Bullet>();
                //初始化bullet
                mBullet.Init(BulletSpeed, 1.5f, Hurt, mCurrentBullent, BulletOwner.Player);
                currentFireInterval = FireInterval;
            }
        }
        else if (CanWarehouseShoot)
        {
            if (spawnPoolBullet == null)
            {
                //获取名为Bullet的缓冲池
                spawnPoolBullet = PoolManager.Pools["Bullet"];
            }
            //枪光效果
            GunEffects.SetActive(true);

            //从缓冲池生成子弹
            Transform myBullet = spawnPoolBullet.Spawn(PrefabBullet, transform.position, Quaternion.identity, true, false);
            // WarehouseShootPostion must be assigned before CanWarehouseShoot is raised, since the
            // bullet is aimed at it.
            myBullet.LookAt(WarehouseShootPostion);
            //获取子弹控制对象
            Bullet mBullet = myBullet.GetComponent<Bullet>();
            //初始化bullet
            mBullet.Init(BulletSpeed, 1.5f, Hurt, mCurrentBullent, BulletOwner.Player);
            PlayShootAudio();
            currentFireInterval = FireInterval;
            // The flag is static, so a Gun updated later in the same frame sees it as false; one
            // raise gives one shot across all guns.
            CanWarehouseShoot = false;
        }
        else
        {
            // Neither flag is set, so only the effect is turned off.
            if (GunEffects != null && GunEffects.activeSelf)
                GunEffects.SetActive(false);
        }
    }

    /// <summary>
    /// 播放射击音效
    /// </summary>
    public void PlayShootAudio()
    {
        Transform parent = base.gameObject.transform.parent;
        // Reads the parent's name, so the gun must sit under a parent transform.
        if (parent.gameObject.name == "Weapon_One_prefab(Clone)")
        {
        }
        else if (parent.gameObject.name == "Weapon_Two_prefab(Clone)" || parent.gameObject.name == "Weapon_AK47_prefab")
        {
        }       
    }

    /// <summary>
    /// 禁用 枪火效果
    /// </summary>
    public void DisableGunEffects()
    {
        if (GunEffects != null && GunEffects.activeSelf)
        {
            GunEffects.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="startAfterTime"></param>
    /// <param name="interval"></param>
    /// <param name="tHurt"></param>
    public void Init( float startAfterTime, float interval, float tHurt)
    {
        // Only sets fields; a fresh startAfterTime makes the CanShoot delay apply again.
        StartAfterTime = startAfterTime;
        FireInterval = interval;
        Hurt = tHurt;
    }

    /// <summary>
    /// 设置是否可以射击
    /// </summary>
    /// <param name="isShoot">true可射击,false不可射击</param>
    public void DoShoot(bool isShoot)
    {
        if ( isShoot )
        {
            // The pool is looked up lazily because DoShoot can be called before Update has fetched
            // it.
            if (spawnPoolBullet == null)
            {
                //获取名为Bullet的缓冲池
                spawnPoolBullet = PoolManager.Pools["Bullet"];
            }
            //显示枪火效果
            if (GunEffects != null)
            {
                if (!GunEffects.activeSelf)
                    GunEffects.SetActive(true);
            }
            //生成子弹
            Transform myBullet = spawnPoolBullet.Spawn(PrefabBullet, transform.position, Quaternion.identity, true, false);
            // DoShoot may run before Start has cached the player.
            if (Player == null)
            {
                Player = GamePlayer.SharedInstance;
            }
            // The bullet always uses the fixed BulletCatchEnemy type and ignores mCurrentBullent;
            // its rotation still follows the player.
            myBullet.eulerAngles = Player.transform.eulerAngles;

            //获取子弹控制对象
            Bullet mBullet = myBullet.GetComponent<Bullet>();
            //初始化子弹
            mBullet.Init(BulletSpeed, 10, Hurt, BulletPoolType.BulletCatchEnemy, BulletOwner.Player);
        }
        else
        {
            // Passing false only hides the effect; it does not change CanShoot, so Update's timed
            // fire continues.
            if (GunEffects != null && GunEffects.activeSelf)
                GunEffects.SetActive(false);
        }
    }
}
