/*
 * Time-limited character prop whose limit time and character ID are stored through DataLock, under
 * keys made from a fixed prefix plus nPropID.
 */
using UnityEngine;

public class LimitCharacterPropConfigData : PropItemConfigData
{
    //本地化存入的角色限时时间
    public int limit_Time {
        get {
            int result = DataLock.Instance.getSimpleData("LimitCharacterPropConfigData_limit_Time" + this.nPropID.ToString());
            // The setter stores values unchanged, so writing 999999999 or more reads back as 0.
            result = result >= 999999999 ? 0 : result;
            return result;
        }
        set {
            DataLock.Instance.setSimpleData("LimitCharacterPropConfigData_limit_Time" + this.nPropID.ToString(), value);
        }
    }

    //本地化存入的角色ID
    public int nCharacterId {
        get {
            int result = DataLock.Instance.getSimpleData("LimitCharacterPropConfigData_nCharacterId" + this.nPropID.ToString());
            result = result >= 999999999 ? 0 : result;
            return result;
        }
        set {
            DataLock.Instance.setSimpleData("LimitCharacterPropConfigData_nCharacterId" + this.nPropID.ToString(), value);
        }
    }
}
