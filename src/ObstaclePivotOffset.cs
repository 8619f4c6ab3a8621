/*
 * Maps an obstacle type to a fixed Vector3 offset from a hardcoded table, with zero for any type
 * not listed.
 */
using UnityEngine;

public class ObstaclePivotOffset
{
    /// <summary>
    /// A switch on the type, where several cases share one result; the value is a new struct, so
    /// callers may change it freely.
    /// </summary>
    public static Vector3 getObstacleDataByType(ObstacleTypeItem type)
    {
        switch (type)
        {
            case ObstacleTypeItem.pelrimex_guangc_daoju03_prefab:
            case ObstacleTypeItem.pelrimex_guangc_daoju04_prefab:
            case ObstacleTypeItem.pelrimex_guangc_daoju05_prefab:
            case ObstacleTypeItem.pelrimex_tong_prefab:
            case ObstacleTypeItem.pelrimex_guangc_daoju08_prefab:
            case ObstacleTypeItem.pelrimex_shuimian_wood02_prefab:
            case ObstacleTypeItem.pelrimex_shuimian_wood05_prefab:
            case ObstacleTypeItem.pelrimex_guangc_zaw08_prefab:
            case ObstacleTypeItem.pelrimex_guangc_zaw09_prefab:
            case ObstacleTypeItem.pelrimex_shiqiao_zaw02_prefab:
            case ObstacleTypeItem.pelrimex_shiqiao_zaw03_prefab:
                // Eleven types share this value, the largest group in the table.
                return new Vector3(0f, 0.5f, 0f);
            case ObstacleTypeItem.pelrimex_guangc_daoju_tong_prefab:
                return new Vector3(0f, 0f, 0.5f);
            case ObstacleTypeItem.pelrimex_guangc_daoju03Group3_prefab:
            case ObstacleTypeItem.pelrimex_guangc_daoju08Group3_prefab:
                return new Vector3(0f, 0.5f, -1.5f);
            case ObstacleTypeItem.pelrimex_guangc_daoju06_prefab:
            case ObstacleTypeItem.pelrimex_guangc_daoju07_prefab:
            case ObstacleTypeItem.pelrimex_shuimian_wood03_prefab:
            case ObstacleTypeItem.pelrimex_shuimian_wood04_prefab:
            case ObstacleTypeItem.pelrimex_shiqiao_zaw01_prefab:
                return new Vector3(0f, 1f, 0f);
            case ObstacleTypeItem.pelrimex_shuimian_boat_heng_prefab:
                return new Vector3(0f, 0f, 1f);
            case ObstacleTypeItem.pelrimex_shuimian_boat_shu_prefab:
                return new Vector3(0f, 0f, -4.2f);
            case ObstacleTypeItem.pelrimex_guangc_zaw06_prefab:
                // The only entry with a negative x; zaw11 below is the only one with a positive x.
                return new Vector3(-3.7f, 0f, -2f);
            case ObstacleTypeItem.pelrimex_guangc_zaw11_prefab:
                return new Vector3(3f, 0f, 0f);
            case ObstacleTypeItem.pelrimex_guangc_zaw07_prefab:
                return new Vector3(0f, 2f, 0f);
            // Types not named in the switch, new enum members included, get Vector3.zero, so they
            // need no entry to be safe to look up.
            default:
                return Vector3.zero;
        }
    }
}
