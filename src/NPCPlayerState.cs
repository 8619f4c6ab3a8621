/// <summary>
/// Eight states, Wait 0 through TearedDown 7, and the first six match NewEnemyState's names and
/// values.
/// </summary>
public enum NPCPlayerState
{
	Wait,
	CalculateRunOut,
	startRunOut,
	Started,
	Out,
	outPlayer,
	Tearing,
	TearedDown
}
