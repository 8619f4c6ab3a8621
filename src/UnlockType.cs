/// <summary>
/// None is 0, the default, then Character 1 and Level 2.
/// </summary>
public enum UnlockType
{
	None,
	Character,
	Level
}
