/*
 * Builds a prop's runtime values from its ItemData config and the upgrade table. Most numeric
 * values live in DataLock under a key made of the property name plus nPropID, so nPropID must be
 * set before any of them is touched, and two objects with the same id share one store. The level
 * starts at 1. The level-1 entry adds its bonus to the base function value, and the level-2 entry
 * supplies the cost of the next upgrade.
 */
using UnityEngine;
/// <summary>
/// 服务器下来道具数据
/// </summary>
public class PropBaseData
{
    public PropBaseData(ItemData data)
    {
        strPropDes = data.strDes;
        strGuidTip = data.strGuideTip;
        // Must come before any DataLock-backed property, because every key includes nPropID.
        nPropID = data.nItemID;

        nPropFunctionValue = data.nPropFuctionValue;
        // Both start from the same config value. nIntialFunctionValue keeps the base, so a level
        // bonus is added to the base and not on top of an earlier bonus.
        nIntialFunctionValue = data.nPropFuctionValue;

        strPropName = data.strItemName;
        nItemIcon = data.nItemIcon;
        strMinItemIcon = data.nMinItemIcon;
        nPrice = data.nPrice;
        nPriceType = data.nPropCurrencyType;
        bIsShowPropUI = (data.bIsShowPropUI != 0) ? true : false;
        nPropFunctionType = data.nPropFuctionType;

        // Defaults that remain when no upgrade config exists: max level 0 and no cost item.
        nPropLeve = 1;
        nPropMaxLeve = 0;
        nCostItemID = 0;
        nCostItemNum = 0;

        //升级数值初始化
        PropUpLeveConfig cfgPropUpLeveData = null;
        if (LoadConfigMgr.Instance.mDicPropUpLeveData.TryGetValue(nPropID, out cfgPropUpLeveData))
        {
            this.nPropMaxLeve = cfgPropUpLeveData.nMaxLeve;

            PropUpLeveData propLeveData = null;
            if (cfgPropUpLeveData.dicPropLeveData.TryGetValue(nPropLeve, out propLeveData))
            {
                // With a base of 10 and a level-1 nUpProperty of 5, the function value becomes 15.
                nPropFunctionValue = nIntialFunctionValue + propLeveData.nUpProperty;
            }
            //默认下一级升级，需要的数据
            propLeveData = null;
            // Looks up the next level. If level 2 is missing, the cost stays at 0 for both id and
            // count.
            if (cfgPropUpLeveData.dicPropLeveData.TryGetValue(nPropLeve + 1, out propLeveData))
            {
                nCostItemID = propLeveData.nCostItemID;
                nCostItemNum = propLeveData.nCostItemNum;
            }
        }
        else
        {
            // A missing upgrade config is only logged. The object is still built with the
            // defaults.
            Debug.LogError("not find propItemID = " + nPropID);
        }
    }
    /// <summary>
    /// Integer getters return 0 for any stored value at or above 999999999. Setters write the value
    /// unchanged.
    /// </summary>
    public int nItemIcon { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nItemIcon" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nItemIcon" + nPropID, value); } }
    /// <summary>
    /// The float and bool variants skip that threshold and return the stored value as is.
    /// </summary>
    public float nPrice { get { return DataLock.Instance.getSimpleFloatData("PropBaseData_nPrice" + nPropID); } set { DataLock.Instance.setSimpleFloatData("PropBaseData_nPrice" + nPropID, value); } }
    public int nPriceType { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nPriceType" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nPriceType" + nPropID, value); } }
    public bool bIsShowPropUI { get { bool value = (bool)DataLock.Instance.getSimpleBoolData("PropBaseData_bIsShowPropUI" + nPropID); return value; } set { DataLock.Instance.setSimpleBoolData("PropBaseData_bIsShowPropUI" + nPropID, value); } }
    public int nPropFunctionType { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nPropFunctionType" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nPropFunctionType" + nPropID, value); } }
    public int nPropFunctionValue { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nPropFunctionValue" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nPropFunctionValue" + nPropID, value); } }
    public int nIntialFunctionValue { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nIntialFunctionValue" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nIntialFunctionValue" + nPropID, value); } }
    public int nPropLeve { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nPropLeve" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nPropLeve" + nPropID, value); } }
    public int nPropMaxLeve { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nPropMaxLeve" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nPropMaxLeve" + nPropID, value); } }
    public int nCostItemID { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nCostItemID" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nCostItemID" + nPropID, value); } }
    public int nCostItemNum { get { int value = (int)DataLock.Instance.getSimpleData("PropBaseData_nCostItemNum" + nPropID); return value >= 999999999 ? 0 : value; } set { DataLock.Instance.setSimpleData("PropBaseData_nCostItemNum" + nPropID, value); } }

    /// <summary>
    /// Plain fields, not kept in DataLock. nPropID is also part of every DataLock key.
    /// </summary>
    public int nPropID;
    public string strPropName;
    public string strPropDes;
    public string strGuidTip;
    /// <summary>
    /// Not set by the constructor, so it starts false.
    /// </summary>
    public bool bIsTip;
    public string strMinItemIcon;

}
