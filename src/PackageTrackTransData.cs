using UnityEngine;

/// <summary>
/// An object placed on a track piece from a pool, with the prefab pool it goes back to.
/// </summary>
public class PackageTrackTransData
{
    public Transform mTrans;
    public PrefabPool mPrefabPool;
}
