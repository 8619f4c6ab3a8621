/// <summary>
/// Steps 0 to 2 carry values 0 to 2, and HandClick_Step_Max is 3.
/// </summary>
public enum HandClick_Step
{
	HandClick_Step_0,
	HandClick_Step_1,
	HandClick_Step_2,
	HandClick_Step_Max
}
