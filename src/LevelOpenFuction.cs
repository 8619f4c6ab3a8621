/// <summary>
/// Unlock state and extra value for the feature with this actionID.
/// </summary>
public class LevelOpenFuction
{
    public int actionID;
    /// <summary>
    /// 功能开启状态
    /// </summary>
    public int openFuctionState;
    /// <summary>
    /// 开启功能的额外参数
    /// </summary>
    public int openFuctionValue;
    /// <summary>
    /// 跳过功能分状态，只用作玩家控制游戏开启status临时数据
    /// </summary>
    public int skipState;
}
