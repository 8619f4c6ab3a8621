/*
 * Builds the visual for the chosen obstacle type as a child of this object. Without a preload
 * controller, the prefab is loaded from Resources by the enum name and instantiated. Otherwise an
 * instance is taken from the "Obstacle" pool through PreLoadTrackBuilder, and the prefab is
 * registered with the pool first if needed. The kept pool reference marks the obstacle as pooled
 * until OnDespawn hands the instance back.
 */
using UnityEngine;
using System;
public class Obstacle : MonoBehaviour {
	
	public ObstacleTypeItem obstacleTypeChoose;
	private GameObject obstacleGameObject;
    private PrefabPool mPrefabPool = null;

	/// <summary>
	/// Awake builds only while this is true, and clears it first so that Awake builds at most once.
	/// </summary>
	public bool mIsInit = true;
	// Use this for initialization
	void Awake () 
	{
        if (mIsInit)
		{
			mIsInit = false;
			Initial();
		}
	}
    static string strObstacleType = "Prefabs/Temple/environments/machu/";
	public void Initial()
	{
		// The Empty type builds nothing, so the obstacle stays unpooled.
		if(this.obstacleTypeChoose == ObstacleTypeItem.ObstacleTypeItem_Empty) return ;

        if (PreLoadController.Instance == null)
        {
            string path = strObstacleType + System.Enum.GetName(typeof(ObstacleTypeItem), obstacleTypeChoose);
            UnityEngine.Object obj = Resources.Load(path);
            if (obj != null)
            {
                obstacleGameObject = GameObject.Instantiate(obj) as GameObject;
                Transform t = obstacleGameObject.transform;
                t.parent = gameObject.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;

                obstacleGameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("error==========================================不存在障碍预制体=" + obstacleTypeChoose.ToString());
            }
        }
        else
        {
            SpawnPool spawnPool = PoolManager.Pools["Obstacle"]; 

            String tmpPrefabName =  System.Enum.GetName(typeof(ObstacleTypeItem), obstacleTypeChoose);
            int tmpIndex = PreLoadTrackBuilder.GetPoolPrefabIndex(eSaveRoadState.eSaveRoadState_Obstacle, tmpPrefabName);

            Transform newTransform = null;

            // An index of -1 means the prefab is not yet in the pool, so it is added and its new
            // index is used.
            if(tmpIndex != -1)
              newTransform = PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_Obstacle, tmpIndex, base.transform, ref mPrefabPool);
            else
            {
                tmpIndex = PreLoadTrackBuilder.AddPrefabToPool(eSaveRoadState.eSaveRoadState_Obstacle, tmpPrefabName);
                newTransform = PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_Obstacle, tmpIndex, base.transform, ref mPrefabPool);
            }

            obstacleGameObject = newTransform.gameObject;

            // Any Obstacle component on the pooled copy is destroyed, so this component is the
            // only one managing it.
            Obstacle tmpObstacle = newTransform.GetComponent<Obstacle>();
            if (tmpObstacle != null)
            {
                Destroy(tmpObstacle);
            }

            TargetFlyOut tmpTargetFlyOut = newTransform.GetComponentInChildren<TargetFlyOut>();
            if(tmpTargetFlyOut != null)       
                tmpTargetFlyOut.mSrcPos = Vector3.zero; 
        }
	}

    /// <summary>
    /// True only after a pooled build and before OnDespawn, because the Resources path never sets
    /// the pool.
    /// </summary>
    public bool IsInPool()
    {
        return mPrefabPool == null ? false : true;
    }

    /// <summary>
    /// Does nothing for non-pooled obstacles. It destroys any TargetFlyOut under the instance
    /// before returning it, then clears both references so that a repeated call does nothing.
    /// </summary>
    public void OnDespawn()
    {
       
        if (obstacleGameObject != null && mPrefabPool != null)
        {
            TargetFlyOut tmpTargetFlyOut = obstacleGameObject.GetComponentInChildren<TargetFlyOut>();
            if (tmpTargetFlyOut != null)
                Destroy(tmpTargetFlyOut);

            PreLoadTrackBuilder.OnDespawnPrefab(eSaveRoadState.eSaveRoadState_Obstacle, mPrefabPool, obstacleGameObject.transform);

            mPrefabPool = null;
            obstacleGameObject = null;
        }
    }

	/// <summary>
	/// Returns false for Empty and for any type whose name contains "Group", and true for every
	/// other type.
	/// </summary>
	public bool isBaseObstacles()
	{
		if(this.obstacleTypeChoose == ObstacleTypeItem.ObstacleTypeItem_Empty) return false;
		string namestr = System.Enum.GetName(typeof(ObstacleTypeItem), obstacleTypeChoose);

		if(namestr.IndexOf("Group")>=0){//Block_Left_60_Group
			return false;
		}
		return true;
		
	}

	/// <summary>
	/// Needs at least one child, since GetChild(0) throws otherwise.
	/// </summary>
	public void AddDropObstacleScript(){
		if(this.transform.GetChild(0).GetComponent<DropObstacle>() == null){
			this.transform.GetChild(0).gameObject.AddComponent("DropObstacle");
		}

	}
	
}
