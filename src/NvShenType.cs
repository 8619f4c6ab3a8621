/// <summary>
/// None is 0, and the two other kinds take 1 and 2.
/// </summary>
public enum NvShenType
{
    None,
    YiDongJiDe,
    YiDongMM
}
