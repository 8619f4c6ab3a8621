/// <summary>
/// Left is 0, None 1 and Right 2, so the default is Left, not None.
/// </summary>
public enum TransferDirection
{
	Left,
	None,
	Right
}
