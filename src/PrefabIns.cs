/*
 * Awake exposes this component via static ShareInstance; it holds two inspector-set transform
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabIns : MonoBehaviour {

    public static PrefabIns ShareInstance;
    public List<Transform> Prefab_NewEnemys;
    public List<Transform> mCrashEnemy;
    void Awake()
    {
        ShareInstance = this;
    }
}
