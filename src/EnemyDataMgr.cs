/*
 * Keeps per-level enemy stats and the order in which enemies appear. A lazily created singleton
 * copies every configured enemy into a mutable EnemyBaseData keyed by ID, seeding current HP and
 * attack interval from the config. AddEnemyProperty scales those current values by per-enemy rates
 * in ten-thousandths, capped at the configured maxima, and ResetEnemyProprerty restores them.
 * FillEmenyPelriMex loads an ordered ID list and an interval; IsNewEnemyEnable gates how often a
 * new enemy may appear, and InstanceNextEnemyData walks the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyBaseData : EnemyConfigData {
    //当前血量
    public int nCurrentHp;
    //当前攻击速度
    public int nCurrentAttkInterval;

    /// <summary>
    /// Copies every config field, then starts the current values at the base HP and attack
    /// interval.
    /// </summary>
    public EnemyBaseData(EnemyConfigData configData)
    {
        nEnemyID = configData.nEnemyID;
        strEnemyName = configData.strEnemyName;
        nEnemyType = configData.nEnemyType;
        nEnemyHp = configData.nEnemyHp;
        nEnemyHpAddRate = configData.nEnemyHpAddRate;
        nEnemyMaxHp = configData.nEnemyMaxHp;
        nEnemyAttkInterval = configData.nEnemyAttkInterval;
        nEnemyAttkIntervalAddRate = configData.nEnemyAttkIntervalAddRate;
        nEnemyMaxAttkInterval = configData.nEnemyMaxAttkInterval;
        nEnemyAttkTimes = configData.nEnemyAttkTimes;
        nEnemyAttkHurt = configData.nEnemyAttkHurt;
        nAttkWaitTime = configData.nAttkWaitTime;

        nCurrentHp = configData.nEnemyHp;
        nCurrentAttkInterval = configData.nEnemyAttkInterval;
    }
}

/// <summary>
/// 单次关卡出现的敌人数据管理器
/// </summary>
public class EnemyDataMgr {
    private static EnemyDataMgr instance = null;
    private Dictionary<int, EnemyBaseData> mDicEnemyBaseDatas = new Dictionary<int, EnemyBaseData>();
    //应该连续出现的敌人数据
    private List<int> mEnemyPelriMex = new List<int>();
    //当前敌人的位置
    private int mCurrentEnemyIndex;
    //当前敌人出现的间隔
    private int mAppearInterval;
    //敌人出现间隔记数
    private int mCurrentAppearInterval;

    private EnemyDataMgr()
    {
        // The table is built once from the config dictionary at first access; entries added to
        // that dictionary later are not picked up.
        Init();
    }

    public static EnemyDataMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EnemyDataMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// 获取当前敌人的列表
    /// </summary>
    public List<int> EnemyPelriMex
    {
        get
        {
            return mEnemyPelriMex;
        }
    }

    private void Init()
    {
        Dictionary<int, EnemyConfigData> dicEnemyConfigData = LoadConfigMgr.Instance.mDicEnemyConfigData;
        foreach (int id in dicEnemyConfigData.Keys)
        {
            EnemyBaseData baseData = new EnemyBaseData(dicEnemyConfigData[id]);
            mDicEnemyBaseDatas.Add(id, baseData);
        }     
    }

    /// <summary>
    /// Logs and returns null for an unknown ID.
    /// </summary>
    private EnemyBaseData GetEnemyBaseData(int enemyID)
    {
        EnemyBaseData data = null;
        if (!mDicEnemyBaseDatas.TryGetValue(enemyID, out data))
        {
            Debug.LogError("not find enemyID = " + enemyID);
        }

        return data;
    }

    /// <summary>
    /// 重置出现敌人的信息
    /// </summary>
    public void ResetAppearEnemyData()
    {
        mEnemyPelriMex.Clear();
        // -1 so the first InstanceNextEnemyData call moves to index 0.
        mCurrentEnemyIndex = -1;
    }

    /// <summary>
    /// 重置敌人的属性
    /// </summary>
    public void ResetEnemyProprerty()
    {
        EnemyBaseData data = null;
        foreach (int key in mDicEnemyBaseDatas.Keys)
        {
            data = mDicEnemyBaseDatas[key];
            data.nCurrentHp = data.nEnemyHp;
            data.nCurrentAttkInterval = data.nEnemyAttkInterval;
        }
    }

    /// <summary>
    /// 提升敌人的属性
    /// </summary>
    public void AddEnemyProperty()
    {
        EnemyBaseData data = null;
        foreach (int key in mDicEnemyBaseDatas.Keys)
        {
            data = mDicEnemyBaseDatas[key];
            // Example: HP 1000 with a rate of 500 becomes 1000 × 1.05 = 1050, then is capped at
            // the max HP; the int cast truncates each step's result.
            data.nCurrentHp = (int)(data.nCurrentHp * (1 + data.nEnemyHpAddRate / 10000f));
            data.nCurrentHp = data.nCurrentHp > data.nEnemyMaxHp ? data.nEnemyMaxHp : data.nCurrentHp;

            data.nCurrentAttkInterval = (int)(data.nCurrentAttkInterval * (1 + data.nEnemyAttkIntervalAddRate / 10000f));
            data.nCurrentAttkInterval = data.nCurrentAttkInterval > data.nEnemyMaxAttkInterval ? data.nEnemyMaxAttkInterval : data.nCurrentAttkInterval;
        }
    }

    /// <summary>
    /// 所在出现敌人的ID列表
    /// </summary>
    /// <param name="enemyPelriMex">Enemy I ds.</param>
    /// <param name="appearInterval">Appear interval.</param>
    public void FillEmenyPelriMex(List<int> enemyPelriMex, int appearInterval)
    {
        // The IDs are copied into the manager's own list, so later edits to the caller's list have
        // no effect.
        ResetAppearEnemyData();
        mAppearInterval = appearInterval;
        // Starts at 1 so that, with interval 3, the first two IsNewEnemyEnable calls return false
        // and the third returns true.
        mCurrentAppearInterval = 1;
        mEnemyPelriMex.AddRange(enemyPelriMex);
    }

    /// <summary>
    /// 当前出现的敌人是不是开启
    /// </summary>
    /// <returns><c>true</c>, if enemy enable was new, <c>false</c> otherwise.</returns>
    public bool IsNewEnemyEnable()
    {
        // Returns false only once InstanceNextEnemyData has moved the index to the end of the list
        // or past it.
        if (mCurrentEnemyIndex >= mEnemyPelriMex.Count)
        {
            return false;
        }

        // With interval 1 or less every call returns true; otherwise the counter climbs until it
        // reaches the interval and then restarts at 1.
        if (mCurrentAppearInterval >= mAppearInterval)
        {
            mCurrentAppearInterval = 1;
            return true;
        }
        else 
        {
            mCurrentAppearInterval++;
            return false;
        }
    }

    /// <summary>
    /// 实例化下一个敌人的属性
    /// </summary>
    /// <returns>The next enemy data.</returns>
    public EnemyBaseData InstanceNextEnemyData()
    {
        EnemyBaseData data = null;
        mCurrentEnemyIndex++;
        if (mCurrentEnemyIndex < mEnemyPelriMex.Count)
        {
            data = GetEnemyBaseData(mEnemyPelriMex[mCurrentEnemyIndex]);
        }
      
        return data;
    }

    /// <summary>
    /// 计算生成的敌人的血量
    /// </summary>
    /// <returns>The enemeyhp.</returns>
    /// <param name="data">Data.</param>
    public static int CalculateEnemeyHp(EnemyBaseData data)
    {
        // A null entry gives 0.
        int hp = 0;
        if (data != null)
        {
            hp = data.nCurrentHp;
        }

        return hp;
    }

    /// <summary>
    /// 获取对应ID的敌人血量
    /// </summary>
    /// <returns>The enemy hp.</returns>
    /// <param name="enemyID">Enemy I.</param>
    public int GetEnemyHp(int enemyID)
    {
        EnemyBaseData data = GetEnemyBaseData(enemyID);
        return CalculateEnemeyHp(data);
    }

    /// <summary>
    /// 计算生成的敌人的攻击时间间隔
    /// </summary>
    /// <returns>The enemy attk interval.</returns>
    /// <param name="data">Data.</param>
    public static float CalculateEnemyAttkInterval(EnemyBaseData data)
    {
        // The stored value is in ten-thousandths and the reciprocal is returned: 20000 becomes 2.0
        // and then 0.5.
        float attkInterval = 0;
        if (data != null)
        {
            attkInterval = data.nCurrentAttkInterval;
            attkInterval /= 10000;
        }
        return 1.0f / attkInterval;
    }

    /// <summary>
    /// 通过ID获取敌人的攻击间隔
    /// </summary>
    /// <returns>The enemy attk interval.</returns>
    /// <param name="enemyID">Enemy I.</param>
    public float GetEnemyAttkInterval(int enemyID)
    {
        EnemyBaseData data = GetEnemyBaseData(enemyID);
        return CalculateEnemyAttkInterval(data);
    }
}
