/*
 * Builds object pools for track pieces. Config files under NewConfigs list one "id,name" line per
 * prefab for each road state. StartPreLoad reads each state's file into the static
 * mDicRoadBaseData. It loads every named prefab from the path prefix at that state's index in
 * strDatePath, and appends one PrefabPool slot per prefab to the state's SpawnPool. Later callers
 * spawn and despawn by slot position through OnSwapPrefab and OnDespawnPrefab. AddPrefabToPool
 * appends extra slots at runtime and records their position for GetPoolPrefabIndex. States map to
 * pool names (TrackMesh, Coin, Obstacle, Prop, SpecialPrefab) through separate if-chains in
 * several methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One config entry: its state, numeric id and prefab name.
/// </summary>
public class RoadBaseDate
{
    public eSaveRoadState eState;
    public int nDateID;
    public string strLoadName;
}

public class PreLoadTrackBuilder : MonoBehaviour
{
    private GameObject mPoolRoot;
    /// <summary>
    /// Holds one list per state, from 0 to eSaveRoadState_Max minus 1. StartPreLoad clears and
    /// rebuilds it.
    /// </summary>
    public static Dictionary<eSaveRoadState, List<RoadBaseDate>> mDicRoadBaseData = new Dictionary<eSaveRoadState, List<RoadBaseDate>>();
    /// <summary>
    /// Indexed by (int)state, with five prefixes, so every state value used must be below 5. The
    /// first and third entries are the same path, as are the second and fourth.
    /// </summary>
    private static string[] strDatePath = new string[] { "Prefabs/Temple/environments/machu/", "NonPathModels/NewPickItem/", "Prefabs/Temple/environments/machu/", "NonPathModels/NewPickItem/", "Prefabs/SpecialPrefab/" };

    /// <summary>
    /// Returns nDateID of the first entry with this exact name, or -1 when the state or name is
    /// absent. For preloaded entries this is the file's id column; for runtime-added ones it is the
    /// slot position.
    /// </summary>
    public static int GetPoolPrefabIndex(eSaveRoadState state, string prefabeName)
    {
        if (mDicRoadBaseData.ContainsKey(state))
        {
            List<RoadBaseDate> tDataList = mDicRoadBaseData[state];
            RoadBaseDate tData = tDataList.Find(baseData => baseData.strLoadName == prefabeName);
            if (tData != null)
            {
                return tData.nDateID;
            }
        }
        return -1;
    }

    public static int AddPrefabToPool(eSaveRoadState state, string prefabeName)
    {
        // None is rejected before any pool lookup or load.
        if (state == eSaveRoadState.eSaveRoadState_None)
        {
            return -1;
        }
        // Only Coin, Obstacle, Prop and SpecialPrefab pick a pool in this chain.
        SpawnPool tPool = null;
        if (state == eSaveRoadState.eSaveRoadState_Coin)
        {
            tPool = PoolManager.Pools["Coin"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Obstacle)
        {
            tPool = PoolManager.Pools["Obstacle"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Prop)
        {
            tPool = PoolManager.Pools["Prop"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_SpecialPrefab)
        {
            tPool = PoolManager.Pools["SpecialPrefab"];
        }
        string strPrefabeName = strDatePath[(int)state] + prefabeName;
        GameObject go = Resources.Load(strPrefabeName, typeof(GameObject)) as GameObject ;
        if (go == null)
        {
            Debug.LogError("prefabName = " + strPrefabeName);
            return -1;
        }        
        PrefabPool tPrefabPool = new PrefabPool(go.transform);  
        // A runtime-added prefab gets one preloaded instance and a limit of one.
        tPrefabPool.preloadAmount = 1;
        tPrefabPool.limitAmount = 1;
        // The slot index is the count before appending, i.e. the new slot's position. With 7
        // existing slots, this returns 7.
        int tIndex = tPool._perPrefabPoolOptions.Count;
        tPool._perPrefabPoolOptions.Add(tPrefabPool);
        tPool.CreatePrefabPool(tPrefabPool);
        // The record is made only if StartPreLoad has already created a list for this state.
        AddRoadBaseData(state, prefabeName, tIndex);
        return tIndex;
    }

    public static void AddRoadBaseData(eSaveRoadState state, string prefabeName, int index)
    {
        if (mDicRoadBaseData.ContainsKey(state))
        {
            RoadBaseDate tBaseData = new RoadBaseDate();
            tBaseData.eState = state;
            tBaseData.nDateID = index;
            tBaseData.strLoadName = prefabeName;
            mDicRoadBaseData[state].Add(tBaseData);
        }
    }

    /// <summary>
    /// poolIndex is a position in the state's _perPrefabPoolOptions. The matching PrefabPool is
    /// written back through the ref so the caller can pass it to OnDespawnPrefab. The spawned
    /// transform is parented and its local position, rotation and scale are reset.
    /// </summary>
    public static Transform OnSwapPrefab(eSaveRoadState state, int poolIndex, Transform parant, ref PrefabPool prefabPool)
    {
        SpawnPool tPool = null;
        if (state == eSaveRoadState.eSaveRoadState_Coin)
        {
            tPool = PoolManager.Pools["Coin"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Obstacle)
        {
            tPool = PoolManager.Pools["Obstacle"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Prop)
        {
            tPool = PoolManager.Pools["Prop"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Road)
        {
            tPool = PoolManager.Pools["TrackMesh"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_SpecialPrefab)
        {
            tPool = PoolManager.Pools["SpecialPrefab"];
        }
        // States outside the five mapped ones return null without spawning.
        if (tPool == null)
        {
            return null;
        }
        prefabPool = tPool._perPrefabPoolOptions[poolIndex];
        Transform tTrans = tPool.Spawn(prefabPool.prefab, Vector3.zero, Quaternion.identity, true, false);
        tTrans.parent = parant;
        tTrans.localPosition = Vector3.zero;
        tTrans.localRotation = Quaternion.identity;
        tTrans.localScale = Vector3.one;
        return tTrans;
    }

    /// <summary>
    /// Expects the PrefabPool that OnSwapPrefab returned for this transform. After the despawn, the
    /// transform is moved back under the pool's own object.
    /// </summary>
    public static void OnDespawnPrefab(eSaveRoadState state, PrefabPool prefabPool, Transform trans)
    {
        SpawnPool tPool = null;
        if (state == eSaveRoadState.eSaveRoadState_Coin)
        {
            tPool = PoolManager.Pools["Coin"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Obstacle)
        {
            tPool = PoolManager.Pools["Obstacle"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Prop)
        {
            tPool = PoolManager.Pools["Prop"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_Road)
        {
            tPool = PoolManager.Pools["TrackMesh"];
        }
        else if (state == eSaveRoadState.eSaveRoadState_SpecialPrefab)
        {
            tPool = PoolManager.Pools["SpecialPrefab"];
        }
        if (tPool != null)
        {
            tPool.Despawn(trans, prefabPool, true, false);
            trans.parent = tPool.transform;
        }
    }

    /// <summary>
    /// Picks the config file name per state; any state outside the five cases, such as None, reads
    /// the road file.
    /// </summary>
    static public string GetSavePathName(eSaveRoadState state)
    {
        switch (state)
        {
            case eSaveRoadState.eSaveRoadState_Road:
                return "PrefabRoadName";
            case eSaveRoadState.eSaveRoadState_Coin:
                return "PrefabCoinName";
            case eSaveRoadState.eSaveRoadState_Obstacle:
                return "PrefabObstacleName";
            case eSaveRoadState.eSaveRoadState_Prop:
                return "PrefabPropName";
            case eSaveRoadState.eSaveRoadState_SpecialPrefab:
                return "SpecialPrefabName";
            default:
                return "PrefabRoadName";
        }
    }

    /// <summary>
    /// Returns the named pool, creating it on first use. dontDestroyOnLoad is set on every call, so
    /// pools survive scene loads.
    /// </summary>
    static public SpawnPool GetPool(eSaveRoadState state)
    {
        string strPoolName = string.Empty;
        if (state == eSaveRoadState.eSaveRoadState_Road)
        {
            strPoolName = "TrackMesh";                
        }
        else if (state == eSaveRoadState.eSaveRoadState_Coin)
        {
            strPoolName = "Coin";
        }
        else if (state == eSaveRoadState.eSaveRoadState_Obstacle)
        {
            strPoolName = "Obstacle";
        }
        else if (state == eSaveRoadState.eSaveRoadState_Prop)
        {
            strPoolName = "Prop";
        }
        else if (state == eSaveRoadState.eSaveRoadState_SpecialPrefab)
        {
            strPoolName = "SpecialPrefab";
        }
        SpawnPool tPool = null;
        if (!PoolManager.Pools.TryGetValue(strPoolName, out tPool))
        {
            tPool = PoolManager.Pools.Create(strPoolName);
        }
        tPool.dontDestroyOnLoad = true;
        return tPool;
    }

    /// <summary>
    /// Each line is split on commas after a trailing carriage return is trimmed. A line with more
    /// than two fields, or with a non-integer first field, is logged and skipped, so a blank
    /// trailing line is dropped. For example, "12,Stone" becomes id 12, name "Stone".
    /// </summary>
    static public List<RoadBaseDate> LoadRoadData(eSaveRoadState state)
    {
        string strSaveName = string.Empty;
        string[] strRoadList = null;
        List<RoadBaseDate> tList = new List<RoadBaseDate>();
        strSaveName = "NewConfigs/" + GetSavePathName(state);
        TextAsset textAsset = (TextAsset)Resources.Load(strSaveName, typeof(TextAsset));
        strRoadList = textAsset.text.Split('\n');
        int nSize = strRoadList.Length;
        for (int i = 0; i < nSize; ++i)
        {
            string lineInfo = strRoadList[i];
            lineInfo = lineInfo.Trim('\r');
            string[] strContent = lineInfo.Split(',');
            if (strContent.Length > 2)
            {
                Debug.LogError("load path is error = " + strSaveName);
                continue;
            }
            int nID = 0;
            if (!int.TryParse(strContent[0], out nID))
            {
                Debug.LogError("loadpath id is err = ");
                continue;
            }
            RoadBaseDate tBaseDate = new RoadBaseDate();
            tBaseDate.eState = state;
            tBaseDate.nDateID = nID;
            tBaseDate.strLoadName = strContent[1];
            tList.Add(tBaseDate);
        }
        return tList;
    }

    public IEnumerator StartPreLoad(GameObject poolMgr)
    {
        mPoolRoot = poolMgr;
        // Clearing first keeps Dictionary.Add from throwing on a duplicate state key if preload
        // runs again.
        mDicRoadBaseData.Clear();
        int loadWaitCount = 0;
        List<RoadBaseDate> tList = null;
        // States are walked in numeric order, and i also indexes strDatePath, so enum order and
        // path order must match.
        for (int i = 0; i < (int)eSaveRoadState.eSaveRoadState_Max; i++)
        {
            eSaveRoadState state = (eSaveRoadState)i;
            tList = LoadRoadData(state); 
            mDicRoadBaseData.Add(state, tList);
            int size = tList.Count;
            for (int j = 0; j < size; ++j)
            {
                // The counter spans all states and yields one frame every 15 prefabs. For 40
                // prefabs it yields before the 15th and the 30th.
                loadWaitCount++;
                if (loadWaitCount >= 15)
                {
                    loadWaitCount = 0;
                    yield return 1;
                }
                SpawnPool pool = GetPool(state);
                if (pool != null)
                {
                    if (mPoolRoot != null)
                    {
                        // Pools go under the PoolMgr object, which lives under the persistent
                        // PreLoadController.
                        pool.transform.parent = mPoolRoot.transform;
                    }
                    string prefabName = strDatePath[i] + tList[j].strLoadName;
                    GameObject go = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
                    if (go == null)
                    {
                        Debug.LogError("prefabName = " + prefabName);
                        Debug.LogError("eSaveRoadState = " + state);
                        // A missing prefab stays in the name map but gets no pool slot, so the
                        // pelrimex recorded by later entries no longer match slot positions.
                        continue;
                    }
                    PrefabPool prefabPool = new PrefabPool(go.transform);
                    // Every listed state currently gets one instance; a state missing from this
                    // chain would get zero.
                    int tempCount = 0;
                    if (state == eSaveRoadState.eSaveRoadState_Road)
                    {
                        tempCount = 1;
                    }
                    else if (state == eSaveRoadState.eSaveRoadState_Coin)
                    {
                        tempCount = 1;
                    }
                    else if (state == eSaveRoadState.eSaveRoadState_Obstacle)
                    {
                        tempCount = 1;
                    }
                    else if (state == eSaveRoadState.eSaveRoadState_Prop)
                    {
                        tempCount = 1;
                    }
                    else if (state == eSaveRoadState.eSaveRoadState_SpecialPrefab)
                    {
                        tempCount = 1;
                    }
                    prefabPool.preloadAmount = tempCount;
                    prefabPool.limitAmount = tempCount;
                    // Slots are appended in file line order; OnSwapPrefab relies on that position.
                    pool._perPrefabPoolOptions.Add(prefabPool);
                    pool.CreatePrefabPool(prefabPool);
                }
            }          
        }
        yield return 0;
    }
	
	/// <summary>
	/// Trims every pool slot of every state back with ClearExcessPrefab, then forces a garbage
	/// collection. GetPool creates any pool that does not yet exist.
	/// </summary>
	public static void ClearExcessPrefabe()
	{
		for (int i = 0; i < (int)eSaveRoadState.eSaveRoadState_Max; i++)
        {
            eSaveRoadState state = (eSaveRoadState)i;
			SpawnPool pool = GetPool(state);
			int size = pool._perPrefabPoolOptions.Count;
			for (int j = 0; j < size; j ++)
			{
				pool._perPrefabPoolOptions[j].ClearExcessPrefab();
			}
		}
        System.GC.Collect();
	}
}
