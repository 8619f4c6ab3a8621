/// <summary>
/// None is 0, and six package variants take 1 through 6.
/// </summary>
public enum PackageType
{
	None,
	RunningManFor360,
	RunningManForWangTui,
	RunningManForAnZhi,
	RunningManForYunYingShang,
	RunningManForYunYingShang_MM,
	RunningManForYunYingShang_DianXin
}
