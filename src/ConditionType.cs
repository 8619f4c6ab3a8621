/// <summary>
/// Comparison kinds with None at 0, and StringEqual, the last, at 4.
/// </summary>
public enum ConditionType
{
	None,
	GreatEqual,
	LowThan,
	CharInList,
	StringEqual
}
