/*
 * Shows a dropped item flying from a world position to the UI and counts it as picked up.
 * DropItemMove looks up the item's drop type, spawns the matching pooled prefab hidden, and stores
 * the source point converted into UI-camera space. After the given delay StartMove parents it to
 * the UI camera, moves it to that point on the UI layer and shows it. LateUpdate then despawns it,
 * bumps the pick count and refreshes the in-game UI. A static list tracks all live items so
 * RemoveFlyDropItem can despawn them together.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItem : MonoBehaviour {
	
	public static LayerMask mUILayer    = LayerMask.NameToLayer("ui2");
	public static LayerMask mDefaultLayer=LayerMask.NameToLayer("Coins");
	
	/// <summary>
	/// Live spawned items; DestrioySelf removes each entry.
	/// </summary>
	static List<DropItem> DropItems = new List<DropItem>();
	
	Transform               mTrans;
	Vector3 			    mSrcScreenPos = Vector3.zero;
	static SpawnPool        g_DropSpawnPool;
	/// <summary>
	/// Index into the pool's per-prefab options, equal to the drop type, used when despawning.
	/// </summary>
	public int              mSpawnIndex;
	public float            mflyToMeterAlpha;
	
	bool                   mIsMove;
	float                  mLaterMoveTime;
	
	public void Init(){
		if( mTrans == null ){
			mTrans = transform;
		}
	}
	
	/// <summary>
	/// Sets the transform position.
	/// </summary>
	/// <param name="srcPos">Source position.</param>
	public void SetTransPos(Vector3 srcPos){
		// World point to screen pixels through the main camera, then back to world space through
		// the UI camera, with z flattened to 0 so the item sits on the UI plane.
		Vector3 srcScreenPos = srcPos;
		srcScreenPos         = GameCamera.SharedInstance.mMainCamera.WorldToScreenPoint( srcScreenPos );
		srcScreenPos         = UIDialogMgr.Instance.mUICamer.ScreenToWorldPoint( srcScreenPos );
		srcScreenPos.z       = 0;
		mSrcScreenPos        = srcScreenPos;
	}
	
	public static DropItem InstanceDropItem( eDropItemType dropItemType ){
		if( g_DropSpawnPool == null ) g_DropSpawnPool = PoolManager.Pools["DropItems"];
		// The drop type value is used directly as the per-prefab options index, so it must be in
		// range and have a prefab.
		if( g_DropSpawnPool._perPrefabPoolOptions.Count <= (int)dropItemType || g_DropSpawnPool._perPrefabPoolOptions[(int)dropItemType].prefab == null ){
			Debug.LogError( "not find spawnPool type = " + dropItemType );
			return null;
		}
		
		Transform child 	= g_DropSpawnPool.Spawn( g_DropSpawnPool._perPrefabPoolOptions[(int)dropItemType].prefab , Vector3.zero , Quaternion.identity,false,false);
		DropItem dropItem 	= child.GetComponent<DropItem>();
		if( dropItem == null ){
			Debug.LogError("not find DropItem type = " + dropItemType);
		}
		DropItems.Add(dropItem);
		// Reset skips the transform work while mTrans is still null on a first spawn; Init then
		// caches the transform.
		dropItem.Reset();
		dropItem.Init();
		// Stays hidden until StartMove shows it.
		NGUITools.SetActive(child.gameObject,false);
		
		return dropItem;
	}
	
	/// <summary>
	/// Drops the item move.
	/// </summary>
	/// <param name="itemID">Item I.</param>
	/// <param name="srcPos">源位置</param>
	/// 延时多少秒飞出去
	public static void DropItemMove( int itemID , Vector3 srcPos ,float waiteMoveTime){
		ItemData itemData = null;
		if( !LoadConfigMgr.Instance.mDicItemData.TryGetValue( itemID , out itemData) ){
			Debug.LogError("not find itemID = " + itemID );
			return;
		}
		
		DropItem dropItem = InstanceDropItem( (eDropItemType)itemData.nDropType);
		if( dropItem != null ){
			dropItem.mSpawnIndex = itemData.nDropType;
			dropItem.SetTransPos(srcPos);
			dropItem.MoveTarget(waiteMoveTime);
		}
	}
	/// <summary>
	/// 异步飞行这个物体
	/// </summary>
	/// <param name="laterMoveTime">Later move time.</param>
	public void MoveTarget( float laterMoveTime ){
		if( mTrans != null ){
			if (IsInvoking ("StartMove"))
				CancelInvoke ("StartMove");
			Invoke("StartMove",laterMoveTime);
		}
	}
	
	/// <summary>
	/// 真正的开始飞行
	/// </summary>
	void StartMove(){
		if( mTrans != null ){
			mIsMove                        = true;
			mflyToMeterAlpha               = 0;
			mTrans.parent                  = UIDialogMgr.Instance.mUICamer.transform;

			// Scaled up because it now lives in UI-camera space.
			mTrans.transform.localScale    = new Vector3(80,80,80);
			mTrans.position                = mSrcScreenPos;
			SetLayer(mTrans,mUILayer);
			NGUITools.SetActive(mTrans.gameObject,true);
		}
	}
	
	public void LateUpdate(){
		if(!GameController.SharedInstance.IsGameStarted || GameController.SharedInstance.IsPaused)
		{
			return;
		}
		// Nothing happens while the game is not started or paused; a moving item is despawned and
		// counted on the first frame it is handled here.
		if(mIsMove && mTrans!=null){
			//小龙人飞行的系数
			mflyToMeterAlpha               += 0.013f;
			DestrioySelf();
			GamePlayer.SharedInstance.nPickDropNum++;
			IngameUIMgr.Instance.UpdataPickDropItemNum();
			
		} 
	}
	
	/// <summary>
	/// Sets the layer on the object and, recursively, on all its descendants.
	/// </summary>
	void SetLayer( Transform trans , LayerMask mask ){
		trans.gameObject.layer =  mask;
		int nChildCout = trans.childCount;
		for( int nIdx = 0;nIdx < nChildCout ;nIdx++ ){
			SetLayer( trans.GetChild(nIdx) , mask );
		}
	}
	
	/// <summary>
	/// 飞行物体重置
	/// </summary>
	void Reset(){
		mIsMove = false;
		
		if (IsInvoking ("StartMove"))
			CancelInvoke ("StartMove");
		if( mTrans != null ){
			mTrans.parent        = g_DropSpawnPool.transform;
			mTrans.localPosition = Vector3.zero;
			mTrans.localRotation = Quaternion.identity;
			mTrans.localScale    = Vector3.one;

			SetLayer(mTrans,mDefaultLayer);
			NGUITools.SetActive( gameObject,false);
		}
	}
	
	void DestrioySelf(){
		if( g_DropSpawnPool != null ){
			// Despawns with the same per-prefab options entry it was spawned from.
			g_DropSpawnPool.Despawn( mTrans,g_DropSpawnPool._perPrefabPoolOptions[mSpawnIndex],false,false);
		}

		Reset();
		DropItems.Remove(this);
	}

	public static void RemoveFlyDropItem()
	{
		// Runs backwards because DestrioySelf removes the current entry from the list.
		for (int nIdx = DropItems.Count - 1; nIdx >= 0; -- nIdx)
		{
			DropItems[nIdx].DestrioySelf();
		}
	}
}
