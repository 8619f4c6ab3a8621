using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The catalogue of track piece kinds (prefab name, environment, path) and the builder of a run's
/// track: it lays the pieces the path data (NewTrackDataMgr) chooses end to end from its own
/// position, keeps a few ahead of the player and gives the ones left behind back to their pool.
/// </summary>
public class TrackBuilder : MonoBehaviour
{
    public static TrackBuilder SharedInstance;

    /// <summary>
    /// Set while enemies run alongside: only straight pieces are laid until it is cleared.
    /// </summary>
    public static bool DoStraightTrackPiece = false;

    /// <summary>
    /// How many pieces are kept built ahead of the player's piece, and behind it.
    /// </summary>
    public int PiecesAhead = 6;
    public int PiecesBehind = 1;

    private const float PieceLength = 20f;
    private const float StairsHeight = 7f;

    private Dictionary<TrackPiece.PieceType, TrackPieceTypeDefinition> mDefinitions;
    private TrackPiece mLastPiece;

    void Awake()
    {
        SharedInstance = this;
        InitDefinitions();
    }

    public TrackPieceTypeDefinition GetTypesFromTrackType(TrackPiece.PieceType trackType)
    {
        return mDefinitions[trackType];
    }

    /// <summary>
    /// The prefab of a piece is named after its kind, as in the road list (PrefabRoadName).
    /// </summary>
    public string GetPrefabNameFromTrackType(TrackPiece.PieceType trackType)
    {
        return mDefinitions[trackType].PrefabName;
    }

    /// <summary>
    /// Ledges with floor on the left side only.
    /// </summary>
    public bool IsAnyLeftLedgeType(TrackPiece.PieceType trackType)
    {
        switch (trackType)
        {
            case TrackPiece.PieceType.kTPLedgeLeftStart:
            case TrackPiece.PieceType.kTPLedgeLeftMiddle:
            case TrackPiece.PieceType.kTPLedgeLeftEnd:
            case TrackPiece.PieceType.kTPMineLedgeLeftStart:
            case TrackPiece.PieceType.kTPMineLedgeLeftMiddle:
            case TrackPiece.PieceType.kTPMineLedgeLeftEnd:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Ledges with floor on the right side only.
    /// </summary>
    public bool IsAnyRightLedgeType(TrackPiece.PieceType trackType)
    {
        switch (trackType)
        {
            case TrackPiece.PieceType.kTPLedgeRightStart:
            case TrackPiece.PieceType.kTPLedgeRightMiddle:
            case TrackPiece.PieceType.kTPLedgeRightEnd:
            case TrackPiece.PieceType.kTPMineLedgeRightStart:
            case TrackPiece.PieceType.kTPMineLedgeRightMiddle:
            case TrackPiece.PieceType.kTPMineLedgeRightEnd:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Ledges with floor in the middle only; no piece kind has one.
    /// </summary>
    public bool IsAnyCenterLedgeType(TrackPiece.PieceType trackType)
    {
        return false;
    }

    /// <summary>
    /// Starts the track of a new run at this object's position and heading: the start piece of the
    /// chosen path, then the pieces ahead. Returns the first piece (the track root).
    /// </summary>
    public TrackPiece StartTrack()
    {
        NewTrackDataMgr.Instance.ResetTrackPieceData();
        TrackPiece.PieceType first = NewTrackDataMgr.Instance.ChooseNextTrackPiece();
        TrackPiece root = TrackPiece.InstantiateTrackPiece(NewTrackDataMgr.Instance.GetStartTrackPiece());
        root.transform.position = transform.position;
        root.transform.rotation = transform.rotation;
        mLastPiece = root;
        // In level mode the start piece is the level's first piece; elsewhere it comes before it.
        if (GameController.SharedInstance.mPlayGameMode != ePlayGameMode.ePlayGameMode_Fuben)
        {
            AddTrackPiece(first);
        }
        BuildAhead(root);
        return root;
    }

    /// <summary>
    /// Lays pieces until PiecesAhead of them follow current.
    /// </summary>
    public void BuildAhead(TrackPiece current)
    {
        int ahead = 0;
        for (TrackPiece piece = current.NextTrackPiece; piece != null; piece = piece.NextTrackPiece)
        {
            ahead++;
        }
        for (; ahead < PiecesAhead; ahead++)
        {
            AddTrackPiece(DoStraightTrackPiece ? TrackPiece.PieceType.kTPStraightFlatIntro : NewTrackDataMgr.Instance.ChooseNextTrackPiece());
        }
    }

    /// <summary>
    /// Gives back the pieces more than PiecesBehind behind current, oldest first. Each despawned
    /// root hands the root on to the next piece (TrackPiece.OnDespawned).
    /// </summary>
    public void ClearBehind(TrackPiece current)
    {
        int behind = 0;
        for (TrackPiece piece = current.PreviousTrackPiece; piece != null; piece = piece.PreviousTrackPiece)
        {
            behind++;
        }
        for (; behind > PiecesBehind && GameController.SharedInstance.trackRoot != null; behind--)
        {
            DespawnRoot();
        }
    }

    /// <summary>
    /// Gives back every piece from the root on.
    /// </summary>
    public void ClearTrack()
    {
        while (GameController.SharedInstance.trackRoot != null)
        {
            DespawnRoot();
        }
        mLastPiece = null;
    }

    private void DespawnRoot()
    {
        TrackPiece root = GameController.SharedInstance.trackRoot;
        TrackPiece next = root.NextTrackPiece;
        root.Despawn();
        GameController.SharedInstance.trackRoot = next;
        if (next != null)
        {
            next.PreviousTrackPiece = null;
        }
    }

    /// <summary>
    /// Lays a piece of trackType at the end of the track and finishes the path of the piece
    /// before it, which needs its next piece.
    /// </summary>
    private TrackPiece AddTrackPiece(TrackPiece.PieceType trackType)
    {
        TrackPiece piece = TrackPiece.InstantiateTrackPiece(trackType);
        TrackPiece previous = mLastPiece;
        piece.transform.position = previous.EndPosition;
        piece.transform.rotation = previous.EndRotation;
        piece.PreviousTrackPiece = previous;
        previous.NextTrackPiece = piece;

        // Counted as the enemies count it (NewEnemy.recalculatePath): up to the end of this piece.
        piece.DistanceSinceLastEnemy = previous.DistanceSinceLastEnemy + piece.EstimatedPathLength;

        previous.CreateSpline();
        mLastPiece = piece;
        return piece;
    }

    private void InitDefinitions()
    {
        mDefinitions = new Dictionary<TrackPiece.PieceType, TrackPieceTypeDefinition>();
        for (TrackPiece.PieceType type = TrackPiece.PieceType.kTPStraightFlatIntro; type < TrackPiece.PieceType.kTPMaxx; type++)
        {
            TrackPieceTypeDefinition definition = new TrackPieceTypeDefinition();
            definition.Type = type;
            definition.PrefabName = type.ToString();
            string name = definition.PrefabName;
            definition.Environment = name.StartsWith("kTPMine") ? TrackPieceTypeDefinition.EnvironmentMine
                : name.StartsWith("kTPForest") ? TrackPieceTypeDefinition.EnvironmentForest
                : TrackPieceTypeDefinition.EnvironmentNormal;
            switch (type)
            {
                case TrackPiece.PieceType.kTPTurnLeft:
                case TrackPiece.PieceType.kTPMineTurnLeft:
                case TrackPiece.PieceType.kTPForestTurnLeft:
                    Turn(definition, -1f);
                    break;
                case TrackPiece.PieceType.kTPTurnRight:
                case TrackPiece.PieceType.kTPMineTurnRight:
                case TrackPiece.PieceType.kTPForestTurnRight:
                    Turn(definition, 1f);
                    break;
                case TrackPiece.PieceType.kTPCurveLeft:
                case TrackPiece.PieceType.kTPMineCurveLeft:
                    Curve(definition, -1f);
                    break;
                case TrackPiece.PieceType.kTPCurveRight:
                case TrackPiece.PieceType.kTPMineCurveRight:
                    Curve(definition, 1f);
                    break;
                case TrackPiece.PieceType.kTPUpStairsStart:
                    Straight(definition, 0f, StairsHeight);
                    break;
                case TrackPiece.PieceType.kTPUpStairsMiddle:
                    Straight(definition, StairsHeight, StairsHeight);
                    break;
                case TrackPiece.PieceType.kTPUpStairsEnd:
                    Straight(definition, StairsHeight, 0f);
                    break;
                case TrackPiece.PieceType.kTPZipLine:
                    ZipLine(definition);
                    break;
                default:
                    Straight(definition, 0f, 0f);
                    break;
            }
            mDefinitions.Add(type, definition);
        }
    }

    /// <summary>
    /// Five points along z; the height goes from fromY to toY between the second and fourth point.
    /// The next piece starts at ground level, so a raised end joins a raised start.
    /// </summary>
    private static void Straight(TrackPieceTypeDefinition definition, float fromY, float toY)
    {
        float step = PieceLength / 4f;
        for (int i = 0; i <= 4; i++)
        {
            float y = i <= 1 ? fromY : i >= 3 ? toY : (fromY + toY) * 0.5f;
            definition.PathLocations.Add(new Vector3(0f, y, step * i));
        }
        definition.EndPosition = new Vector3(0f, 0f, PieceLength);
    }

    /// <summary>
    /// The zip line: a long run-up span, then the wire's stretch to its end. Its path is sampled densely (15 points a
    /// span), so the run-up's segments 3 to 5, where a jump grabs the wire (GamePlayer.JumpToSecondFloor), lie 8 to 16
    /// along it.
    /// </summary>
    private static void ZipLine(TrackPieceTypeDefinition definition)
    {
        foreach (float z in new[] { 0f, 40f, 50f, 60f })
        {
            definition.PathLocations.Add(new Vector3(0f, 0f, z));
        }
        definition.EndPosition = new Vector3(0f, 0f, 60f);
    }

    /// <summary>
    /// A sharp quarter turn: straight to the corner, then straight to the side (side -1 left, 1
    /// right).
    /// </summary>
    private static void Turn(TrackPieceTypeDefinition definition, float side)
    {
        float half = PieceLength * 0.5f;
        definition.PathLocations.Add(Vector3.zero);
        definition.PathLocations.Add(new Vector3(0f, 0f, half));
        definition.PathLocations.Add(new Vector3(side * half, 0f, half));
        definition.EndPosition = new Vector3(side * half, 0f, half);
        definition.EndYaw = side * 90f;
    }

    /// <summary>
    /// A quarter circle of radius PieceLength, bending to the side (side -1 left, 1 right).
    /// </summary>
    private static void Curve(TrackPieceTypeDefinition definition, float side)
    {
        for (int i = 0; i <= 4; i++)
        {
            float angle = i * 22.5f * Mathf.Deg2Rad;
            definition.PathLocations.Add(new Vector3(side * (PieceLength - PieceLength * Mathf.Cos(angle)), 0f, PieceLength * Mathf.Sin(angle)));
        }
        definition.EndPosition = definition.PathLocations[4];
        definition.EndYaw = side * 90f;
    }
}
