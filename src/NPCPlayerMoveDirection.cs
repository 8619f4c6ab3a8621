/// <summary>
/// SameAsPlayer is 0, the default, and OppositeWithPlayer is 1.
/// </summary>
public enum NPCPlayerMoveDirection
{
	SameAsPlayer,
	OppositeWithPlayer
}
