using UnityEngine;

/// <summary>
/// Marks a trigger collider on the track (layer "EnemyCollider") with what an enemy, a moving box or
/// the tutorial does when it passes it: jump, turn to a lane, slide. ObstacleDection sets the turn
/// direction of the marker under each base obstacle.
/// </summary>
public class EnemyColliderType : MonoBehaviour
{
    public ColliderType colliderType = ColliderType.nothing;
}
