/// <summary>
/// Powerup is 0 and Artifact 1, and Total, at 2, equals the count before it.
/// </summary>
public enum BuffType
{
	Powerup,
	Artifact,
	Total
}
