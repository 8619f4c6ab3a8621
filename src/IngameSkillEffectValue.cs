using UnityEngine;
/// <summary>
/// 使用技能的属性项的集合
/// </summary>
public class IngameSkillEffectValue
{
    //技能ID
    public int ID;
    //当前技能类型
    public int skillType;   

    //技能的描述类别
    public string strDesType;
    //技能冷却时间
    public int nSkillCD;
    //技能可使用的次数
    public int nUseSkillCount;
    //技能的消费类别
    public int nCostType;
    //技能的消费数量
    public int[] nCostNums;
    //技能图片资源
    public string strIcon;
    //技能的数值
    public int nSkillValue;
    //使用技能的模式
    public int[] nGamePlayModelArr;
    //此技能可以触发的血量标识，只有某些技能有此数据
    public int nTriggerTipHp;
}
