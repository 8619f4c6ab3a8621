/// <summary>
/// All fields are plain ints with no range checks.
/// </summary>
public class CatchSceneConfigData
{
	public int nID;  // 血瓶配置表ID
	public int nMinCountPer; //随机数量最小值
	public int nMaxCountPer; // 随机数量最大值
	public int nThingsID;          // 道具ID
	public int nThingCount;        // 配置的道具数量（在配置表里）
}
