/*
 * Spawns the pooled objects for a track piece from per-type package road config, registers them by
 * road state in mPackageTrackDatas, and returns them to their pools later. PackageTrackpieceData
 * fills the dictionary, and on the coin list it may swap one coin for a "DropR" prop, throttled by
 * per-mode R counters on GamePlayer. It then hands the obstacle list to ObstacleDection.
 * DespawnPackageTrackpieceData resets NPC fire state, despawns every entry under the same state
 * key it was stored with, and empties the dictionary. GetPackageData and RemovePackageTrans look
 * up or drop single entries by transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class TrackPiece : DynamicElement
{

	/// <summary>
	/// 设置一个R道路包
	/// </summary>
	/// <param name="type"></param>
	void PackageTrackpieceData(PieceType type)
	{

        #region 有奖励的R图判断

        // handle starts true, but rate stays 0 outside dungeon and non-PVP endless play, so the
        // roll further down never succeeds in other modes.
        bool handle = true;
        ePlayGameMode mode = GameController.SharedInstance.mPlayGameMode;
        float rate = 0;
        if (mode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            int id = GameLevelMgr.SharedInstance.LevelToPlay;
            rate = RDropDataMgr.GetDropRate(mode, id);
            // No R is offered once the mode switch is off or this player's count has reached the
            // cap.
            if (!LEVEL_SWITCH || GamePlayer.SharedInstance.LevelRCount >= LEVEL_MAX_R_COUNT)
            {
                handle = false;
            }
        }
        else
        {
            if (mode == ePlayGameMode.ePlayGameMode_Endless && !GamePlayer.SharedInstance.mIsPVP)
            {
                rate = RDropDataMgr.GetDropRate(mode, 0);

                if (!ENDLESS_SWITCH || GamePlayer.SharedInstance.EndlessRCount >= ENDLESS_MAX_R_COUNT)
                {
                    handle = false;
                }
            }
        }

        #endregion

		// The dictionary is emptied without despawning its old entries;
		// DespawnPackageTrackpieceData is what returns them to their pools.
		mPackageTrackDatas.Clear();

		LoadConfigMgr.Instance.LoadPackageRoadDataConfigData();

		Dictionary<int, ReadlyRoadBaseDate> packageRoadConfigData = LoadConfigMgr.Instance.mPackageRoadConfigData;

		ReadlyRoadBaseDate m_readlyRoadBaseDate = null;
		Obstacle m_obstacle = null;
		List<PackageTrackTransData> plist = null;

		// A piece type with no config entry spawns nothing, but OnSpawnTrackPieceData still runs
		// and finds no obstacles.
		if(packageRoadConfigData.TryGetValue((int)type, out m_readlyRoadBaseDate))
		{

			foreach(eSaveRoadState tmpState in m_readlyRoadBaseDate.mDicReadlyRoadDates.Keys)
			{


				// Entries under the nothing state are never instantiated.
				if(tmpState != eSaveRoadState.eSaveRoadState_nothing)
				{
					List<PackageRoadBaseData> tmpList = m_readlyRoadBaseDate.mDicReadlyRoadDates[tmpState];
					
					PackageRoadBaseData m_occowData = null;
					
					int c = tmpList.Count;

					#region 有奖励的R图逻辑

                    // Only the coin list can roll for an R, and only while handle is true.
                    bool isSwap = false;
                    int rand_index = 0;
                    if (tmpState == eSaveRoadState.eSaveRoadState_Coin && handle)
                    {
                        // Random.Range with ints excludes the upper bound, so path is 1..9999.
                        // With rate 0.25, rand is 2500 and any path from 1 to 2500 picks a coin to
                        // swap.
                        int path = UnityEngine.Random.Range(1, 10000);
                        float rand = rate * 10000;
                        if (path <= rand)
                        {

                            handle = false;
                            isSwap = true;
                            rand_index = UnityEngine.Random.Range(0, c);
                        }
                    }

                    #endregion

					for(int i = 0; i < c; i++)
					{
						m_occowData = tmpList[i];

						PrefabPool prefab = null;
						Transform obj = null;
						eSaveRoadState tmpState2 = tmpState;
                        #region 掉R判断

                        // The chosen coin is spawned as the DropR prop instead, and its state
                        // becomes Prop. That state is also its dictionary key, so it is later
                        // despawned through the Prop pool it came from.
                        if (isSwap && rand_index == i)
                        {
                            tmpState2 = eSaveRoadState.eSaveRoadState_Prop;
                            // A -1 index means DropR is not yet in the Prop pool, so it is added
                            // first.
                            int dropIndex = PreLoadTrackBuilder.GetPoolPrefabIndex(tmpState2, "DropR");
                            if (dropIndex == -1)
                            {
                                dropIndex = PreLoadTrackBuilder.AddPrefabToPool(tmpState2, "DropR");
                            }

                            obj = PreLoadTrackBuilder.OnSwapPrefab(tmpState2, dropIndex, transform, ref prefab);
                            if (mode == ePlayGameMode.ePlayGameMode_Endless && !GamePlayer.SharedInstance.mIsPVP)
                            {
                                if (GamePlayer.SharedInstance.EndlessRCount <= ENDLESS_MAX_R_COUNT)
                                {
                                    GamePlayer.SharedInstance.EndlessRCount++;
                                }
                            }
                            else
                            {
                                if (mode == ePlayGameMode.ePlayGameMode_Fuben && GamePlayer.SharedInstance.LevelRCount <= LEVEL_MAX_R_COUNT)
                                {
                                    GamePlayer.SharedInstance.LevelRCount++;
                                }
                            }
                            // handle goes back to true after the swap, so at most one coin per
                            // list is replaced.
                            handle = true;
                        }
                        else
                        {
                            // Unswapped items use the config's nDateID as their pool prefab index.
                            obj = PreLoadTrackBuilder.OnSwapPrefab(tmpState2, m_occowData.nDateID, transform, ref prefab);
                        }
                        #endregion

						obj.gameObject.SetActive(true);
						
						if(tmpState2 == eSaveRoadState.eSaveRoadState_Obstacle)
						{
							m_obstacle = obj.GetComponent<Obstacle>();
							
							// Obstacle settings are written only when the component is newly
							// added; an existing Obstacle keeps its current values.
							if(m_obstacle == null)
							{
								m_obstacle = obj.gameObject.AddComponent<Obstacle>();
								
								m_obstacle.obstacleTypeChoose = m_occowData.eObstacleState;
								
								m_obstacle.mIsInit = false;
							}
						}
						else if(tmpState2 == eSaveRoadState.eSaveRoadState_Prop || tmpState2 == eSaveRoadState.eSaveRoadState_Coin || tmpState2 == eSaveRoadState.eSaveRoadState_SpecialPrefab)
						{
							InitOtherData(obj.gameObject, m_occowData);
						}
						
						// The position and Euler rotation from the config are applied relative to
						// this track piece's transform.
						obj.localPosition = m_occowData.vLocalPos;
						obj.localRotation = Quaternion.Euler(m_occowData.vLocalRoatation);


						PackageTrackTransData tmpData = new PackageTrackTransData();
						tmpData.mTrans = obj;
						tmpData.mPrefabPool = prefab;

						if(!mPackageTrackDatas.TryGetValue(tmpState2, out plist))
						{
							plist = new List<PackageTrackTransData>();
							mPackageTrackDatas.Add(tmpState2, plist);
						}

						plist.Add(tmpData);

						
					}
				}
				
			}
		}
	
		
		// Runs only after every item is placed, so detection sees the full obstacle list.
		OnSpawnTrackPieceData();
	}

	/// <summary>
	/// Each object is despawned under the key it was registered with. For a swapped DropR that key
	/// is Prop rather than Coin.
	/// </summary>
	void DespawnPackageTrackpieceData()
	{
		foreach(eSaveRoadState tmpState in mPackageTrackDatas.Keys)
		{
			List<PackageTrackTransData> plist = mPackageTrackDatas[tmpState];

			PackageTrackTransData mPackageTrackTransData = null;

			for(int i = 0, imax = plist.Count; i < imax; i++)
			{
				mPackageTrackTransData = plist[i];

				// ObstacleFire is reset before the object goes back to the pool, so a reused
				// object starts without leftover attack state.
				ResetOtherState(mPackageTrackTransData.mTrans.gameObject);

				PreLoadTrackBuilder.OnDespawnPrefab(tmpState, mPackageTrackTransData.mPrefabPool, mPackageTrackTransData.mTrans);
			}
		}

		mPackageTrackDatas.Clear();
	}

	void OnSpawnTrackPieceData()
	{
		if(mPackageTrackDatas.ContainsKey(eSaveRoadState.eSaveRoadState_Obstacle))
		{
			List<PackageTrackTransData> monsters = mPackageTrackDatas[eSaveRoadState.eSaveRoadState_Obstacle];

			ObstacleDection mObstacleDection = GetComponent<ObstacleDection>();

			if(mObstacleDection == null)
			{
				// The component is added by its type name when the piece does not already carry
				// one.
				mObstacleDection = gameObject.AddComponent("ObstacleDection") as ObstacleDection;
			}
			
			mObstacleDection.ExcuteObstacleDection(monsters);
		}
	}

	/// <summary>
	/// Turns on any bonus item in the spawned object and gives NPC attack children their end
	/// position, NPC type and thrown object from config before calling Init.
	/// </summary>
	void InitOtherData(GameObject go, PackageRoadBaseData data)
	{
		MyBonusItem mMyBonusItem = go.GetComponentInChildren<MyBonusItem>();

		if(mMyBonusItem != null)
		{
			mMyBonusItem.SetItemActive(true);
		}

        //npc攻击初始化
		ObstacleFire mObstacleFire = go.GetComponentInChildren<ObstacleFire>();

		if(mObstacleFire != null)
		{
			mObstacleFire.mEndPosition = data.mEndPosition;
			mObstacleFire.meNpcType= data.mNpcType;
			mObstacleFire.meThrowObj = data.mThrowObj;

			mObstacleFire.Init();

		}

	}
	//子控件 reset数据
	void ResetOtherState(GameObject go)
	{
		ObstacleFire mObstacleFire = go.GetComponentInChildren<ObstacleFire>();
		
		if(mObstacleFire != null)
		{
			mObstacleFire.Reset();
		}
	}


	/// <summary>
	/// Returns null when the state has no list or no entry holds that transform.
	/// </summary>
	public PackageTrackTransData GetPackageData(Transform trans, eSaveRoadState state)
	{
		PackageTrackTransData tmpData = null;

		if(mPackageTrackDatas.ContainsKey(state))
		{
			List<PackageTrackTransData> plist = mPackageTrackDatas[state];

			tmpData = plist.Find((PackageTrackTransData data)=>{return data.mTrans == trans;});
		}

		return tmpData;
	}

	/// <summary>
	/// Removes only the bookkeeping entry; the object is not despawned, and nothing is removed when
	/// no entry matches.
	/// </summary>
	public void RemovePackageTrans(Transform trans, eSaveRoadState state)
	{
		PackageTrackTransData tmpData = GetPackageData(trans, state);

		if(mPackageTrackDatas.ContainsKey(state))
		{
			List<PackageTrackTransData> plist = mPackageTrackDatas[state];

			plist.Remove(tmpData);
		}
	}

    /// <summary>
    /// Total follows LeftAndRight, so it equals 4, the number of real placements; None is -1 and
    /// lies outside that range.
    /// </summary>
    public enum CoinPlacement
    {
        None = -1,
        Left = 0,
        Center,
        Right,
        LeftAndRight,
        Total
    }

	/// <summary>
	/// The turn and zip line handlers share one signature, taking the piece and a segment index.
	/// </summary>
	public delegate void DoTurnHandler( TrackPiece trackPiece, int segmentIndex );

	public delegate void DoZipLineClearBaseHandler( TrackPiece trackPiece, int segmentIndex );

	public delegate void DoZipLineGrabHandler( TrackPiece trackPiece, int segmentIndex );

	public delegate void DoZipLineHangHandler( TrackPiece trackPiece, int segmentIndex );

	public delegate void DoZipLineLetGoHandler( TrackPiece trackPiece, int segmentIndex );
}
