using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pooled element of the track. It remembers the pool and the prefab pool it was spawned from,
/// so it can go back there. The pool itself sends OnSpawned and OnDespawned.
/// </summary>
public class DynamicElement : MonoBehaviour
{
    /// <summary>
    /// Prefab pools of the track meshes loaded by path (used when nothing was preloaded).
    /// </summary>
    public static Dictionary<string, PrefabPool> loaded_prefabs = new Dictionary<string, PrefabPool>();

    [System.NonSerialized] public SpawnPool Pool;
    [System.NonSerialized] public PrefabPool prefabPool;

    /// <summary>
    /// The pool of the track meshes ("TrackMesh"), created on first use.
    /// </summary>
    public static SpawnPool trackmeshpool
    {
        get { return PreLoadTrackBuilder.GetPool(eSaveRoadState.eSaveRoadState_Road); }
    }

    /// <summary>
    /// Spawns the mesh at fullPath from the track mesh pool, giving it a prefab pool on first use.
    /// Null when no such prefab exists.
    /// </summary>
    public static GameObject SetTrackMesh(string fullPath)
    {
        PrefabPool pool;
        if (!loaded_prefabs.TryGetValue(fullPath, out pool))
        {
            GameObject prefab = Resources.Load(fullPath, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                return null;
            }
            pool = new PrefabPool(prefab.transform);
            trackmeshpool._perPrefabPoolOptions.Add(pool);
            trackmeshpool.CreatePrefabPool(pool);
            loaded_prefabs.Add(fullPath, pool);
        }
        return trackmeshpool.Spawn(pool.prefab, Vector3.zero, Quaternion.identity, true, false).gameObject;
    }

    /// <summary>
    /// Gives the element back to its pool: inactive and under the pool.
    /// </summary>
    public void Despawn()
    {
        Pool.Despawn(transform, prefabPool, true, true);
    }
}
