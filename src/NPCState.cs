/// <summary>
/// Five states, from Idle at 0 through RunOut at 4.
/// </summary>
public enum NPCState
{
	Idle,
	SpeedUp,
	NormalSpeed,
	Tearing,
	RunOut
}
