/*
 * Data for placing road objects: one record per placed object, road records grouping those
 * placements by save state, and level ranking lists of nickname, head and score entries. All are
 * public fields with no logic.
 */
using UnityEngine;
using System.Collections.Generic;

/*摆放道具需要的数据结构
保存障碍物的状态
Npc状态
掉落物状态
位置
*/

#region 单条路上的存储数据
public class PackageRoadBaseData
{
    public int nDateID;                                                                 // 根据摆放生成数据时机编号
    public Vector3 vLocalPos;                                                           // 摆放位置 
    public Vector3 vLocalRoatation;                                                     // 摆放偏转
    public ObstacleTypeItem eObstacleState;                                             // 摆放的障碍物类型   
    public Vector3 mEndPosition;                                                       // 结束点位置
    public eThrowObj mThrowObj;
    public eNpcType mNpcType;

}
#endregion

#region 路面的数据
public class ReadlyRoadBaseDate
{
    public int nRoadID;                                                                 // 路面数据的ID
    /// <summary>
    /// Each eSaveRoadState key maps to its own list of placements on this road.
    /// </summary>
    public Dictionary<eSaveRoadState, List<PackageRoadBaseData>> mDicReadlyRoadDates;

}
#endregion

#region FakeLeveRank
public class FakeLeveRankBaseData
{
    /// <summary>
    /// 排行信息
    /// </summary>
    public string strRankNickName;
    /// <summary>
    /// 头像编号
    /// </summary>
    public string strRankHeadName;
    /// <summary>
    /// 刷新排行榜需要的数据
    /// </summary>
    public int nRankScore;
}
public class GameLeveRankConfigData
{
    public int leveID;
    /// <summary>
    /// Holds the ranking entries shown for the level given by leveID.
    /// </summary>
    public List<FakeLeveRankBaseData> mRankListDatas;
} 
#endregion
