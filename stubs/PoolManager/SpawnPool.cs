// Stand-in for PathologicalGames PoolManager (the game's customised copy): SpawnPool, the pool component whose transform holds its instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The two trailing bools of the customised Spawn/Despawn, read from the callers: the first says whether the pool
/// activates (Spawn) or deactivates (Despawn) the instance, the second whether it parents the instance under the
/// pool's transform. DropItem passes (false, false) and then hides and re-parents the item itself; OnSwapPrefab
/// and OnDespawnPrefab pass reparent false and set the parent themselves. As PoolManager does, the instance gets the
/// message OnSpawned after a spawn and OnDespawned before a despawn (with this pool as argument, no receiver needed).
/// </summary>
public class SpawnPool : MonoBehaviour
{
    public string poolName = "";

    /// <summary>
    /// The prefab pools set up for this pool; callers pick a prefab or a despawn target by position.
    /// </summary>
    public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

    private readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();
    private bool _dontDestroyOnLoad;

    public bool dontDestroyOnLoad
    {
        get { return _dontDestroyOnLoad; }
        set
        {
            _dontDestroyOnLoad = value;
            if (value)
            {
                Object.DontDestroyOnLoad(gameObject);
            }
        }
    }

    /// <summary>
    /// Registers the prefab pool and preloads its instances; a prefab that already has a pool here is not added twice.
    /// </summary>
    public void CreatePrefabPool(PrefabPool prefabPool)
    {
        if (GetPrefabPool(prefabPool.prefab) != null)
        {
            return;
        }
        prefabPool.spawnPool = this;
        _prefabPools.Add(prefabPool);
        prefabPool.PreloadInstances();
    }

    /// <summary>
    /// Spawns at the prefab's own position and rotation, active and under the pool.
    /// </summary>
    public Transform Spawn(Transform prefab)
    {
        return Spawn(prefab, prefab.position, prefab.rotation, true, true);
    }

    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, bool setActive, bool reparent)
    {
        PrefabPool prefabPool = GetPrefabPool(prefab);
        if (prefabPool == null)
        {
            // A prefab set up in _perPrefabPoolOptions is created on first use; any other prefab gets a new prefab pool.
            prefabPool = _perPrefabPoolOptions.Find(p => p.prefab == prefab) ?? new PrefabPool(prefab);
            CreatePrefabPool(prefabPool);
        }
        Transform inst = prefabPool.SpawnInstance(pos, rot);
        if (reparent)
        {
            inst.parent = transform;
        }
        if (setActive)
        {
            inst.gameObject.SetActive(true);
        }
        inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
        return inst;
    }

    /// <summary>
    /// Despawns an instance spawned by this pool: deactivated and back under the pool.
    /// </summary>
    public void Despawn(Transform instance)
    {
        PrefabPool prefabPool = _prefabPools.Find(p => p.IsSpawned(instance));
        if (prefabPool == null)
        {
            Debug.LogError(string.Format("SpawnPool {0}: {1} wasn't spawned from this pool.", poolName, instance.name));
            return;
        }
        Despawn(instance, prefabPool, true, true);
    }

    /// <summary>
    /// Despawns into the given prefab pool after the given seconds (at once for zero), deactivated and under the pool.
    /// </summary>
    public void Despawn(Transform instance, float seconds, PrefabPool prefabPool)
    {
        if (seconds <= 0f)
        {
            Despawn(instance, prefabPool, true, true);
            return;
        }
        StartCoroutine(DespawnAfterSeconds(instance, seconds, prefabPool));
    }

    private IEnumerator DespawnAfterSeconds(Transform instance, float seconds, PrefabPool prefabPool)
    {
        yield return new WaitForSeconds(seconds);
        if (instance != null && prefabPool.IsSpawned(instance))
        {
            Despawn(instance, prefabPool, true, true);
        }
    }

    /// <summary>
    /// Gives the instance back to the prefab pool the caller names, which it takes on trust.
    /// </summary>
    public void Despawn(Transform instance, PrefabPool prefabPool, bool deactivate, bool reparent)
    {
        if (prefabPool.spawnPool == null)
        {
            prefabPool.spawnPool = this;
            _prefabPools.Add(prefabPool);
        }
        instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
        if (deactivate)
        {
            instance.gameObject.SetActive(false);
        }
        if (reparent)
        {
            instance.parent = transform;
        }
        prefabPool.DespawnInstance(instance);
    }

    private PrefabPool GetPrefabPool(Transform prefab)
    {
        return _prefabPools.Find(p => p.prefab == prefab);
    }
}
