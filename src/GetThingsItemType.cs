/// <summary>
/// Coin 0, CatchAnimal 1, then Medal1 through Medal5 at 2 to 6, so each Medal value is its digit
/// plus one.
/// </summary>
public enum GetThingsItemType
{
	Coin,
	CatchAnimal,
	Medal1,
	Medal2,
	Medal3,
	Medal4,
	Medal5
}
