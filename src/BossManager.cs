/*
 * Scene-level access point to the boss. On first use, Instance instantiates the Boss prefab from
 * Resources and keeps its BossManager. Other code calls this manager to start, reset, damage or
 * query the boss, and each call is forwarded to the serialized BossBehaviour. Every forward except
 * StartGame assumes that component is assigned.
 */
using System;
using UnityEngine;

public class BossManager : MonoBehaviour
{
    [SerializeField] private BossBehaviour mBossBehaviour;
    private static BossManager _instance;
    public static BossManager Instance
    {
        get
        {
            // A fresh copy is instantiated at the origin whenever the cached reference is null,
            // including after the object has been destroyed, because Unity's == treats destroyed
            // objects as null.
            if (_instance == null)
            {
                //加载预设
                _instance = (Instantiate(Resources.Load("NonPathModels/Boss/Boss", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject).GetComponent<BossManager>();
            }
            return _instance;
        }  
    }
    
    public float dHurtCoefficient;
    
    /// <summary>
    /// 判断boos是否已经死亡
    /// </summary>
    /// <returns></returns>
    public bool     IsBossDead()
    {
        // Dead is also the state Reset sets, so a boss that was reset without being beaten counts
        // as dead here.
        return this.mBossBehaviour.currentState == BossState.Dead;
    }
    
    /// <summary>
    /// 获取Boss的位置函数
    /// </summary>
    /// <returns></returns>
    public Vector3  GetBossPosition()
    {
        return this.mBossBehaviour.transform.position;
    }
    
    /// <summary>
    /// 重置boss
    /// </summary>
    public void Reset()
    {
        this.mBossBehaviour.Reset();
    }
    
    /// <summary>
    /// 清除武器
    /// </summary>
    public void ClearWeapons()
    {
        this.mBossBehaviour.ClearWeapons();
    }

    public int GetPropDamage2BossById(int id)
    {
        return this.mBossBehaviour.GetPropDamage2BossById(id);      // 获取道具对boss的伤害
    }
    
    /// <summary>
    /// 调用扣血的方法
    /// </summary>
    /// <param name="num"></param>
    public void AddBlood(int num)
    {
        // Negative values deal damage and positive values heal. The behaviour ignores both outside
        // the Running state.
        this.mBossBehaviour.AddBlood(num);
    }
    
    /// <summary>
    /// 当前boss的血量
    /// </summary>
    /// <returns></returns>
    public int GetBossCurrentBlood()
    {
        return this.mBossBehaviour.GetCurrentBossBlood();
    }
    
    /// <summary>
    /// boss的攻击系数
    /// </summary>
    public float AttackAdd
    {
        set
        {
            // Writes straight into the behaviour's field, which its Reset puts back to 1.
            this.mBossBehaviour.dAttackAdd = value;
        }

        get
        {
            return this.mBossBehaviour.dAttackAdd;
        }
    }

    /// <summary>
    /// 在boss预设中给开启boss方法赋值
    /// </summary>
    /// <param name="MoveEndCallBack"></param>
    /// <param name="MoveCameraCallBack"></param>
    /// <param name="startTrans"></param>
    public void StartGame(Action MoveEndCallBack, Action<float> MoveCameraCallBack, Transform startTrans)
    {
        // Only this forward checks for a missing behaviour; the call is skipped silently if none
        // is assigned.
        if (this.mBossBehaviour != null)
        {
            this.mBossBehaviour.StartGame(MoveEndCallBack, MoveCameraCallBack, startTrans);
        }
    }
}
