/// <summary>
/// Track type with minimum and maximum child track counts.
/// </summary>
public class TrackConfigData
{
	public int nTrackType;														// 路段类型
	public int nChildTrackMinNum;												// 子路段数量
	public int nChildTrackMaxNum;
}
