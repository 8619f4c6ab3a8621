// Stand-in for PathologicalGames PoolManager (the game's customised copy): PrefabPool, the instances of one prefab in a SpawnPool.
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool
{
    public Transform prefab;

    /// <summary>
    /// Instances made, inactive, when the pool is created.
    /// </summary>
    public int preloadAmount = 1;

    /// <summary>
    /// How many instances ClearExcessPrefab keeps at most.
    /// </summary>
    public int limitAmount = 100;

    internal SpawnPool spawnPool;
    private readonly List<Transform> _spawned = new List<Transform>();
    private readonly List<Transform> _despawned = new List<Transform>();

    public PrefabPool(Transform prefab)
    {
        this.prefab = prefab;
    }

    private int totalCount
    {
        get { return _spawned.Count + _despawned.Count; }
    }

    internal bool IsSpawned(Transform instance)
    {
        return _spawned.Contains(instance);
    }

    /// <summary>
    /// Reuses a despawned instance (placed at pos/rot) or instantiates a new one.
    /// </summary>
    internal Transform SpawnInstance(Vector3 pos, Quaternion rot)
    {
        // Instances destroyed elsewhere (with a parent object, or by a scene load) are dropped.
        _despawned.RemoveAll(t => t == null);
        Transform inst;
        if (_despawned.Count == 0)
        {
            inst = SpawnNew(pos, rot);
        }
        else
        {
            inst = _despawned[0];
            _despawned.RemoveAt(0);
            inst.position = pos;
            inst.rotation = rot;
        }
        _spawned.Add(inst);
        return inst;
    }

    internal void DespawnInstance(Transform instance)
    {
        _spawned.Remove(instance);
        if (!_despawned.Contains(instance))
        {
            _despawned.Add(instance);
        }
    }

    private Transform SpawnNew(Vector3 pos, Quaternion rot)
    {
        Transform inst = (Transform)Object.Instantiate(prefab, pos, rot);
        inst.name += (totalCount + 1).ToString("#000");
        return inst;
    }

    /// <summary>
    /// Fills the pool up to preloadAmount inactive instances under the pool.
    /// </summary>
    internal void PreloadInstances()
    {
        while (totalCount < preloadAmount)
        {
            Transform inst = SpawnNew(Vector3.zero, Quaternion.identity);
            inst.gameObject.SetActive(false);
            inst.parent = spawnPool.transform;
            _despawned.Add(inst);
        }
    }

    /// <summary>
    /// Destroys despawned instances while the pool holds more than limitAmount.
    /// </summary>
    public void ClearExcessPrefab()
    {
        _despawned.RemoveAll(t => t == null);
        while (totalCount > limitAmount && _despawned.Count > 0)
        {
            Transform inst = _despawned[_despawned.Count - 1];
            _despawned.RemoveAt(_despawned.Count - 1);
            Object.Destroy(inst.gameObject);
        }
    }
}
