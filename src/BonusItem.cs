using UnityEngine;

/// <summary>
/// A pickup that belongs to one track piece and goes away with it (TrackPiece.BonusItems).
/// </summary>
public class BonusItem : MonoBehaviour
{
}
