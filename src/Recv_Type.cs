/// <summary>
/// Recv_Type_Single is 0, the default, and Recv_Type_All is 1.
/// </summary>
public enum Recv_Type
{
	Recv_Type_Single,
	Recv_Type_All
}
