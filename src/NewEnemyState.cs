/// <summary>
/// Six states, Wait 0 through outPlayer 5, named and ordered as in NPCPlayerState.
/// </summary>
public enum NewEnemyState
{
	Wait,
	CalculateRunOut,
	startRunOut,
	Started,
	Out,
	outPlayer
}
