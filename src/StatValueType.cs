/// <summary>
/// Percent is 0, the default, then Absolute 1 and Relative 2.
/// </summary>
public enum StatValueType
{
	Percent,
	Absolute,
	Relative
}
