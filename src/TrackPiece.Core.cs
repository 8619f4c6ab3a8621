using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The part of TrackPiece that TrackPiece.cs and TrackPiece.Packages.cs rely on: the piece kinds, the
/// drop switches the rank service writes, the type checks over TrackType, and building a piece's
/// mesh and path from its type.
/// </summary>
public partial class TrackPiece : DynamicElement
{
    /// <summary>
    /// The numbers are data: the config tables (TrackPathData, BossTrackPathData, FubenData,
    /// ReadlyRoadText, PrefabRoadName) name pieces by them.
    /// </summary>
    public enum PieceType
    {
        kTPStraightFlatIntro = 0,
        kTPMineStraight = 1,
        kTPNor = 2,
        kTPStraightFlat = 3,
        kTPForestStraight = 4,
        kTPJumpOver = 5,
        kTPCurveLeft = 6,
        kTPMineCurveLeft = 7,
        kTPMineLedgeLeftMiddle = 8,
        kTPMineLedgeRightMiddle = 9,
        kTPUpStairsMiddle = 10,
        kTPLedgeLeftMiddle = 11,
        kTPMineSlideUnder = 12,
        kTPCurveRight = 13,
        kTPSlideUnder = 14,
        kTPEnemyExit = 15,
        kTPLedgeRightMiddle = 16,
        kTPLedgeRightStart = 17,
        kTPJumpOrSlide = 18,
        kTPLedgeLeftStart = 19,
        kTPMineCurve = 20,
        kTPMineCurveRight = 21,
        kTPTurnLeft = 22,
        kTPTurnRight = 23,
        kTPForestExit = 24,
        kTPForestTurnRight = 25,
        kTPLedgeLeftEnd = 26,
        kTPLedgeRightEnd = 27,
        kTPMineEntrance = 28,
        kTPMineExit = 29,
        kTPMineTurnLeft = 30,
        kTPBridge = 31,
        kTPForestEntrance = 32,
        kTPForestJumpOver = 33,
        kTPForestTurnLeft = 34,
        kTPJumpOverLong = 35,
        kTPMineLedgeLeftEnd = 36,
        kTPMineLedgeLeftStart = 37,
        kTPMineLedgeRightEnd = 38,
        kTPMineLedgeRightStart = 39,
        kTPMineTurnRight = 40,
        kTPStumble = 41,
        kTPUpStairsEnd = 42,
        kTPUpStairsStart = 43,
        kTPZipLine = 44,
        kTPMaxx = 45
    }

    /// <summary>
    /// Which material set the piece was last drawn with; NotSet until it is drawn.
    /// </summary>
    public enum RenderState
    {
        NotSet,
        Simple,
        Complex
    }

    // Drop event settings (user/dropConfig), written by EndlessRankNetwork.
    public static int ENDLESS_DROP_INTERVAL = 0;
    public static int ENDLESS_DROP_PRO = 0;
    public static int LEVEL_DROP_INTERVAL = 0;
    public static int LEVEL_DROP_PRO = 0;
    public static int ENDLESS_PASS_REWARD_INTERVAL = 0;
    public static int ENDLESS_PASS_REWARD_MIN_AMOUNT = 0;
    public static int ENDLESS_PASS_REWARD_MAX_AMOUNT = 0;

    public int CurrentSegment
    {
        get { return mCurrentSegment; }
        set { mCurrentSegment = value; }
    }

    /// <summary>
    /// World position where the next piece starts.
    /// </summary>
    public Vector3 EndPosition
    {
        get { return transform.TransformPoint(trackPieceData.EndLocalPosition); }
    }

    /// <summary>
    /// World rotation of the next piece.
    /// </summary>
    public Quaternion EndRotation
    {
        get { return transform.rotation * Quaternion.Euler(0f, trackPieceData.EndYaw, 0f); }
    }

    public bool IsLedge()
    {
        return TrackBuilder.SharedInstance.IsAnyLeftLedgeType(TrackType)
            || TrackBuilder.SharedInstance.IsAnyRightLedgeType(TrackType)
            || TrackBuilder.SharedInstance.IsAnyCenterLedgeType(TrackType);
    }

    public bool IsStairs()
    {
        return TrackType == PieceType.kTPUpStairsStart || TrackType == PieceType.kTPUpStairsMiddle || TrackType == PieceType.kTPUpStairsEnd;
    }

    public bool IsTurn()
    {
        return TrackType == PieceType.kTPTurnLeft || TrackType == PieceType.kTPTurnRight
            || TrackType == PieceType.kTPMineTurnLeft || TrackType == PieceType.kTPMineTurnRight
            || TrackType == PieceType.kTPForestTurnLeft || TrackType == PieceType.kTPForestTurnRight;
    }

    public bool IsMine()
    {
        return TrackBuilder.SharedInstance.GetTypesFromTrackType(TrackType).Environment == TrackPieceTypeDefinition.EnvironmentMine;
    }

    /// <summary>
    /// Pieces whose layout is an obstacle to jump, slide or dodge.
    /// </summary>
    public bool IsObstacle()
    {
        switch (TrackType)
        {
            case PieceType.kTPJumpOver:
            case PieceType.kTPJumpOverLong:
            case PieceType.kTPSlideUnder:
            case PieceType.kTPJumpOrSlide:
            case PieceType.kTPStumble:
            case PieceType.kTPMineSlideUnder:
            case PieceType.kTPForestJumpOver:
                return true;
        }
        return false;
    }

    /// <summary>
    /// The stone bridge.
    /// </summary>
    public bool IsShiqiaoTrack()
    {
        return TrackType == PieceType.kTPBridge;
    }

    /// <summary>
    /// Pieces without three free lanes: ledges, the zip line and the mine cart rails.
    /// </summary>
    public bool IsNotCalculateThreeRoadType()
    {
        return IsLedge() || IsMine() || TrackType == PieceType.kTPZipLine;
    }

    /// <summary>
    /// Shows or hides the obstacles the piece was built with (its obstacle group and the obstacles
    /// placed from the road package).
    /// </summary>
    public void SetOriginObstacleState(bool state)
    {
        if (mObstacleMgr != null)
        {
            mObstacleMgr.SetActive(state);
        }
        List<PackageTrackTransData> obstacles;
        if (mPackageTrackDatas.TryGetValue(eSaveRoadState.eSaveRoadState_Obstacle, out obstacles))
        {
            for (int i = 0; i < obstacles.Count; i++)
            {
                obstacles[i].mTrans.gameObject.SetActive(state);
            }
        }
    }

    /// <summary>
    /// Looks up the springboard points of the piece once.
    /// </summary>
    private void InitSpringBoardTrans()
    {
        if (mIsCreateSpringBoardTrans)
        {
            return;
        }
        mIsCreateSpringBoardTrans = true;
        mSpringboardOneTrans.Clear();
        mSpringboardThreeTrans.Clear();
        Transform[] all = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].name.StartsWith("springboard_one"))
            {
                mSpringboardOneTrans.Add(all[i]);
            }
            else if (all[i].name.StartsWith("springboard_three"))
            {
                mSpringboardThreeTrans.Add(all[i]);
            }
        }
    }

    /// <summary>
    /// The springboard the runner at position (facing forward, right to its right) is on: one across
    /// the three lanes ("springboard_three"), or one in the runner's lane ("springboard_one"), within
    /// a metre along the track. Null when there is none.
    /// </summary>
    public Transform GetSpringboard(Vector3 position, Vector3 forward, Vector3 right)
    {
        foreach (List<Transform> boards in new[] { mSpringboardThreeTrans, mSpringboardOneTrans })
        {
            foreach (Transform board in boards)
            {
                Vector3 to = board.position - position;
                if (board.gameObject.activeInHierarchy && Mathf.Abs(Vector3.Dot(to, forward)) < 1f
                    && (boards == mSpringboardThreeTrans || Mathf.Abs(Vector3.Dot(to, right)) < MaxHorzOffset * 0.5f))
                {
                    return board;
                }
            }
        }
        return null;
    }

    private void RemoveBonusItems()
    {
        for (int i = 0; i < BonusItems.Count; i++)
        {
            if (BonusItems[i] != null)
            {
                Destroy(BonusItems[i].gameObject);
            }
        }
        BonusItems.Clear();
    }

    /// <summary>
    /// Spawns the mesh of trackType from the preloaded road pool (PreLoadTrackBuilder), at the
    /// origin and without a parent. Null for a kind the road list does not name.
    /// </summary>
    private static GameObject NewSetTrackMesh(PieceType trackType, out PrefabPool prefabPool)
    {
        prefabPool = null;
        string prefabName = TrackBuilder.SharedInstance.GetPrefabNameFromTrackType(trackType);
        int index = PreLoadTrackBuilder.GetPoolPrefabIndex(eSaveRoadState.eSaveRoadState_Road, prefabName);
        if (index == -1)
        {
            return null;
        }
        return PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_Road, index, null, ref prefabPool).gameObject;
    }

    /// <summary>
    /// Gives the piece its type and its path from the type's definition. The path is local to the
    /// piece and becomes GeneratedPath in CreateSpline once the next piece is attached.
    /// </summary>
    private void SetTrackTypeAndMesh(PieceType trackType, GameObject obj)
    {
        TrackType = trackType;
        TrackPieceTypeDefinition definition = TrackBuilder.SharedInstance.GetTypesFromTrackType(trackType);
        PathLocations.Clear();
        PathLocations.AddRange(definition.PathLocations);
        Alternate_PathLocations.Clear();
        EstimatedPathLength = definition.Length;
        IsAZipLine = trackType == PieceType.kTPZipLine;
        if (trackPieceData == null)
        {
            trackPieceData = new TrackPieceData();
        }
        trackPieceData.Definition = definition;
        trackPieceData.EndLocalPosition = definition.EndPosition;
        trackPieceData.EndYaw = definition.EndYaw;
    }
}
