using UnityEngine;

/// <summary>
/// What a placed track piece keeps of its type: the definition it was built from and where the
/// next piece joins it, in the piece's own space.
/// </summary>
public class TrackPieceData
{
    public TrackPieceTypeDefinition Definition;
    public Vector3 EndLocalPosition;
    public float EndYaw;
}
