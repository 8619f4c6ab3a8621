using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One kind of track piece: its prefab, its environment and its path. The path runs from the
/// piece's origin along its local z; the next piece starts at EndPosition, turned by EndYaw.
/// </summary>
public class TrackPieceTypeDefinition
{
    public const int EnvironmentNormal = 1;
    public const int EnvironmentMine = 2;
    public const int EnvironmentForest = 3;

    public TrackPiece.PieceType Type;
    public string PrefabName;
    public int Environment;
    public List<Vector3> PathLocations = new List<Vector3>();
    public Vector3 EndPosition;
    public float EndYaw;

    /// <summary>
    /// Length of the path as straight lines between its points.
    /// </summary>
    public float Length
    {
        get
        {
            float length = 0f;
            for (int i = 1; i < PathLocations.Count; i++)
            {
                length += Vector3.Distance(PathLocations[i - 1], PathLocations[i]);
            }
            return length;
        }
    }
}
