using System.Collections.Generic;

/// <summary>
/// The chance that a coin group on a piece turns into an R drop, from the table DropRateConfig:
/// one rate for endless (mode 1) and PVP (mode 3), a rate per level for level mode (mode 2).
/// </summary>
public static class RDropDataMgr
{
    /// <summary>
    /// 0 when the mode or the level has no rate.
    /// </summary>
    public static float GetDropRate(ePlayGameMode mode, int index)
    {
        Dictionary<int, DropRConfigData> rates = LoadConfigMgr.Instance.mDicDropRateConfig;
        if (rates.Count == 0)
        {
            LoadConfigMgr.Instance.LoadRDropConfig();
        }
        DropRConfigData data;
        if (!rates.TryGetValue((int)mode, out data) || data.fDropRate == null)
        {
            return 0f;
        }
        if (data.nLevelID == null)
        {
            return data.fDropRate[0];
        }
        for (int i = 0; i < data.nLevelID.Length; i++)
        {
            if (data.nLevelID[i] == index)
            {
                return data.fDropRate[i];
            }
        }
        return 0f;
    }
}
