using UnityEngine;

/// <summary>
/// 自定义物品掉落数据类
/// </summary>
public class DropRConfigData
{
    //供选择物品的模式
    public int nMode;

    //当前物品掉落概率
    public float[] fDropRate;

    //额外的掉落物品数据
    public int[] nLevelID;
}

/// <summary>
/// The drop chance is given as the range from nMinRate to nMaxRate.
/// </summary>
public class ResurrectDropConfigData
{
    public int id;
    //复活道具的ID
    public string nPropID;

    //复活道具资源名称
    public string strResourcePropName;

    //复活道具掉落的比例区间
    public int nMinRate;
    public int nMaxRate;
}
