/// <summary>
/// The ratio and interrupt chance are floats; the other fields are whole numbers.
/// </summary>
public class ComboConfigData
{
	public int nStageId;		// 阶段表ID
	public int nStageValue;	    // 当前阶段值
	public float fRatio;		// 当前阶段分数倍率
	public int nAwardId;		// 当前阶段奖励表ID
	public float fInterruptProp;// 当前阶段表中断几率
}
