/// <summary>
/// Fourteen causes numbered from 0, Fall at 0 through SceneryRockForestJunction at 13.
/// </summary>
public enum DeathTypes
{
	Fall,
	Eaten,
	Fire,
	Mine,
	MineLedge,
	MineTurn,
	Wheel,
	WaterFall,
	Ledge,
	SceneryTree,
	SceneryRock,
	SceneryRockTurnLeft,
	SceneryRockTurnRight,
	SceneryRockForestJunction
}
