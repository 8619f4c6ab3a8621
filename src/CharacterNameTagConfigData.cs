using UnityEngine;
/// <summary>
/// 角色名称配置类数据
/// </summary>
public class CharacterNameTagConfigData : PropItemConfigData
{
    /// <summary>
    /// Id
    /// </summary>
    public int nCharacterId;

    //获得相应名称的引导
    public string strGuideTip;
}
