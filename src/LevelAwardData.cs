/// <summary>
/// 因为一关可能会有一到多个奖励物品，所以这个属性应该设计成一个数组，用来储存奖励物品ID数组和奖励数量数组
/// </summary>
public  class LevelAwardData
{
    /// <summary>
    /// 关卡Id
    /// </summary>
    public int LevelId;

    /// <summary>
    /// 奖励物品Id数组
    /// </summary>
    public int[] AwardItems;


    /// <summary>
    /// 奖励物品数量数组，应该和AwardItems一一对应。
    /// </summary>
    public int[] AwardNumbers;

}
