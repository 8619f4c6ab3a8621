/*
 * Runs one boss fight in two phases. In the first phase the boss speeds up along its own backward
 * direction for six seconds. In the second it stays a fixed z offset from the player and, each
 * time it has moved 36 units, throws queued skills into lanes and drops props. StartGame sets
 * Start_Run, Update moves the state on to Running, AddBlood switches to Dead at zero health, and
 * Reset returns to Dead with everything cleared. During Update, skill cooldowns build up per id in
 * a dictionary and ready ids join a queue, which FireSkill drains into delayed coroutines. All
 * level numbers come from BossNetWork's current level info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Boss行为控制
/// </summary>
public class BossBehaviour : MonoBehaviour
{
    [SerializeField] private BossWeaponController     mBossWeapon;              //武器调用
    [SerializeField] private BossPropController       mBossProp;                //道具调用
    [SerializeField] private Animation                mBossAnimation;           //动画调用
    /// <summary>
    /// The lance and bell renderers are hidden for half a second while a throw is in flight, and
    /// the thrown item starts from their transform's position, scale and rotation.
    /// </summary>
    [SerializeField] private MeshRenderer             mLanceSkin;               //长矛调用
    [SerializeField] private MeshRenderer             mRattlerSkin;             //铃铛调用
    [SerializeField] private ParticleSystem           mDeadEffect;              //死亡特效
    
    /// <summary>
    /// Added to the player's z to place the boss, so the boss sits 30 units lower in z than the
    /// player; a player at z 100 puts the boss at z 70.
    /// </summary>
    private const float BOSS_PLAYER_Z_DISTANCE               = -30f;            //boss与玩家的距离
    /// <summary>
    /// Z travel needed between two rounds of firing, and also the landing offset used for skills
    /// that are neither lance nor bell.
    /// </summary>
    private const float FIRE_SKILL_Z_DISTANCE                =  36f;            //投掷操作时的距离

    /// <summary>
    /// BossManager.IsBossDead reads this. Only Running lets AddBlood take effect and lets Update
    /// queue and fire skills.
    /// </summary>
    public  BossState currentState;
    /// <summary>
    /// Skill pelrimex ready to fire. Update never enqueues an id that is already waiting, so each id
    /// appears at most once.
    /// </summary>
    private Queue<int> mSkillToFirePelrimex;                                         //技能队列【步骤1步骤2是队列和字典】
    /// <summary>
    /// Seconds built up per skill id since that skill last fired. A missing key counts as zero.
    /// </summary>
    private Dictionary<int, float>     mSkillWaitingDictionary;                 //字典数据
    /// <summary>
    /// Counts up only while needToAddProp is false. Once it reaches the level's prop_cd,
    /// needToAddProp latches true until AddProp spawns props and clears both.
    /// </summary>
    private float      dPropWaitingTime;                                        //道具等待时间
    private bool       bFiringSkill;                                            //是否在开火
    /// <summary>
    /// Z at which the last round fired, seeded in Start. Update fires again once the boss is 36
    /// units away from it.
    /// </summary>
    private float      dLastFireSkillZPos;                                      //最后开火
    private bool       needToAddProp;                                           //是否添加道具
    private int        currentBossBlood;                                        //boss当前血量
    /// <summary>
    /// Health as a rounded 0 to 100 value. Both the cooldown lookup and the damage lookup use it to
    /// pick a skill config band.
    /// </summary>
    private int        currentBossBloodPercentage;                              //boss当前血量百分比
    /// <summary>
    /// Set to 1 by Reset; outside this class it is read and written through BossManager.AttackAdd.
    /// </summary>
    public float       dAttackAdd;                                              //攻击添加
    
    /// <summary>
    /// Creates the queue and dictionary that StartGame, Reset and Update rely on, so those must not
    /// run before Awake.
    /// </summary>
    private void Awake()
    {
        mSkillToFirePelrimex = new Queue<int>();                                     //步骤一
        mSkillWaitingDictionary = new Dictionary<int, float>();                 //步骤二
    }
    
    /// <summary>
    /// 开启Boss
    /// </summary>
    /// <param name="MoveEndCallBack"></param>
    /// <param name="MoveCameraCallBack"></param>
    /// <param name="startTrans"></param>
    public void StartGame(Action MoveEndCallBack, Action<float> MoveCameraCallBack, Transform startTrans)
    {
        NGUITools.SetActive(this.mBossAnimation.gameObject,true);               //boss动画启动
        this.mBossProp.gameObject.SetActive(true);                              //boss道具开启
        this.mBossWeapon.gameObject.SetActive(true);                            //boss武器开启
        
        mMoveStartEndCallBack = MoveEndCallBack;                                //移动结束的回调
        mMoveCameraCallBack = MoveCameraCallBack;                               //Boss相机回调
        
        currentState = BossState.Start_Run;                                     //Boss进入起始跑状态
        // TransformPoint of the zero vector is the world position of startTrans itself.
        transform.position = startTrans.TransformPoint(Vector3.zero);           //boss的位置
        // The direction is fixed once here and used for every intro frame, so it is the boss's
        // backward direction at the moment StartGame runs.
        mMoveDir = -transform.forward;                                          //移动方向为后方
        mMoveSpeed = 0.0f;                                                      //移动速度为0
        mMoveTime = 0.0f;                                                       //移动时间为0
        
        // Filled from the current level config. BossNetWork returns 0 and logs an error when no
        // level info is loaded.
        this.currentBossBlood = ISingleton<BossNetWork>.Instance.totalBlood;    //当前血量为总血量
        mBossAnimation.Play("Run", AnimationPlayMode.Stop);                     //播放跑动
    }
    
    /// <summary>
    /// 重置函数
    /// </summary>
    public void Reset()
    {
        // Hides the boss and its weapon and prop holders, then clears the queued and waiting
        // skills so a new fight starts with every cooldown at zero.
        NGUITools.SetActive(this.mBossAnimation.gameObject, false);             //boss动画设置为关闭的
        this.mBossProp.gameObject.SetActive(false);                             //道具也为关闭的
        this.mBossWeapon.gameObject.SetActive(false);                           //武器也为关闭的
        
        this.mSkillToFirePelrimex.Clear();                                           //清空开火的数组
        this.mSkillWaitingDictionary.Clear();                                   //清空开火等待时间队列
        
        this.needToAddProp = false;                                             //添加道具为false
        this.bFiringSkill = false;                                              //开启技能为false
        this.currentBossBlood = ISingleton<BossNetWork>.Instance.totalBlood;    //当前boss血量为总血量
        
        this.mBossWeapon.ClearAllItems();                                       //清空Weapon数组
        this.mBossProp.ClearAllItems();                                         //清空Prop数组
        this.currentBossBloodPercentage = 100;                                  //boss的Blood百分比为100
        
        BossGamingUIMgr.Instance.Close();                                       //boss的ui关闭
        
        this.dPropWaitingTime = 0.0f;                                           //boss的道具出现时间为0
        // With the state set to Dead, AddBlood is ignored and Update does nothing until StartGame
        // sets Start_Run again.
        this.currentState = BossState.Dead;                                     //boss状态为死亡
        // Turns both skins back on, since the throw sequence turns them off for half a second
        // through Invoke.
        this.mLanceSkin.enabled = this.mRattlerSkin.enabled = true;             //boss长矛和铃铛的皮肤激活
        this.dAttackAdd = 1.0f;                                                 //boss的攻击系数为1
    }
    
    /// <summary>
    ///扣血函数
    /// </summary>
    /// <param name="blood">血量变化值</param>
    public void AddBlood(int blood)
    {
        // Damage or healing that arrives during the intro or after death is dropped.
        if (this.currentState != BossState.Running)                             //状态不等于 “开启状态”  直接return；
        {
            return;
        }
        
        // The hurt animation plays only for damage, and not while a throw animation is running, so
        // throws are not cut short. Run is queued after it so the boss goes back to running.
        if (blood < 0 && 
            !mBossAnimation.IsPlaying("Attack01")                               //和当前动画没有，直接受扣动画
            && !mBossAnimation.IsPlaying("Attack02"))
        {
            this.mBossAnimation.Play("Attacked", AnimationPlayMode.Stop);
            this.mBossAnimation.Play("Run", AnimationPlayMode.Queue);
        }
        
        // The sum is clamped to [0, totalBlood]: with total 1000 and current 300, a change of -50
        // gives 250, a change of -400 gives 0, and healing can never go above 1000.
        int tempBlood = currentBossBlood + blood;                               //tempBlood  =  currentBossBlood + blood
        this.currentBossBlood = Mathf.Clamp(tempBlood, 0, ISingleton<BossNetWork>.Instance.totalBlood);
        
        // Rounded percentage of total health. 250 of 1000 gives round(25.0) = 25, and 333 of 1000
        // gives 33.
        this.currentBossBloodPercentage = Mathf.RoundToInt(
            this.currentBossBlood * 1.0f / ISingleton<BossNetWork>.Instance.totalBlood * 100); 
        
        BossGamingUIMgr.Instance.UpdateBossBlood();                             //血量UI
        // At zero health the boss dies once. The state turns Dead, so later calls return at the
        // first check.
        if (this.currentBossBlood == 0)                                         //boss血量=0 ，死亡，ui关闭
        {
            this.currentState = BossState.Dead;
            if (GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect)
            {
                this.mDeadEffect.Play();
            }
            
            this.mBossAnimation.Play("Dead", AnimationPlayMode.Stop);           //boss死亡的动画
            GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyIdle, false, true);
            
            // Stops and pauses the game so the Running branch of Update returns early during the
            // one-second delay before BossGameOver.
            GameController.SharedInstance.IsGameStarted = false;                //游戏开始为false
            GameController.SharedInstance.IsPaused = true;                      //游戏停止为yes
            
            this.Invoke("BossGameOver", 1.0f);                                  //当前方法开启1秒后调用BossGameOver（）方法
        }
    }
    /// <summary>
    /// Reports the fight as won, closes the in-game UI and opens the win screen, then resets
    /// through BossManager.Reset, which forwards to its BossBehaviour's Reset.
    /// </summary>
    private void BossGameOver()
    {
        ISingleton<BossNetWork>.Instance.BossEndFinish(1);                      //通知服务器boss战结束
        IngameUIMgr.Instance.CloseIngameMainUI();                               //主UI关闭
        BossResultUIMgr.Instance.OpenBossWinUI();                               //结算界面-击杀boss
        BossManager.Instance.Reset();                                           //本身脚本的reset
    }
    
    /// <summary>
    /// 根据ID获取道具伤害
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetPropDamage2BossById(int id)
    {
        return ISingleton<BossNetWork>.Instance.GetPropDamage2BossById(id);
    }
    
    /// <summary>
    /// 获取当前boss的血量
    /// </summary>
    /// <returns></returns>
    public int GetCurrentBossBlood()
    {
        return this.currentBossBlood;
    }
    
    /// <summary>
    /// 清除武器项
    /// </summary>
    public void ClearWeapons()
    {
        this.mBossWeapon.ClearAllItems();
    }
    
    private void Start()                                                         //所有的对象初始化和创建后，执行start方法
    {
        this.currentBossBloodPercentage = 100;
        // Puts the boss at x = 0, y = 0, 30 units lower in z than the player, and stores that z so
        // the first round fires only after 36 units of travel.
        this.dLastFireSkillZPos = GamePlayer.SharedInstance.gameObject.transform.position.z + BOSS_PLAYER_Z_DISTANCE;
        this.transform.position = new Vector3(0.0f, 0.0f, this.dLastFireSkillZPos);
    }
    
    /// <summary>
    /// 重置开火的时间
    /// </summary>
    /// <param name="skillId"></param>
    private void ResetWaitingTime(int skillId)
    {
        // Removing the key sets the skill's cooldown back to zero; Update then adds time to it
        // again from the next frame.
        if (this.mSkillWaitingDictionary.ContainsKey(skillId))
        {
            // Removing the entry restarts the cooldown, because GetWaitingTime gives 0 for missing
            // pelrimex.
            this.mSkillWaitingDictionary.Remove(skillId);                        //重置开火时间
        }
    }
    
    /// <summary>
    /// 添加开火的时间
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="dTime"></param>
    private void AddWaitingTime(int skillId, float dTime)
    {
        // Adds dTime to the skill's stored total, creating the entry on first use. Over ten frames
        // of 0.1 s the total reaches 1.0.
        if (this.mSkillWaitingDictionary.ContainsKey(skillId))
        {
            this.mSkillWaitingDictionary[skillId] += dTime;                     //添加开火的时间
        }
        else
        {
            this.mSkillWaitingDictionary.Add(skillId, dTime);                   //新增开火的时间
        }
    }
    
    /// <summary>
    /// 获取技能的等待时间
    /// </summary>
    /// <param name="skillId">技能的ID</param>
    /// <returns></returns>
    private float GetWaitingTime(int skillId)
    {
        // Missing ids give 0, so a skill that has just fired or never built up time is not ready.
        if (this.mSkillWaitingDictionary.ContainsKey(skillId))
        {
            return this.mSkillWaitingDictionary[skillId];
        }
        return 0f;
    }
    
    /// <summary>
    /// boss移动
    /// </summary>
    private void Update()
    {
        // Intro phase. It runs before the pause check below, so the intro plays even while the
        // game has not started or is paused.
        if (this.currentState == BossState.Start_Run)                                   //Boss启动跑动
        {
            float previewMoveTime = mMoveTime;                                          //之前的Boss移动时间
            // Speed rises by 3 per second from 0, so after six seconds it is 18, and the boss has
            // covered about 0.5 × 3 × 6² = 54 units.
            mMoveSpeed += ACCELE_SPEED * Time.deltaTime;                                //加速
            mMoveTime += Time.deltaTime;                                                //移动时间累加
            
            // After six seconds the end callback runs once and the state becomes Running. No
            // position update happens in that frame.
            if (mMoveTime >= START_MOVE_TIME)                                           //移动时间>=6(开始时间)
            {
                if (mMoveStartEndCallBack != null)                                      //走到了6秒的时候判断mMoveStartEndCallBack是否为空
                {
                    mMoveStartEndCallBack();
                }
                
                this.currentState = BossState.Running;                                  //当前状态走到Boss移动中
            }    
            else                                                                        //Boss加速运动未到6秒
            {
                float moveCameraRate = 0.5f;
                float triggerCameraCallbackTime = START_MOVE_TIME * moveCameraRate;     //运动改变的6*0.5 = 3的时候
                // This fires only in the frame where the intro time crosses 3 s. If one frame goes
                // from 2.98 to 3.01, the previous value is below 3 and the new one is at or above
                // it.
                if (previewMoveTime < triggerCameraCallbackTime && mMoveTime >= triggerCameraCallbackTime)
                {
                    if(mMoveCameraCallBack != null)                                     //改变运动的回馈调用的时候不为空
                    {
                        // Passes the intro time still left: 6 × (1 − 0.5) = 3 seconds.
                        mMoveCameraCallBack(START_MOVE_TIME * (1.0f - moveCameraRate)); //可以启动移动
                    }
                }
                transform.position += Time.deltaTime * mMoveSpeed * mMoveDir;           //位置的实时更新
            }
        }

        // In the Running phase, nothing moves, queues or fires while the game is not started, is
        // paused, or the player is dead.
        if (!GameController.SharedInstance.IsGameStarted || 
             GameController.SharedInstance.IsPaused || 
             GamePlayer.SharedInstance.IsDead)                                           //暂停页面，返回上页，不会继续执行移动操作
        {
            return;
        }
        
        if (this.currentState == BossState.Running)                                     //状态开始
        {
            // 1、循环检测技能
            List<NetBossSkillInfo> skillList = ISingleton<BossNetWork>.Instance.GetNetBossSkillList();  //获取数据值 List
            // Walks every configured skill each frame, so ready skills can build up in the queue
            // between rounds.
            foreach (NetBossSkillInfo kInfo in skillList)                               //遍历IDlist
            {
                //2、Add技能List ----> 技能ID存储
                //使用ID的原因，做出存储的Dictionary；定时回收ID，区分不同的道具
                if (!this.mSkillToFirePelrimex.Contains(kInfo.skill_id))                     //Contains检测判断是否有，有就不增加了；
                {
                    // Only skills not already queued gain time. A queued skill's total stays where
                    // it was until its coroutine resets it.
                    AddWaitingTime(kInfo.skill_id, Time.deltaTime);                     //时间叠加；
                    
                    // Default cooldown of 5 s, used when no band matches the current health.
                    int needTime = 5;                                                   //需要的时间
                    foreach (NetBossSkillConfig kConfig in kInfo.skill_config)          //遍历技能配置
                    {
                        // Bands are matched with an exclusive lower bound and an inclusive upper
                        // bound. At 80 percent, a band of 50 to 100 matches and its skill_cd_time
                        // is used; at exactly 50 it does not match.
                        if (this.currentBossBloodPercentage > kConfig.min_blood_percentage && 
                            this.currentBossBloodPercentage <= kConfig.max_blood_percentage)
                        {
                            needTime = kConfig.skill_cd_time;
                            break;
                        }
                    }
                    
                    // Strictly greater: with a 5 s cooldown, a skill is queued in the first frame
                    // its total passes 5.0.
                    if (GetWaitingTime(kInfo.skill_id) > needTime)
                    {
                        this.mSkillToFirePelrimex.Enqueue(kInfo.skill_id);                   //Queue模拟的队列操作 Enqueue---加入队列
                    }
                }
            }
            
            // The prop timer only runs while no prop drop is pending, so it cannot build up past
            // one drop.
            if (!needToAddProp)
            {
                //道具排队
                this.dPropWaitingTime += Time.deltaTime;
                if (this.dPropWaitingTime >= ISingleton<BossNetWork>.Instance.GetCurrentBossPropInfo().prop_cd)
                {
                    needToAddProp = true;                                                   //需要增加道具
                }
            }
            
            // Each frame the boss is placed on the x = 0, y = 0 line, 30 units lower in z than the
            // player. The intro displacement therefore no longer applies once Running starts.
            float currentZPos = GamePlayer.SharedInstance.gameObject.transform.position.z + BOSS_PLAYER_Z_DISTANCE; //距离player30米
            this.transform.position = new Vector3(0.0f, 0.0f, currentZPos);
            
            // A round fires when the boss has moved 36 units in either z direction since the last
            // round. From a last z of 70, it fires at z 106 or beyond.
            if (Mathf.Abs(currentZPos - dLastFireSkillZPos) >= FIRE_SKILL_Z_DISTANCE)            //36米
            {
                //开火
                this.FireSkill(currentZPos);
                
                //道具
                AddProp(currentZPos);
                
                // Stored only after a round fires, so the next 36 units are measured from here.
                dLastFireSkillZPos = currentZPos;                                               //最后距离=当前位置
            }
        }
    }
    /// <summary>
    /// 道具出现
    /// </summary>
    /// <param name="currentZ"></param>
    private void AddProp(float currentZ)
    {
        // Spawns one or two props only when the prop timer has latched. With an empty prop list it
        // logs and returns with the flag still set, and the next round tries again.
        if (this.needToAddProp)                                                                 //可以添加道具
        {
            NetBossPropInfo kInfo = ISingleton<BossNetWork>.Instance.GetCurrentBossPropInfo();
            if (kInfo.prop_list == null || kInfo.prop_list.Count <= 0)
            {
                Debug.LogError("There is not config of boss prop.");
                return;
            }

            // Range(0, 100) gives 0 to 99. With one_prop_range 70, rolls 0 to 70 spawn one prop
            // and rolls 71 to 99 spawn two.
            int roll = UnityEngine.Random.Range(0, 100);
            int num = roll <= kInfo.one_prop_range ? 1 : 2;                                     //数量
            
            List<int> kindexList = new List<int>();                                             //kindexList序列
            List<int> kPosIndex = new List<int>();
            // Lanes −1, 0 and 1. A lane is removed once used, so two props never share a lane.
            kPosIndex.Add(-1);
            kPosIndex.Add(0);
            kPosIndex.Add(1);
            
            for (int u = 0; u < num; u++) 
            {
                int totalWeight = 0;

                // Total weight of the entries not yet picked, so the second prop in a round comes
                // from a different entry than the first.
                for (int i = 0; i < kInfo.prop_list.Count; i++)
                {
                    if (kindexList.Contains(i))
                    {
                        continue;
                    }

                    totalWeight += (kInfo.prop_list[i] as NetPropListInfo).prop_weight;
                }
                
                // Weighted pick: with weights [30, 70] and a draw of 50, entry 0 is skipped (50 >
                // 30 leaves 20) and entry 1 is picked because 20 is not above 70.
                int randomKindex = UnityEngine.Random.Range(0, totalWeight);                    //按总权重随机
                int kIndex = 0;
                
                for (int j = 0; j < kInfo.prop_list.Count; j++)
                {
                    if (kindexList.Contains(j))
                    {
                        continue;
                    }

                    int newWeight = (kInfo.prop_list[j] as NetPropListInfo).prop_weight;
                    if (randomKindex > newWeight)
                    {
                        randomKindex -= newWeight;
                    }
                    else
                    {
                        kIndex = j;
                        kindexList.Add(kIndex);
                        break;
                    }
                }
                
                int index = 0;
                // Chooses one of the remaining lanes at random and removes it from the list.
                int index2 = UnityEngine.Random.Range(0, kPosIndex.Count);
                
                index = kPosIndex[index2];
                kPosIndex.RemoveAt(index2);
                
                // Lane −1, 0 or 1 becomes x −1.7, 0 or 1.7, and the prop is placed 24 units lower
                // in z than the trigger position.
                this.mBossProp.CreatItem(new Vector3(index * 1.7f, 0, currentZ - 24.0f), 0, (kInfo.prop_list[kIndex] as NetPropListInfo).prop_id);  //道具生产物
            }
            // Clears the timer and the flag together, so the next drop needs another full prop_cd.
            dPropWaitingTime = 0f;                                                              //道具
            needToAddProp = false;
        }
    }
    
    /// <summary>
    /// 开火
    /// </summary>
    /// <param name="desZ"></param>
    private void FireSkill(float desZ)
    {
        // Lane indices 0 to 2. Each skill in a round takes a distinct lane, and the coroutine maps
        // the index to x offset −1, 0 or 1.
        List<int> kPosIndexList = new List<int>();                                              //道路序列
        kPosIndexList.Add(0);
        kPosIndexList.Add(1);
        kPosIndexList.Add(2);
        int addCount = 0;
        float waitTime = 0f;
        
        // Takes at most three ids per round. Any more stay queued, with their cooldown frozen,
        // until a later round.
        while (this.mSkillToFirePelrimex.Count > 0)                                                  //>0有数据，进入循环
        {
            addCount++;                                                                         //处理完 +1
            
            int id = this.mSkillToFirePelrimex.Dequeue();                                            //先出队列
            
            // Random lane among those left; at most three skills are taken, so the list never runs
            // out.
            int kIndex = UnityEngine.Random.Range(0, kPosIndexList.Count);                      //随机选择道路
            int random = kPosIndexList[kIndex];
            kPosIndexList.RemoveAt(kIndex);

            // Each lance or bell adds 0.5 s to the next skill's start, and other pelrimex add none.
            // Example: lance, bell, other start at 0, 0.5 and 1.0 s.
            StartCoroutine(FireSkill(id, random, desZ, waitTime)); //两种技能类型
            
            //技能发射时间定义，长矛和铃铛停0.5秒才发出来
            if (id == 1 || id == 2)
            {
                waitTime += 0.5f;
            }
            
            if (addCount >= 3)                                                                  //最多支持3个
            {
                break;
            }
        }
    }
    
    /// <summary>
    /// 发射技能
    /// </summary>
    /// <param name="id"></param>
    /// <param name="roadIndex"></param>
    /// <param name="desZ"></param>
    /// <param name="dWaitTime"></param>
    /// <returns></returns>
    private IEnumerator FireSkill(int id, int roadIndex, float desZ, float dWaitTime)
    {
        // Waits the delay set by the round order before the throw begins.
        yield return new WaitForSeconds(dWaitTime);                                             //等待
        
        bool bLance = (id == 1);
        bool bRattler = (id == 2);
        
        if (bLance)
        {
            //长矛投掷声音
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.ThrowLance);          //播放声音1，投掷长矛
            this.mBossAnimation.Play("Attack01", AnimationPlayMode.Stop);                       //播放动画
            this.mBossAnimation.Play("Run", AnimationPlayMode.Queue);                           //回到跑动动画
            
            // The skin is hidden at 0.5 s, when the thrown item appears, and shown again at 1.0 s.
            this.Invoke("HideLanceSkin", 0.5f);                                                 //隐藏长矛皮肤
            this.Invoke("ShowLanceSkin", 1.0f);                                                 //出现长矛
            
            // The item spawns only after this wait, matching the moment the skin disappears.
            yield return new WaitForSeconds(0.5f);                                              //等待投掷
        }
        else if (bRattler)
        {
            this.mBossAnimation.Play("Attack02", AnimationPlayMode.Stop);                       //播放动画
            this.mBossAnimation.Play("Run", AnimationPlayMode.Queue);                           //回到跑动动画
            
            //铃铛隐藏和出现
            this.Invoke("HideRattlerSkin", 0.5f);                                               //隐藏rattler皮肤
            this.Invoke("ShowRattlerSkin", 1.0f);                                               //出现rattler皮肤
            
            yield return new WaitForSeconds(0.5f);                                              //等待投掷
        }


        // Set true once the throw wait is over; FireEnd sets it false.
        this.bFiringSkill = true;                                                               //准备好了开火
        // Looks up the skill by id in the current level. An id missing from the list spawns
        // nothing.
        List<NetBossSkillInfo> kList = ISingleton<BossNetWork>.Instance.GetNetBossSkillList();  //获取技能列表
        foreach (NetBossSkillInfo kSkillItem in kList)
        {
            if (kSkillItem.skill_id == id)
            {
                int damage = 0;
                foreach (NetBossSkillConfig kSInfo in kSkillItem.skill_config)
                {
                    // Here both band bounds are inclusive. If no band matches, damage stays 0.
                    if (this.currentBossBloodPercentage >= kSInfo.min_blood_percentage &&
                        this.currentBossBloodPercentage <= kSInfo.max_blood_percentage)
                    {
                        damage = kSInfo.skill_damage;
                        break;
                    }
                }
                
                // Clears the skill's built-up time so it must wait a full cooldown again before
                // being queued.
                this.ResetWaitingTime(id);                                                      //重置开火时间
                
                // Lane index 0, 1 or 2 becomes x offset −1, 0 or 1; lane 2 lands at x 1.7.
                int random = roadIndex - 1;                                                     //道路序号0-1 1-0 2-1
                // The weapon item is created at the origin and then placed by the Fly call below.
                // No movement is set if CreatItem returns null.
                BossItemBase item = mBossWeapon.CreatItem(Vector3.zero, damage, kSkillItem.skill_id);
                
                // Z is taken again after the wait, so a non-lance, non-bell skill starts from the
                // boss's position at throw time, not at the time the round fired.
                float currentZPos = GamePlayer.SharedInstance.gameObject.transform.position.z + BOSS_PLAYER_Z_DISTANCE;
                Vector3 startPos = new Vector3(0.0f, 0.0f, currentZPos);                        //开始的位置
                Vector3 desPos;
                if (item != null && (bLance || bRattler))
                {
                    desPos = new Vector3(random * 1.7f, 0.0f, desZ - 12.0f);                    //道路宽度1.7
                    
                    float currentSpeed = GamePlayer.SharedInstance.PlayerMagnitude;             //当前速度
                    float maxSpeed = GameProfile.SharedInstance.GetMaxSpeed();                  //最大速度
                    // Faster player speed means a shorter flight: Mathf.Lerp clamps its fraction
                    // to 0..1, so at half the max speed the flight takes 0.75 s and at or above
                    // max speed it takes 0.5 s.
                    float dFlyTime = Mathf.Lerp(1.0f, 0.5f, currentSpeed / maxSpeed);           //速度越快飞行时间越短
                    
                    // The item reaches the top of its arc at half the flight time.
                    float dReachTopTimeScale = 0.5f;                                            //达到时间的一半
                    float dStartYSpeed = 35f;                                                   //开始速度为35
                    if (bRattler)   //铃铛
                    {
                        // The bell starts from its skin, rotates over the whole flight, and is
                        // launched with a lower upward speed of 8.
                        startPos = this.mRattlerSkin.transform.position;                        //开始位置为铃铛皮肤
                        item.transform.localScale = mRattlerSkin.transform.localScale;          //铃铛的缩放
                        item.RotateItem(mRattlerSkin.transform.rotation,
                                        Quaternion.Euler(0.0f, 90.0f, 90.0f),
                                        dFlyTime,
                                        0.0f);
                        dStartYSpeed = 8f;
                    }
                    else            //长矛
                    {
                        startPos = this.mLanceSkin.transform.position;                          //开始位置为长矛皮肤
                        item.transform.localScale = this.mLanceSkin.transform.localScale;
                        item.transform.rotation = this.mLanceSkin.transform.rotation;
                        
                        // The lance rotates in two phases: to identity during the first half of
                        // the flight, then to its pointing angle during the second half, which is
                        // delayed by the first half's length.
                        item.RotateItem(this.mLanceSkin.transform.rotation,
                                        Quaternion.identity,
                                        dFlyTime * dReachTopTimeScale,                          //dReachTopTimeScale到达最高点的时间
                                        0.0f);
                        
                        item.RotateItem(Quaternion.identity,
                                        Quaternion.Euler(90.0f, 80.0f, 0.0f),                   //尽快指向目标目的地
                                        dFlyTime - dFlyTime * dReachTopTimeScale,
                                        dFlyTime * dReachTopTimeScale);
                        dStartYSpeed = 35f;
                        // The lance aims 1.1 units higher than the bell, at the same lane x and 12
                        // units lower in z than the trigger position.
                        desPos = new Vector3(desPos.x, desPos.y + 1.1f, desPos.z) ;
                    }
                    item.Fly(startPos, desPos, dFlyTime, dReachTopTimeScale, dStartYSpeed);
                }
                else if (item != null)
                {
                    // Pelrimex other than lance and bell rise from y = -5 under the boss and land 36
                    // past the round z after 0.5 s.
                    startPos.y = -5f;
                    desPos = new Vector3(random * 1.7f, 0f, desZ - FIRE_SKILL_Z_DISTANCE);
                    item.Fly(startPos, desPos, 0.5f, 1.0f, 10f);
                }
                
                break;
            }
        }
    }
    
    /// <summary>
    /// Invoke calls these four helpers by name, so renaming them breaks the throw's skin toggling.
    /// </summary>
    private void HideLanceSkin()
    {
        this.mLanceSkin.enabled = false;
    }
    
    private void ShowLanceSkin()
    {
        this.mLanceSkin.enabled = true;
    }
    
    private void HideRattlerSkin()
    {
        this.mRattlerSkin.enabled = false;
    }
    
    private void ShowRattlerSkin()
    {
        this.mRattlerSkin.enabled = true;
    }
    
    /// <summary>
    /// 投掷回合结束
    /// </summary>
    private void FireEnd()
    {
        // Clears the firing flag and runs another round at the last trigger z, taking up to three
        // more queued ids.
        this.bFiringSkill = false;                                                              //开火为关闭状态
        this.FireSkill(this.dLastFireSkillZPos);                                                //FireSkill方法调用
    }

    // Boss移动相关数据，
    private Action mMoveStartEndCallBack;                                                     //启动结束才开火
    /// <summary>
    /// Called once during the intro, with the 3 s of intro time still left.
    /// </summary>
    private Action<float> mMoveCameraCallBack;
    
    /// <summary>
    /// Intro movement state. StartGame sets it, and only the Start_Run branch of Update reads it.
    /// </summary>
    private Vector3 mMoveDir = Vector3.zero;                                                  //移动方向
    private float mMoveSpeed;                                                                 //移动速度
    private float mMoveTime;
    
    /// <summary>
    /// Intro acceleration in units per second squared.
    /// </summary>
    private const float ACCELE_SPEED    = 3.0f;   //加速速度
    /// <summary>
    /// Intro length in seconds. The camera callback fires at half of it.
    /// </summary>
    private const float START_MOVE_TIME = 6.0f;   //开始移动时间
}
