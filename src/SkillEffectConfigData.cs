using UnityEngine;

/// <summary>
/// 技能效果数据类
/// </summary>
public class SkillEffectConfigData
{
    //技能效果对象标识
    public int nSkillEffectType;

    //技能效果的类
    public string strSkillEffect;
}
