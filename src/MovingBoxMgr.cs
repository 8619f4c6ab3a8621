/*
 * Schedules mystery boxes during a run and settles them when the run ends. Update calls Spawn
 * every BoxApearIntervalTime seconds, and Spawn places a box beside the player, slightly faster
 * than it, if the single slot is free and the round quota remains. Boxes free the slot and record
 * catches through ShareInstance, and CheckIsCanCatchBox turns the catch count into rewards before
 * the result screen.
 */
using UnityEngine;

public class MovingBoxMgr : MonoBehaviour {
    /// <summary>
    /// Only one box may be alive at a time; a round allows 50 spawns, refilled by Reset.
    /// </summary>
    public const int MAX_INSTANCE_COUNT_AT_THE_SAME_TIME = 1;
    public const int MAX_INSTANCE_COUNT_IN_ONE_ROUND = 50;

	private SpawnPool mMysteryBoxPool;
	[SerializeField] public float BoxApearIntervalTime = 30f;
	[SerializeField] public float DistanceBehindPlayer = 4f;
	[SerializeField] public float SpeedGreaterThanPlayer = 5f;

	private float mTimeTick = 0;

	/// <summary>
	/// Set in Awake; MovingBox uses it to free the slot and count catches.
	/// </summary>
	public static MovingBoxMgr ShareInstance = null;

    [HideInInspector]
    public int BoxInstanceCount;

    [HideInInspector]
    public int MaxInstanceCount;

    [HideInInspector]
    public int CurInstanceInOneRound;

	/// <summary>
	/// The catch total is kept through DataLock under "CatchCount"; a stored value of 999999999 or
	/// more reads as 0.
	/// </summary>
	[HideInInspector]
	public int CatchCount
	{
		get{
			int value =DataLock.Instance.getSimpleData ("CatchCount");
			value = (value>=999999999) ? 0 : value;
			return value;
		}
		
		set{
			DataLock.Instance.setSimpleData ("CatchCount", value);
		}
	}


	void Awake()
	{
		ShareInstance = this;
	}

	private GamePlayer gamePlayer
	{
		get
		{
			return GamePlayer.SharedInstance;
		}
	}

	public void Spawn()
	{
        TrackPiece onPiece = gamePlayer.OnTrackPiece;
        float moveSpeed = gamePlayer.PlayerMagnitude;
		GameController gameController = GameController.SharedInstance;
		Transform playerTransform = gamePlayer.transform;
		
		moveSpeed += SpeedGreaterThanPlayer;
		Vector3 pos = gamePlayer.currentPosition;
		pos.y += 0.4f;
		
		GameModeSubwayRoad onSubway = GameModeSubwayRoad.Middle;
		if (gameController.CurrentGameMode == GameMode.Subway)
		{
			switch (gameController.CurrentPlayerAimLocation)
			{
			// When the player aims at an outer lane the box takes the middle lane, with no
			// sideways shift of the spawn point.
			case GameModeSubwayRoad.Left:
				{
                    onSubway = GameModeSubwayRoad.Middle;
				}
				break;
			case GameModeSubwayRoad.Middle:
				{
					int randColumn = 0;
					// Range(1, 10) yields 1 to 9, so the right lane (even) comes up 4 times in 9
					// and the left 5 in 9; the spawn point moves 1.7 sideways to match.
					int rand = UnityEngine.Random.Range(1, 10);
					randColumn = rand % 2 == 0 ? 1 : -1;
					Vector3 offsetV = randColumn * gamePlayer.transform.right * 1.7f;
					pos = pos + offsetV;
                    onSubway = randColumn > 0 ? GameModeSubwayRoad.Right : GameModeSubwayRoad.Left;

				} break;
			case GameModeSubwayRoad.Right:
				{
                    onSubway = GameModeSubwayRoad.Middle;
				}
				break;
			}
		}

        if (BoxInstanceCount < MAX_INSTANCE_COUNT_AT_THE_SAME_TIME
            && CurInstanceInOneRound > 0)
        {
            BoxInstanceCount++;
		    CurInstanceInOneRound --;
		    spawnBox(onPiece, pos, moveSpeed, onSubway);	
        }
		
	}

	public void Reset()
	{
		CatchCount = 0;
		mTimeTick = 0;
        BoxInstanceCount = 0;
        CurInstanceInOneRound = MAX_INSTANCE_COUNT_IN_ONE_ROUND;
	}

	private void spawnBox(TrackPiece onPiece, Vector3 postion, float moveSpeed, GameModeSubwayRoad curOnSubway)
	{
		mMysteryBoxPool = PoolManager.Pools ["MysteryBoxPool"];     
		Transform _item = mMysteryBoxPool.Spawn(mMysteryBoxPool._perPrefabPoolOptions[0].prefab , postion , Quaternion.identity , true , true );  
		MovingBox curBox = _item.GetComponent<MovingBox>();
		// Runs on the manager: InitMovingBox deactivates the box, and a coroutine started on the
		// box would stop with it.
		StartCoroutine(curBox.InitMovingBox(onPiece, postion, moveSpeed, 20f, curOnSubway));
		
		IngameUIMgr.Instance.mIngameMainUI.EnemyShowStarted(2);
	}
	/// <summary>
	/// Grants one cached normal box reward per catch, then opens the reward window, whose close
	/// callback finishes the run; with no catches the run finishes at once.
	/// </summary>
	public void CheckIsCanCatchBox()
	{
		int CatchCount = 0;
		if (ShareInstance != null)
		{
			CatchCount = ShareInstance.CatchCount;
			//闯关失败不发宝箱了
			if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben && !GameLevelMgr.SharedInstance.bIsWin)
			{
				CatchCount = 0;
			}
		}
		if(CatchCount>0)
		{
			for(int i=0;i<CatchCount;i++)
			{
				RewardManager.AddReward(new CelebrationReward(), Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box);
			}
			CatchedMysteryBoxWindow.Instance.Open();
			CatchedMysteryBoxWindow.Instance.SetCloseCallBack(OnCloseMysterybox);
		}else
		{
			OnCloseMysterybox();
		}
	}
	
	/// <summary>
	/// Opens the result screen for the current play mode and marks the run as stopped, which also
	/// halts Update's spawning.
	/// </summary>
	public void OnCloseMysterybox()
	{
		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
		{
			GameLevelMgr.SharedInstance.FailLeveEnd(false);
		}
	        else if(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
	        {
			ISingleton<BossNetWork>.Instance.BossEndFinish( 0 );
			BossResultUIMgr.Instance.OpenBossLoseUI();
			BossManager.Instance.Reset();
	        }
		else
		{
			LevelResultUIMgr.Instance.OpenResultUI();	
		}
		GameController.SharedInstance.IsRunning = false;
	}
	
	/// <summary>
	/// While the run goes on, a box comes every BoxApearIntervalTime seconds (Spawn keeps to the slot and the quota).
	/// </summary>
	void Update()
	{
		GameController gameController = GameController.SharedInstance;
		if (!gameController.IsRunning || !gameController.IsGameStarted || gameController.IsPaused || gamePlayer.IsDead)
			return;
		mTimeTick += Time.deltaTime;
		if (mTimeTick >= BoxApearIntervalTime)
		{
			mTimeTick = 0;
			Spawn();
		}
	}
}
