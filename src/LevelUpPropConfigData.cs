/*
 * Level-up prop config whose currency type and amount are not held in fields but read from and
 * written to DataLock, under a key built from nPropID.
 */
using UnityEngine;

/// <summary>
/// LevelUp道具的配置数据类文件
/// </summary>
public class LevelUpPropConfigData : PropItemConfigData
{
    //关联该升级条目终点的物品资源列表
    public int[] outputLevelPelrimex;

    //表述升级原因需求的字符串信息
    public string strGuidTip;

    //本地化存入的升级货币的类型
    public int nCurrencyID {
        get {
            // The key is the fixed prefix plus nPropID, so each prop has its own entry: nPropID 12
            // reads "LevelUpPropConfigData_nCurrencyID12".
            int result = DataLock.Instance.getSimpleData("LevelUpPropConfigData_nCurrencyID" + this.nPropID.ToString());
            // Any stored value of 999999999 or more reads back as 0.
            result = result >= 999999999 ? 0 : result;
            return result;
        }
        set {
            DataLock.Instance.setSimpleData("LevelUpPropConfigData_nCurrencyID" + this.nPropID.ToString(), value);
        }
    }

    //本地化存入的升级货币的的数量
    public int nCurrencyNum {
        get {
            int result = DataLock.Instance.getSimpleData("LevelUpPropConfigData_nCurrencyNum" + this.nPropID.ToString());
            result = result >= 999999999 ? 0 : result;
            return result;
        }
        set {
            DataLock.Instance.setSimpleData("LevelUpPropConfigData_nCurrencyNum" + this.nPropID.ToString(), value);
        }
    }
}
