/// <summary>
/// Mark of a level goal in TargetProgressUI: failed (red) or met (yellow with the tick).
/// </summary>
public enum STATE_GOLOD
{
	STATE_GOLD_WRONG = 0,
	STATE_GOLD_RIGHT = 1,
}
