/*
 * One PVP scene config row. Apart from id, all eight values are stored through DataLock: scene
 * type, cost, diamond and ranking rewards, and the game prop IDs for the coin, star, trial card
 * and boost pickups. Each key is a property prefix plus id, so id must be set before use, and
 * changing id points every property at other entries.
 */
using UnityEngine;

public class PVPSceneConfigData
{
	public int id;  // 场景ID
	public int type // 场景类型
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_type" + id.ToString());
			// For id 4 the key is PVPSceneConfigData_type4. A stored value of 999999999 or more
			// reads back as 0, and the other seven properties repeat this pattern.
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			// The setter writes the value unchanged, so writing 999999999 and then reading gives
			// 0.
			DataLock.Instance.setSimpleData("PVPSceneConfigData_type" + id.ToString(), value);
		}
	}
	public int consume_count // 所需消耗
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_consume_count" + id.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("PVPSceneConfigData_consume_count" + id.ToString(), value);
		}
	}
	public int reward_count // 奖励钻石
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_reward_count" + id.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("PVPSceneConfigData_reward_count" + id.ToString(), value);
		}
	}
	public int reward_pointscore // 奖励排位积分
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_reward_pointscore" + id.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("PVPSceneConfigData_reward_pointscore" + id.ToString(), value);
		}
	}
	/// <summary>
	/// A read of 0 cannot tell a stored 0 apart from a stored value at or above 999999999.
	/// </summary>
	public int coin_pickup_prop // 拾取的金币在游戏道具表里的ID
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_coin_pickup_prop" + id.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("PVPSceneConfigData_coin_pickup_prop" + id.ToString(), value);
		}
	}
	public int star_pickup_prop // 星星
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_star_pickup_prop" + id.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("PVPSceneConfigData_star_pickup_prop" + id.ToString(), value);
		}
	}
	public int tear_card_pickup_prop // 拾取的试玩卡
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_tear_card_pickup_prop" + id.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("PVPSceneConfigData_tear_card_pickup_prop" + id.ToString(), value);
		}
	}
	public int boost_pickup_prop // 加速道具在游戏道具表里的ID
	{
		get
		{
			int playerData = DataLock.Instance.getSimpleData("PVPSceneConfigData_boost_pickup_prop" + id.ToString());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		}
		set
		{
			DataLock.Instance.setSimpleData("PVPSceneConfigData_boost_pickup_prop" + id.ToString(), value);
		}
	}
}
