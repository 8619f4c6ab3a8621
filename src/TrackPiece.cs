/*
 * Builds and manages one pooled piece of the running track: it loads the piece from a prefab path
 * chosen by game mode, links it to its neighbours, and turns its local control points into a
 * sampled world-space path. CreateSpline needs CachedTransform, NextTrackPiece and the lists that
 * OnSpawned allocates. It fills GeneratedPath and its length, then calls UpdateReadlyPathData.
 * That method derives left, centre and right lane paths and splices change-track route points into
 * them. The static helpers FindVecListIndexByPos and GetTrackByTrackPieceHeight then read those
 * lane paths to locate a position along the piece and interpolate its track height. OnDespawned
 * clears the links and generated data so the pooled object can be reused.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public partial class TrackPiece : DynamicElement
{
    /// <summary>
    /// Reset to false by both OnSpawned and OnDespawned, so a reused piece never keeps an earlier
    /// zip-line flag.
    /// </summary>
    public bool IsAZipLine = false;
	
    /// <summary>
    /// Sideways distance of the left and right lanes from the centre path, applied along the
    /// player's right vector when lane paths and lane start points are built.
    /// </summary>
    public const float MaxHorzOffset = 1.7f;
	public const float MinDistanceBetweenNewEnemies = 500f;
    public const float MinCompoundDistanceBetweenNewEnemies = 100f;
    private static Transform TRACK_PIECE_PREFAB;

#region -- DELEGATE --

	public delegate void SegmentChangedHandler( ref float iDistance, ref Transform iTrack );
    public static event SegmentChangedHandler onNextSegment = null;

    public static event DoTurnHandler onDoTurn = null;

    public static event DoZipLineGrabHandler onDoZipLineGrab = null;

    public static event DoZipLineHangHandler onDoZipLineHang = null;
	
#endregion

	
#region -- STRING -- 	
	/// <summary>
	/// Format strings whose {0} is replaced by the prefab name; Instantiate uses MACHU_PREFAB_PATH
	/// for endless and boss modes and FUBEN_PREFAB_PATH for the Fuben mode.
	/// </summary>
	public static string PREFAB_PATH      = "Prefabs/Temple/environments/template_pieces/{0}_prefab";
	public static string MACHU_PREFAB_PATH      = "Prefabs/Temple/environments/machu/{0}_prefab";
	public static string FUBEN_PREFAB_PATH      = "Prefabs/Temple/environments/mymachu/{0}_prefab";	
#endregion

	
	public string TrackName = string.Empty;
    public TrackPiece PreviousTrackPiece;
    public TrackPiece NextTrackPiece;
    public TrackPiece Alternate_NextTrackPiece;
	/// <summary>
	/// Running counter shared by all pieces; Instantiate increments it once per piece to give a
	/// unique PieceIndex and object name.
	/// </summary>
	public static int COUNT = 0;
    /// <summary>
    /// Shared scratch builder; every use first sets Length to 0 so text from an earlier call is not
    /// carried over.
    /// </summary>
    public static StringBuilder sStringBuilder = new StringBuilder();
	
	
	public bool IsTutorialPiece = false;
    public PieceType TrackType = PieceType.kTPMaxx;
	
	public int PieceIndex = -1;
	/// <summary>
	/// World-space points produced by CreateSpline; set to null by ResetGeneratedData and recreated
	/// empty in OnSpawned, so CreateSpline does nothing between despawn and the next spawn.
	/// </summary>
	public List<Vector3> GeneratedPath;
	/// <summary>
	/// Local-space control points, converted to world space through CachedTransform; neighbouring
	/// pieces read this list too when padding the spline ends.
	/// </summary>
	private List<Vector3> PathLocations;
	/// <summary>
	/// One spline object shared by every piece; each CreateSpline call points it at tempPath again,
	/// so it only describes the piece that built it most recently.
	/// </summary>
	private static CRSpline SplinePath = null;
    /// <summary>
    /// Shared scratch buffer for spline control points, replaced by a larger array when a piece
    /// needs more than its current length.
    /// </summary>
    private static Vector3[] tempPath = new Vector3[64];
    private static Vector3 mScratchPadVector3 = new Vector3(0f, 0f, 0f);
	private float LastPathLocationYRot;
    public float GeneratedPathLength = 0f;
	public float EstimatedPathLength = 0f;
    /// <summary>
    /// True after ResetGeneratedData and false once CreateSpline has run, even when no points were
    /// generated.
    /// </summary>
    public bool Cleared = true;
	private static int lastRandomIndex = 0;
	
    public bool UseAlternatePath;
    public List<Vector3> Alternate_GeneratedPath;
    private List<Vector3> Alternate_PathLocations;
    private float Alternate_LastPathLocationYRot;
    private float Alternate_GeneratedPathLength;
	
	private List<Renderer> TrackPieceRenderers;
	private TrackPieceData trackPieceData;
     
    /// <summary>
    /// Both render states return to NotSet on spawn and despawn.
    /// </summary>
    public TrackPiece.RenderState LastRenderState = TrackPiece.RenderState.NotSet;
    public TrackPiece.RenderState LastInvRenderState = TrackPiece.RenderState.NotSet;
	
    public float DistanceSinceLastTurn			= 0f;
    public float DistanceSinceLastObstacle		= 0f;
    public float DistanceSinceLastEnvironmentChange		= 0f;
    public float DistanceSinceLastBonusItem		= 0f;
    public float DistanceSinceLastCoinRun 		= 0f;
    public float DistanceSinceLastEnemy 		= 0f;
    public float DistanceCompoundLastEnemy 		= 0f;
    private SpawnPool poolNewEnemy;	
	
	
    public int BackToBackObstacleCount			= 0;		
    public int CoinRunCoinCount					= 0;
    public float LastCoinPlacementHeight 		= 0.5f;
    public CoinPlacement LastCoinPlacement 		= CoinPlacement.Center;
    /// <summary>
    /// Emptied through RemoveBonusItems when the piece is despawned.
    /// </summary>
    public List<BonusItem> BonusItems = new List<BonusItem>();
	
    /// <summary>
    /// Lane paths rebuilt by UpdateReadlyPathData: copies of GeneratedPath shifted sideways, with
    /// change-track route points spliced in, so their counts can exceed GeneratedPath's.
    /// </summary>
    public List<Vector3> mLeftPahts = new List<Vector3>();
    public List<Vector3> mCenterPahts = new List<Vector3>();
    public List<Vector3> mRightPahts = new List<Vector3>();

    private GameObject mBoostObstacleObject = null;

    private GameObject mObstacleMgr = null;

    private Transform mEnemyOpenPos = null;
    private Transform mEnemyOutPos = null;
    private Transform CatchEnemyLeftOutPos = null;
    private Transform CatchEnemyRightOutPos = null;

    /// <summary>
    /// ChangeTrackData components found under this piece, grouped by the lane side that
    /// GetChangeTrackState gives them.
    /// </summary>
    private Dictionary<GameModeSubwayRoad, List<ChangeTrackData>> mDicTrackChangeData = new Dictionary<GameModeSubwayRoad, List<ChangeTrackData>>();
    private Dictionary<eSaveRoadState, List<PackageTrackTransData>> mPackageTrackDatas = new Dictionary<eSaveRoadState, List<PackageTrackTransData>>();
    /// <summary>
    /// Set by UpdateReadlyPathData to whether any ChangeTrackData was found under the piece.
    /// </summary>
    public bool mIsCalculateThreeMove = false;

    /// <summary>
    /// Assigned in Instantiate; CreateSpline uses it on this piece and on its neighbours to convert
    /// local path points.
    /// </summary>
    private Transform CachedTransform = null;

    private int mCurrentSegment = 0;

#region -- SPRINGBOARD -- 

    private bool mIsCreateSpringBoardTrans = false;
    public CoinPlacement coinAllowPlacementChoice;

    private List<Transform> mSpringboardOneTrans = new List<Transform>();
    private List<Transform> mSpringboardThreeTrans = new List<Transform>();

    private List<GameObject> mVacuumPrefabs = new List<GameObject>();

    #endregion

    /// <summary>
    /// Looked up under this piece by AssetMgr on first access and cached; while the lookup returns
    /// null it is retried on every access.
    /// </summary>
    public Transform EnemyOpenPos
    {
        get
        {
            if (mEnemyOpenPos == null)
            {
                mEnemyOpenPos = AssetMgr.Instance.GetTransObj("enemy_open", transform);
            }
            return mEnemyOpenPos;
        }
    }

    public Transform EnemyOutPos
    {
        get
        {
            if (mEnemyOutPos == null)
            {
                mEnemyOutPos = AssetMgr.Instance.GetTransObj("enemy_end", transform);
            }
            return mEnemyOutPos;
        }
    }
    /// <summary>
    /// Picks a side at random on every read: Random.Range with integer bounds 0 and 2 returns 0 or
    /// 1, giving the left or right end point. Each side is looked up once and cached on its own.
    /// </summary>
    public Transform CatchEnemyOutPos
    {
        get
        {
            int temp = UnityEngine.Random.Range(0, 2);
            Transform tUseTransform = null;
            if (temp == 0)
            {
                if (CatchEnemyLeftOutPos == null)
                {
                    CatchEnemyLeftOutPos = AssetMgr.Instance.GetTransObj("tuzi_endleft", transform);
                }
               tUseTransform = CatchEnemyLeftOutPos;
            }
            else
            {
                if (CatchEnemyRightOutPos == null)
                {
                    CatchEnemyRightOutPos = AssetMgr.Instance.GetTransObj("tuzi_endright", transform);
                }
                tUseTransform = CatchEnemyRightOutPos;
            }
            return tUseTransform;
        }
    }
    /// <summary>
    /// Returns obstacle children to their starting state, covering roadblock animations, bonus
    /// items and FatWomanMgr objects. OnSpawned calls it for reused pieces when there is no
    /// PreLoadController.
    /// </summary>
    private void ResetObstacleData()
    {
        RoadblockAinmationControl[] tRoadBlockAinmationControl = gameObject.GetComponentsInChildren<RoadblockAinmationControl>();
        for (int i = 0, tCount = tRoadBlockAinmationControl.Length; i < tCount; ++i)
        {
            tRoadBlockAinmationControl[i].ResetAnimationData();
            tRoadBlockAinmationControl[i].SetRoadblockState(eRoadblockAinmationState.eRoadblockAinmationState_Site);
        }
        MyBonusItem[] array = gameObject.GetComponentsInChildren<MyBonusItem>();
        for (int j = 0, tCount = array.Length; j < tCount; j++)
        {
            array[j].SetItemActive(true);
        }

        FatWomanMgr[] Myboostsprings = gameObject.GetComponentsInChildren<FatWomanMgr>();
        for (int tFatIndex = 0, tCount = Myboostsprings.Length; tFatIndex < tCount; ++tFatIndex)
        {
            Myboostsprings[tFatIndex].ResetData();
        }

    }
    private Transform mCoinRoot;
    private Transform mPropRoot;
    /// <summary>
    /// When no PreLoadController exists, makes sure an ObstacleDection component is present and
    /// caches the child named obstaclesMgr; with a PreLoadController, Awake changes nothing.
    /// </summary>
    private void Awake()
    {
        if (PreLoadController.Instance == null)
        {
            if (GetComponent<ObstacleDection>() == null)
            {
                gameObject.AddComponent("ObstacleDection");
            }

            Transform tempTrans = transform.FindChild("obstaclesMgr");
            if (tempTrans != null)
            {
                mObstacleMgr = tempTrans.gameObject;
            }

        }       
    }
    /// <summary>
    /// Resets per-use state when the piece is taken from the pool. Instantiate calls this before
    /// SetTrackTypeAndMesh because it puts TrackType back to kTPMaxx.
    /// </summary>
    public void OnSpawned()
    {		
        TrackType = PieceType.kTPMaxx;
        PieceIndex = -1;
        PreviousTrackPiece = null;
        NextTrackPiece = null;
        Alternate_NextTrackPiece = null;
        IsAZipLine = false;
        LastRenderState = TrackPiece.RenderState.NotSet;
        LastInvRenderState = TrackPiece.RenderState.NotSet;
        DistanceSinceLastTurn 		= 0f;
        DistanceSinceLastObstacle 	= 0f;
        DistanceSinceLastEnvironmentChange 	= 0f;			
        DistanceSinceLastBonusItem 	= 0f;
        DistanceSinceLastCoinRun 	= 0f;
        DistanceSinceLastEnemy 	= 0f;
        DistanceCompoundLastEnemy 	= 0f;
        BackToBackObstacleCount = 0;
        CoinRunCoinCount = 0;
        LastCoinPlacementHeight = 0.5f;
        LastCoinPlacement = CoinPlacement.Center;
        UseAlternatePath = false;
        // ResetGeneratedData sets both generated path lists to null, so the null checks below
        // always allocate fresh lists for them.
        ResetGeneratedData();
        if (BonusItems == null)
        {
            BonusItems = new List<BonusItem>();
        }
        if (PathLocations == null)
        {
            PathLocations = new List<Vector3>();
        }
        if (GeneratedPath == null)
        {
            GeneratedPath = new List<Vector3>();
        }
        if (Alternate_PathLocations == null)
        {
            Alternate_PathLocations = new List<Vector3>();
        }
        if (Alternate_GeneratedPath == null)
        {
            Alternate_GeneratedPath = new List<Vector3>();
        }

        // Obstacle reset happens only in the same non-preload setup in which Awake caches obstacle
        // objects.
        if (PreLoadController.Instance == null)
        {
            ResetObstacleData();
        }
        InitSpringBoardTrans();
    }

    /// <summary>
    /// Unlinks the piece before it returns to the pool; without a GameController it returns at once
    /// and keeps its links.
    /// </summary>
    public void OnDespawned()
    {
        if (GameController.SharedInstance == null)
        {
            return;
        }
        PreviousTrackPiece 			= null;

        // The root must move to the next piece before NextTrackPiece is cleared below; reversing
        // the order would leave the root pointing at a despawned piece or null.
        if (GameController.SharedInstance.trackRoot == this)
        {
            GameController.SharedInstance.trackRoot = NextTrackPiece;
        }
        NextTrackPiece 				= null;
        Alternate_NextTrackPiece 	= null;
        LastRenderState = TrackPiece.RenderState.NotSet;
        LastInvRenderState = TrackPiece.RenderState.NotSet;
        UseAlternatePath = false;
        IsAZipLine = false;
        if (BonusItems != null)
        {
            RemoveBonusItems();
        }
        ResetGeneratedData();
        Pool = null;

        // Packaged track data is released only in the preload setup, matching Instantiate, which
        // packages it only there.
        if (PreLoadController.Instance != null)
        {
            DespawnPackageTrackpieceData();
        }
    }

    private void ResetGeneratedData()
    {
        GeneratedPathLength 			= 0f;
        Alternate_GeneratedPathLength 	= 0f;
        if (GeneratedPath != null)
        {
            GeneratedPath.Clear();
            GeneratedPath = null;
        }
        if (Alternate_GeneratedPath != null)
        {
            Alternate_GeneratedPath.Clear();
            Alternate_GeneratedPath = null;
        }
        Cleared 						= true;
    }
	
	
	public static int ENDLESS_MAX_R_COUNT = 5;
	public static int LEVEL_MAX_R_COUNT = 2;
	public static bool ENDLESS_SWITCH = false;
	public static bool LEVEL_SWITCH = false;
    /// <summary>
    /// Creates a piece either by prefab path (no PreLoadController) or through NewSetTrackMesh
    /// (preload setup), attaches a TrackPiece if missing, resets it, applies the type and mesh, and
    /// renames the object.
    /// </summary>
    public static GameObject Instantiate(PieceType trackType)
    {
        GameObject obj = null;
        sStringBuilder.Length = 0;        
		TrackPiece pieceTemp = null;

        if (PreLoadController.Instance == null)
        {
            string tempPath = string.Empty;

            string prefabName = TrackBuilder.SharedInstance.GetPrefabNameFromTrackType(trackType);
            if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless)
            {
                tempPath = MACHU_PREFAB_PATH;
            }
            else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
            {
                tempPath = MACHU_PREFAB_PATH;
            }
            else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
            {
                tempPath = FUBEN_PREFAB_PATH;
            }
            // Example: with the endless mode and a prefab name "x", pathName becomes
            // "Prefabs/Temple/environments/machu/x_prefab".
            sStringBuilder.AppendFormat(tempPath, prefabName);
            string pathName = sStringBuilder.ToString();
            obj = SetTrackMesh(pathName);
            if (obj == null)
            {
                // On a failed load these logs report the inputs and Debug.Break pauses the editor
                // player.
                Debug.LogError("===== prefabName = " + prefabName);
                Debug.LogError("trackType = " + trackType);
                Debug.LogError("pathname = " + pathName);
                Debug.Break();
            }

            pieceTemp = obj.GetComponent<TrackPiece>();
            if (pieceTemp == null)
            {
                pieceTemp = obj.AddComponent<TrackPiece>();
            }
            pieceTemp.Pool = DynamicElement.trackmeshpool;

            // The prefab pool is found under the same path string that was used to load the mesh.
            pieceTemp.prefabPool = loaded_prefabs[pathName];
        }
        else
        {
            PrefabPool prefabPool;
            obj = NewSetTrackMesh(trackType, out prefabPool);
            if (obj == null)
            {
                Debug.LogError("New Create Track is error trackType = " + trackType);
                Debug.Break();
            }

            pieceTemp = obj.GetComponent<TrackPiece>();
            if (pieceTemp == null)
            {
                pieceTemp = obj.AddComponent<TrackPiece>();
            }
            pieceTemp.Pool = DynamicElement.trackmeshpool;
            pieceTemp.prefabPool = prefabPool;
        }
		
        if (PreLoadController.Instance != null)
        {
             // Packaging runs before OnSpawned, which then resets the remaining per-use state.
             pieceTemp.PackageTrackpieceData(trackType);
        }
		pieceTemp.OnSpawned();
		
        pieceTemp.SetTrackTypeAndMesh(trackType, obj);
        
        pieceTemp.CachedTransform = obj.transform;
        pieceTemp.TrackName = obj.name;
        // COUNT is pre-incremented, so the first piece gets index 1; if COUNT is 4, the piece gets
        // index 5 and the object is renamed "T5".
        pieceTemp.PieceIndex = COUNT = COUNT+1;
        sStringBuilder.Length = 0;
        sStringBuilder.Append('T');
        sStringBuilder.Append(pieceTemp.PieceIndex);
       
        pieceTemp.checkBoostObstacle();  
        obj.name = sStringBuilder.ToString();
        return obj;
    }

    /// <summary>
    /// Hides the piece's original obstacles during a long boost and shows them otherwise. Wild
    /// boost returns early and leaves their state unchanged. Example: if BoostStartSlowDownDistance
    /// is 50, obstacles are hidden with 100 or more boost left and shown at 99, provided every
    /// other condition also holds.
    /// </summary>
    public void checkBoostObstacle()
    {
        if (GamePlayer.SharedInstance.mIsWildBoost)
        {
            return;
        }
        // Every condition must hold to hide obstacles: Subway mode, not Fuben or Boss, no queued
        // NPC or tear NPC players, no moving boxes, and a piece that is neither Shiqiao nor a type
        // excluded from three-lane calculation.
        if (GamePlayer.SharedInstance.BoostDistanceLeft >= BonusItemProtoData.SharedInstance.BoostStartSlowDownDistance * 2 && !IsShiqiaoTrack() 
            && !IsNotCalculateThreeRoadType() && GameController.SharedInstance.CurrentGameMode == GameMode.Subway &&
            GameController.SharedInstance.mPlayGameMode != ePlayGameMode.ePlayGameMode_Fuben &&
            GameController.SharedInstance.mPlayGameMode != ePlayGameMode.ePlayGameMode_Boss && NPCPlayer.QueuedNPCPlayers.Count <= 0 && TearYouNPCPlayer.QueuedTearYouNPCPlayers.Count <=0 && MovingBoxMgr.ShareInstance.BoxInstanceCount <= 0)
        {           
            SetOriginObstacleState(false);
        }
        else
        {
            SetOriginObstacleState(true);
        }
    }
	
	// makes building track a little more convenient
	public static TrackPiece InstantiateTrackPiece(PieceType trackType)
	{
		// Shortcut that returns the TrackPiece component of the newly created object.
		return Instantiate(trackType).GetComponent<TrackPiece>();
	}
	
    /// Editor Only!
    private void OnDrawGizmosSelected()
    {

    }

    /// <summary>
    /// Rebuilds GeneratedPath and its lengths from PathLocations, then refreshes the lane paths.
    /// NextTrackPiece is required because the last spline control point is taken from it.
    /// </summary>
    public void CreateSpline()
    {
        if (NextTrackPiece == null || GeneratedPath == null)
        {
            return;
        }
        GeneratedPath.Clear();

        if (PathLocations != null && PathLocations.Count >= 2)
        {
            GeneratedPath.Clear();
            // Straight pieces with more than two points are smoothed by the spline; turns, stairs
            // and two-point pieces use their control points unchanged.
            if (!IsTurn() && !IsStairs() && PathLocations.Count > 2)
            {
                // Two extra slots hold end points outside the piece. Example: 4 locations give
                // loopCount 6: tempPath[1..4] are this piece's points, tempPath[0] comes from the
                // previous piece and tempPath[5] from the next.
                int loopCount = PathLocations.Count+2;
                if (tempPath.Length < loopCount)
                {
                    tempPath = new Vector3[loopCount];
                }
                for (int index = 1; index <= PathLocations.Count; index++)
                {
                    tempPath[index] = CachedTransform.TransformPoint(PathLocations[index - 1]);          
                }
                if (PreviousTrackPiece != null && PreviousTrackPiece.PathLocations != null && PreviousTrackPiece.PathLocations.Count >= 2)
                {
                    // The previous piece's second-to-last point is used; with no usable neighbour
                    // the end point is doubled instead.
                    tempPath[0] = PreviousTrackPiece.CachedTransform.TransformPoint(PreviousTrackPiece.PathLocations[PreviousTrackPiece.PathLocations.Count - 2]);
                }
                else
                {
                    tempPath[0] = tempPath[1];
                }

                if (NextTrackPiece.PathLocations != null && NextTrackPiece.PathLocations.Count >= 2)
                {
                    // The next piece's point at index 1 is used; without one, the last point of
                    // this piece is repeated.
                    tempPath[PathLocations.Count+1] = NextTrackPiece.CachedTransform.TransformPoint(NextTrackPiece.PathLocations[1]);
                }
                else
                {
                    tempPath[PathLocations.Count + 1] = tempPath[PathLocations.Count];
                }
                
                if (SplinePath == null)
                {
                    SplinePath = new CRSpline(ref tempPath, loopCount);
                }
                else
                {
                    SplinePath.pts = tempPath;
                    SplinePath.length = loopCount;
                }
                // realCount is the number of spans between this piece's own points, sampled three
                // times each. Example: 4 points give 3 spans, so mulTime is 9 and 10 samples run
                // from t = 0 to t = 1; mine curves and zip lines use 45, giving 46 samples.
                int realCount = loopCount - 3;
                int mulTime = realCount* 3;
                
                if (TrackType == PieceType.kTPMineCurve ||
                    TrackType == PieceType.kTPMineCurveLeft ||
                    TrackType == PieceType.kTPMineCurveRight ||
                    TrackType == PieceType.kTPZipLine)
                {
                    mulTime *= 5;
                }
                for (int index = 0;index <= mulTime;index++ )
                {
                    float t = (float)index / (float)mulTime;
                    GeneratedPath.Add(SplinePath.Interp(t));
                }
              
            }
            else
            {
                // The alternate path is converted only in this branch, so smoothed pieces keep
                // whatever the alternate list already holds.
                for (int index = 0; index < PathLocations.Count; index++)
                {
                    GeneratedPath.Add(CachedTransform.TransformPoint(PathLocations[index]));
                }
            
                if (Alternate_PathLocations != null && Alternate_PathLocations.Count > 0)
                {
                    Alternate_GeneratedPath.Clear();
                    for (int index = 0; index < Alternate_PathLocations.Count; index++)
                    {
                        Alternate_GeneratedPath.Add(CachedTransform.TransformPoint(Alternate_PathLocations[index]));
                    }
                }

            }         
            // Path length is the sum of the straight distances between consecutive samples.
            // Example: samples at z 0, 2 and 5 give a length of 5.
            GeneratedPathLength = 0f;
            float realLength = 0f;
            Vector3 lastPos = new Vector3(0,0,0);
            lastPos = GeneratedPath[0];
            for (int i = 1; i < GeneratedPath.Count; ++i)
            {
                lastPos = GeneratedPath[i] - lastPos ;
                realLength = lastPos.magnitude;
                GeneratedPathLength += realLength;
                lastPos    /= realLength;
                lastPos = GeneratedPath[i];
            }
            
            if (Alternate_GeneratedPath != null && Alternate_GeneratedPath.Count > 0)
            {
                Alternate_GeneratedPathLength = 0f;
                 realLength = 0f;
                 lastPos = new Vector3(0, 0, 0);
                 lastPos = Alternate_GeneratedPath[0];
                for (int i = 1; i < Alternate_GeneratedPath.Count; ++i)
                {
                    lastPos = Alternate_GeneratedPath[i] - lastPos;
                    realLength = lastPos.magnitude;
					Alternate_GeneratedPathLength += realLength;
                    lastPos /= realLength;
                    lastPos = Alternate_GeneratedPath[i];
                }
            }
        }
        
        Cleared = false;
        // Lane paths depend on the GeneratedPath just built, so this must come last.
        UpdateReadlyPathData();		
    }
	
	
    /// <summary>
    /// Classifies a transform as left, middle or right of a piece by the sign of its horizontal
    /// offset projected on the piece's right vector. Example: a marker 1.7 units to the right gives
    /// a positive dot product, so the result is Right. A null piece, or an exact zero dot product,
    /// gives Middle.
    /// </summary>
    public static GameModeSubwayRoad GetChangeTrackState(Transform trans, TrackPiece trackPiece)
    {
        TrackPiece tempPiece = trackPiece;
		if ( tempPiece == null ) {
			return GameModeSubwayRoad.Middle;
		}
		
        Vector3 tChangeDirector = trans.position - tempPiece.transform.position;
		tChangeDirector.y = 0;
		tChangeDirector.Normalize();

        Vector3 tRightVec = tempPiece.transform.right;
        tRightVec.y = 0;
        tRightVec.Normalize();

        float tVecDot = Vector3.Dot(tChangeDirector, tRightVec);
        if (tVecDot == 0)
        {
            return GameModeSubwayRoad.Middle;
        }
        else if (tVecDot > 0)
        {
            return GameModeSubwayRoad.Right;
        }
        else if (tVecDot < 0)
        {
            return GameModeSubwayRoad.Left;
        }
        else
        {
            Debug.LogError("is error SetChangeTrackState");
        }
        return GameModeSubwayRoad.Right;
    }

    // find track child tran list 
    public static int FindTransIndexByPos(Vector3 transPos, TrackPiece trackPiece, GameModeSubwayRoad state)
    {
        List<Vector3> tCompareList = trackPiece.GeneratedPath;
        Vector3 tOffsetVec = GamePlayer.SharedInstance.transform.right;
        switch (state)
        {
            case GameModeSubwayRoad.Left:
                tOffsetVec *= (-MaxHorzOffset);
                break;
            case GameModeSubwayRoad.Middle:
                tOffsetVec = Vector3.zero;
                break;
            case GameModeSubwayRoad.Right:
                tOffsetVec *= MaxHorzOffset;
                break;
            default:               
                break;
        }
        Vector3 cStartPos = trackPiece.transform.position + tOffsetVec;
        return FindVecListIndexByPos(transPos, tCompareList, cStartPos);
    }
    /// <summary>
    /// Compares only z, since x and y are zeroed. Walks the list until the first point farther from
    /// start than the target is, and returns the index just before it. Example: start z 0, target z
    /// 5, points at z 0, 2, 4, 6: the loop stops at index 3, so 2 is returned. If the first point
    /// is already farther the result is -1; if none is, it is Count - 1.
    /// </summary>
    public static int FindVecListIndexByPos(Vector3 transPos, List<Vector3> posList, Vector3 start)
    {
        int tCount = posList.Count;
        float tLastLength = 0;

        Vector3 cSrcPos = start;
        Vector3 cDestPos =transPos;

        cSrcPos.x = cSrcPos.y = 0f;
        cDestPos.x = cDestPos.y = 0f;

        tLastLength = Vector3.Distance(cDestPos, cSrcPos);

        int i = 0;
        for (; i < tCount; i++)
        {
            Vector3 v1 = posList[i];
            v1.x = v1.y = 0f;
            float tCurLength = Vector3.Distance(v1, cSrcPos);
            if (tCurLength.CompareTo(tLastLength) == 1)
            {
                break;
            }
        }
        i = i - 1;
        return i;
    }

    /// <summary>
    /// Returns the track height at pos on the chosen lane path. It finds the bracketing pair of
    /// points and interpolates their heights by z distance, or snaps to the lower point when the
    /// track descends. cVecNULL starts as zero, so the start and pos stay unshifted and the lateral
    /// shift comes only from the lane list.
    /// </summary>
    public static float GetTrackByTrackPieceHeight(Vector3 pos, TrackPiece trackPiece, GameModeSubwayRoad state, ref float jointOffsetY, ref float jointEndY, ref bool isJoint)
    {
        SkinnedMeshRenderer tSrcRender = new SkinnedMeshRenderer();
        Vector3 tOffsetVec = GamePlayer.SharedInstance.transform.right;
        Vector3 cVecNULL = Vector3.zero;
        List<Vector3> tCompareList = null;
        switch (state)
        {
            case GameModeSubwayRoad.Left:
                tCompareList = trackPiece.mLeftPahts;
                cVecNULL *= (-MaxHorzOffset);
                break;
            case GameModeSubwayRoad.Middle:
                tCompareList = trackPiece.mCenterPahts;
                cVecNULL = Vector3.zero;
                break;
            case GameModeSubwayRoad.Right:
                tCompareList = trackPiece.mRightPahts;
                cVecNULL *= MaxHorzOffset;
                break;
            default:
                break;
        }
        Vector3 cStartPos = trackPiece.transform.position + cVecNULL;
        pos = pos + cVecNULL;
        // A -1 search result is clamped to 0 so the first pair is used.
        int tIndex = Mathf.Max(0, FindVecListIndexByPos(pos, tCompareList, cStartPos));
        Vector3 tSrcPos = tCompareList[tIndex];
        Vector3 tDestPos = tSrcPos;
        Vector3 tSrcPos11 = Vector3.zero;
        Vector3 tDestPos11 = Vector3.zero;

        // At the last point the pair steps back one, so the last two points bracket the position.
        if (tIndex >= tCompareList.Count -1)
        {
            tSrcPos = tCompareList[tIndex - 1];
            tDestPos = tSrcPos;
            tSrcPos11 = tCompareList[tIndex];
            tDestPos11 = tSrcPos11;
        }
        else
        {
             tSrcPos11 = tCompareList[tIndex + 1];
             tDestPos11 = tSrcPos11;
        }
        float endY = 0f;

       
        // When the track drops from the first point to the next, the lower height is returned
        // without interpolating.
        if (tSrcPos.y > tSrcPos11.y)
        {
            endY = tSrcPos11.y;
        }
        else
        {
            tDestPos.x = tDestPos.y = 0f;
            tDestPos11.x = tDestPos11.y = 0f;
            pos.x = pos.y = 0f;        
        
            float tDistanceLength = Vector3.Distance(tDestPos, tDestPos11);
            float tGetDistanceLength = Vector3.Distance(tDestPos, pos);

            if (tDistanceLength <= 0)
            {
                Debug.LogError("====================");
                Debug.Break();
            }
            // Fraction of the pair's z span already covered. Example: points at z 10 (y 0) and z
            // 14 (y 2) with pos at z 11 give 0.25, so endY is 0.5.
            float ttTestFloat = tGetDistanceLength / tDistanceLength;
            ttTestFloat = Mathf.Abs(ttTestFloat);

            if (ttTestFloat >= 1)
            {
                for (int itest = 0; itest < tCompareList.Count; itest++)
                {
                    Debug.LogError("tCompareList[i] = " + tCompareList[itest]);
                }
                Debug.LogError(pos);
                Debug.LogError(tGetDistanceLength);
                Debug.LogError(tDistanceLength);
                Debug.LogError(tIndex);
                Debug.LogError(tDestPos);
                Debug.LogError(tDestPos11);
                Debug.LogError(tCompareList.Count);
                Debug.LogError("========11111");
                Debug.LogError("pos x = " + pos.x);
                Debug.LogError("cSrcPos x = " + pos.x);
                Debug.LogError("cDestPos x = " + tDestPos11.x);
                Debug.Break();
            }
            endY = tSrcPos.y * (1 - ttTestFloat) + tSrcPos11.y * (ttTestFloat);
        }
        return endY;
    }

    /// <summary>
    /// Depth-first walk that includes ts itself, grouping every ChangeTrackData by its side of this
    /// piece.
    /// </summary>
    private void SetAllComponentsInChildren(Transform ts)
    {
        ChangeTrackData tempChangeTrackData = ts.GetComponent<ChangeTrackData>();
        
        if (tempChangeTrackData != null)
        {
            GameModeSubwayRoad tState = GetChangeTrackState(ts, this);
            if (!mDicTrackChangeData.ContainsKey(tState))
            {
                mDicTrackChangeData.Add(tState, new List<ChangeTrackData>());
            }
            mDicTrackChangeData[tState].Add(tempChangeTrackData);
		}
       
        if (ts.childCount > 0)
        {
            for( int i = 0, tcout = ts.childCount; i < tcout; ++ i )
            {
                SetAllComponentsInChildren(ts.GetChild(i));
            }
        }
    }

    /// <summary>
    /// Splices a route's transform positions into a lane path between the path points nearest its
    /// ends, rewriting comparePath in place so callers keep the same list object. Searching from
    /// comparePath[0] means the start point's own distance is zero, so neither index comes back as
    /// -1.
    /// </summary>
    private void InsetChangeTrackData(List<Transform> posList, List<Vector3> comparePath)
    {
        int posCount = posList.Count;
        Vector3 tSrcPositon = posList[0].position;
        Vector3 tDestPositon = posList[posCount - 1].position;
        Vector3 startPoint = comparePath[0];
        int tSrcFindIndex = FindVecListIndexByPos(tSrcPositon, comparePath, startPoint);
        int tDestFindIndex = FindVecListIndexByPos(tDestPositon, comparePath, startPoint);

        // make up break point of trackroute hight variable =====
        tDestFindIndex = tDestFindIndex + 1 >= comparePath.Count ? tDestFindIndex : tDestFindIndex + 1;
        Vector3 tSrcVector3 = comparePath[tSrcFindIndex];
        Vector3 tDestVector3 = comparePath[tDestFindIndex];

        tSrcPositon.y = 0;
        tDestPositon.y = 0;
        tSrcVector3.y = 0;
        tDestVector3.y = 0;
        int compareCount = comparePath.Count;
        List<Vector3> list = new List<Vector3>();
       
        // curve
        for (int i = 0; i < tSrcFindIndex; i++)
        {
            list.Add(comparePath[i]);
        }
        // add first end Position
        if (Vector3.Distance(tSrcVector3, tSrcPositon) > 0)
        {
            list.Add(comparePath[tSrcFindIndex]);
        }

        // add middle Position
        for (int i = 0; i < posCount; i++)
        {
            list.Add(posList[i].position);
        }

        
        // add last end Position
        if (Vector3.Distance(tDestVector3, tDestPositon) > 0)
        {
            list.Add(comparePath[tDestFindIndex]);
        }

        // curve
        for (int i = tDestFindIndex+1; i < compareCount; i++)
        {
            list.Add(comparePath[i]);
        }
        comparePath.Clear();
        comparePath.AddRange(list);
    }
    /// <summary>
    /// Rebuilds the change-track groups, copies GeneratedPath into three lane paths, then splices
    /// each group's routes into the lane path of its side.
    /// </summary>
    private void UpdateReadlyPathData()
    {
        
        mDicTrackChangeData.Clear();
        if (mDicTrackChangeData.Count <= 0)
        {
            SetAllComponentsInChildren(transform);
        }
        mIsCalculateThreeMove = mDicTrackChangeData.Count > 0 ? true : false;
        mLeftPahts.Clear();
        mCenterPahts.Clear();
        mRightPahts.Clear();
        int tCount = GeneratedPath.Count;
        Vector3 tOffsetVec = Vector3.zero;
        // Lanes are offset along the player's right vector rather than the piece's, so they line
        // up with how the player is currently facing.
        Vector3 tRightVec = GamePlayer.SharedInstance.transform.right;
        for (int i = 0; i < tCount; ++i)
        {
            tOffsetVec = -tRightVec * MaxHorzOffset;
            mLeftPahts.Add(GeneratedPath[i] + tOffsetVec);
            mCenterPahts.Add(GeneratedPath[i]);
            tOffsetVec = tRightVec * MaxHorzOffset;
            mRightPahts.Add(GeneratedPath[i] + tOffsetVec);
        }


        List<ChangeTrackData> tChangeData = null;
        List<Vector3> tCompareList = null;
        foreach (GameModeSubwayRoad tKey in mDicTrackChangeData.Keys)
        {
            tChangeData = mDicTrackChangeData[tKey];
            switch (tKey)
            {
                case GameModeSubwayRoad.Left:
                    tCompareList = mLeftPahts;
                    break;
                case GameModeSubwayRoad.Middle:
                    tCompareList = mCenterPahts;
                    break;
                case GameModeSubwayRoad.Right:
                    tCompareList = mRightPahts;
                    break;
                default:
                    Debug.LogError("not find key = " + tKey);
                    break;
            }
            var cListVec3        = GeneratedPath;
            tCount               = tChangeData.Count;
            // Routes are spliced one after another, so each splice works on the path that already
            // contains the earlier ones.
            for (int i = 0; i < tCount; ++i)
            {
                int routeCount      = tChangeData[i].mTrackRoutes.Count;
                ChangeTrackData t3 = tChangeData[i];
                InsetChangeTrackData(t3.mTrackRoutes, tCompareList);
            }
        }
    }
    #region -- -POOL --
    public static UnityEngine.Material InvulnerableMatieral = null;	
    private static Material cachedMat = null;
    private static Renderer cachedRenderer = null;
    #endregion
}
