/// <summary>
/// Lazily created shared holder for remaining boss challenges and the type and amount of the cost
/// to buy more, filled by BossNetWork.
/// </summary>
public class BossConfigData
{
    private static BossConfigData instance;
    
    public static BossConfigData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BossConfigData();
            }
            return instance;
        }
    }
    
    public int mResidueNum;  //挑战boss剩余次数
    
    public int mCostType;    //boss购买次数花费类型
    public int mCostCount;   //boss购买次数的花费
}
