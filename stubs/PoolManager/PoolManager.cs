// Stand-in for PathologicalGames PoolManager (the game's customised copy, global namespace): the registry of spawn pools.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

/// <summary>
/// The spawn pools by name. A pool is registered by Create and forgotten once its object is destroyed.
/// </summary>
public class SpawnPoolsDict
{
    private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

    /// <summary>
    /// Throws for an unknown name, as PoolManager does.
    /// </summary>
    public SpawnPool this[string key]
    {
        get
        {
            SpawnPool pool;
            if (!TryGetValue(key, out pool))
            {
                throw new KeyNotFoundException(string.Format("A Pool with the name '{0}' not found. \nPools={1}", key, string.Join(", ", _pools.Keys)));
            }
            return pool;
        }
    }

    /// <summary>
    /// Makes a new object "&lt;poolName&gt;Pool" holding the pool and registers it under poolName.
    /// </summary>
    public SpawnPool Create(string poolName)
    {
        GameObject owner = new GameObject(poolName + "Pool");
        SpawnPool pool = owner.AddComponent<SpawnPool>();
        pool.poolName = poolName;
        _pools[poolName] = pool;
        return pool;
    }

    public bool TryGetValue(string poolName, out SpawnPool spawnPool)
    {
        if (_pools.TryGetValue(poolName, out spawnPool) && spawnPool == null)
        {
            _pools.Remove(poolName);
            spawnPool = null;
        }
        return spawnPool != null;
    }
}
