/// <summary>
/// Four values from 0: All, then Energy 1, Gold 2 and Diamond 3.
/// </summary>
public enum Accounting_Prop_Type
{
	All,
	Energy,
	Gold,
	Diamond
}
