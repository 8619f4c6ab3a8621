/*
 * Drops loot from an enemy. A random roll is matched against the rate ranges in the resurrect drop
 * config to pick one prop. The prop is spawned at the Bip01 bone, taken from the preload pools
 * when a PreLoadController exists and otherwise loaded from Resources. It then gets a ParabolaMove
 * to fly on and is added to GamePlayer's mDropItems.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyDropPropItem : MonoBehaviour {

    private Transform mBipTrans;

    public void DropPropItem(int frequency)
    {
        if (mBipTrans == null)
        {
            // The bone is looked up on the first drop and cached for later drops.
            mBipTrans = AssetMgr.Instance.GetTransObj("Bip01", transform);
        }

        Dictionary<int, ResurrectDropConfigData> tmpDictPropConfig = LoadConfigMgr.Instance.mResurrectDropConfigData;
        int rand = 0;
        ResurrectDropConfigData tmpData = null;
        GameObject propPrefab = null;
        Vector3 bonusSrcPosition = mBipTrans.position;
        MyBonusItem propBonus = null;

		// The integer Random.Range excludes its max, so rand falls in 1..9999. An entry matches
		// when rand lies inside its inclusive nMinRate..nMaxRate, so a roll of 4200 picks an entry
		// with range 4001–5000. If no range matches, nothing drops.
		rand = UnityEngine.Random.Range(1, 10000);
        foreach (int idIndex in tmpDictPropConfig.Keys)
        {
            tmpData = tmpDictPropConfig [idIndex];

			if (rand >= tmpData.nMinRate && rand <= tmpData.nMaxRate)
			{
                PackageTrackTransData p_trackData = CreateDropProp(tmpData.strResourcePropName);
                propPrefab = p_trackData != null ? p_trackData.mTrans.gameObject : null;
			    if(propPrefab != null)
			    {
					propBonus = propPrefab.GetComponent<MyBonusItem>();
					if(propBonus != null)
					{
						propBonus.mIsCreateDrop = true;
						propBonus.mPrefabPool = p_trackData.mPrefabPool;
						propBonus.mCanMoveTime = 0f;
						propPrefab.transform.position = bonusSrcPosition;
						propPrefab.transform.forward = transform.forward;

						ParabolaMove pm = propPrefab.GetComponent<ParabolaMove>();
						if(pm == null)
						{
							pm = propPrefab.AddComponent<ParabolaMove>();
						}
				
						pm.enabled = true;
						// Sets the parabola's peak height 0.03 above the bone.
						pm.mMaxY = bonusSrcPosition.y + 0.03f;

                        GamePlayer.SharedInstance.mDropItems.Add(p_trackData);
					}
				}
				
                // Stops at the first matching entry, even if the prop failed to spawn.
                break;	
			}	
        }
    }

    private static string g_PropPath = "NonPathModels/NewPickItem/";
    private PackageTrackTransData CreateDropProp(string prefabName)
    {
        GameObject prefab = null;
        PrefabPool pool = null;

        if (PreLoadController.Instance == null)
        {
            Object propItem = Resources.Load(g_PropPath + prefabName);
            if (propItem == null)
            {
                Debug.LogError("not find prop name = " + prefabName);
                return null;
            }
            prefab = Object.Instantiate(propItem) as GameObject;
        }
        else
        {
            // Names containing "prop_Coinprefab" use the coin pool and all other names use the
            // prop pool. A prefab not yet in the pool (index -1) is added on first request.
            eSaveRoadState state = prefabName.Contains("prop_Coinprefab")?eSaveRoadState.eSaveRoadState_Coin:eSaveRoadState.eSaveRoadState_Prop;
            int index = PreLoadTrackBuilder.GetPoolPrefabIndex(state, prefabName);
            if(index == -1) index = PreLoadTrackBuilder.AddPrefabToPool(state, prefabName);
            prefab = PreLoadTrackBuilder.OnSwapPrefab(state, index,null, ref pool).gameObject;
        }

        // Both spawn paths shrink the prop to 0.4 scale. On the Resources path, pool stays null.
        prefab.transform.localScale = Vector3.one * 0.4f;

        return new PackageTrackTransData { mTrans = prefab.transform, mPrefabPool = pool };
    }
}
