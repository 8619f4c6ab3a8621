/*
 * Keeps pending rewards in a static map keyed by box type, with one list per key that callers add
 * to, read by index, count and clear. A reward from a mystery box is replaced by a new reward
 * rolled from that box type's configured probability table. The map is created on the first add,
 * so every reader treats a missing map or key as empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardManager{

	//保存当前将要获得的奖励
	static private Dictionary<Mystery_Box_Prop.MYSTERY_BOX_TYPE, List<CelebrationReward>> to_unlock_list_prize;
	
	public static void ClearReward(Mystery_Box_Prop.MYSTERY_BOX_TYPE type = Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box)
	{
		if(to_unlock_list_prize != null && to_unlock_list_prize.ContainsKey(type))
		{
			to_unlock_list_prize[type].Clear();
		}
	}

	public static void AddReward(CelebrationReward data, Mystery_Box_Prop.MYSTERY_BOX_TYPE type = Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box)
	{	
		if(to_unlock_list_prize == null)
		{
			to_unlock_list_prize = new Dictionary<Mystery_Box_Prop.MYSTERY_BOX_TYPE, List<CelebrationReward>>();
		}

		//如果是机率盒子掉落的表就转化Mystery_Box_Prop
		if(data.orgin == CelebrationRewardOrigin.MysteryBox)
		{

            // Any type except bought_box is replaced by the current mode: the Fuben cache in Fuben
            // mode, otherwise the normal box cache.
            if (type != Mystery_Box_Prop.MYSTERY_BOX_TYPE.bought_box) type = (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben) ? Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_noraml_fuben : Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box;
			// When there is no config for the type, the roll returns null, and that null is still
			// added to the list below.
			data = rollMysteryBoxPrize(data ,type);
		}

		if(to_unlock_list_prize.ContainsKey(type))
		{
			to_unlock_list_prize[type].Add(data);
		}
		else
		{
			List<CelebrationReward> list = new List<CelebrationReward>();
			list.Add(data);
			to_unlock_list_prize.Add(type, list);
		}
	}
	
	//抽奖表,掉落Prop随机数
	private static CelebrationReward rollMysteryBoxPrize(CelebrationReward src, Mystery_Box_Prop.MYSTERY_BOX_TYPE type = Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box)
	{
		CelebrationReward reward = new CelebrationReward();
		reward.orgin = src.orgin;

		if(!LoadConfigMgr.Instance.mMysteryBoxPropData.ContainsKey(type))
		{
			Debug.LogError("There is not config for the mystery box prop id of " + (int)type + "!!!!!!!!!!");
			return null;
		}

		Mystery_Box_Prop boxProp = LoadConfigMgr.Instance.mMysteryBoxPropData[type];
		// With int bounds, rand is 0 to 9999. For example, 4200 matches a prop whose inclusive
		// range is 4000 to 4999. If ranges overlap, the last matching entry wins; with no match,
		// the reward keeps default amount, id and null strings.
		int rand = Random.Range(0, 10000);
		bool find = false;

		// Each parallel array is read at the same j, so props, nums, models, infos and itemTypes
		// must be at least as long as items.
		for(int j=0; j < boxProp.items.Length; j++)
		{
			if(rand >= boxProp.props[j].startNum && rand <= boxProp.props[j].endNum)
			{
				reward.amount = boxProp.nums[j];
				reward.model = boxProp.models[j];
				reward.infos = boxProp.infos[j];
				reward.id = boxProp.items[j];
				reward.itemtype = boxProp.itemTypes[j];
				find = true;
			}
		}

		if(!find)
		{
			Debug.LogError("the Prop of the MysteryBox config is wrong.");
		}

		return reward;
	}

	public static CelebrationReward getDataByIndex(int index, Mystery_Box_Prop.MYSTERY_BOX_TYPE type = Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box)
	{
		// A missing map, a missing type, or an index at or past the list's count returns null.
		if(to_unlock_list_prize == null || !to_unlock_list_prize.ContainsKey(type) || to_unlock_list_prize[type].Count <= index)
		{
			return null;
		}
		
		return to_unlock_list_prize[type][index];
	}

	public static int getPrizeCountById(Mystery_Box_Prop.MYSTERY_BOX_TYPE type = Mystery_Box_Prop.MYSTERY_BOX_TYPE.cached_normal_box)
	{
		if(to_unlock_list_prize == null || !to_unlock_list_prize.ContainsKey(type))
		{
			return 0;
		}

		return to_unlock_list_prize[type].Count;
	}
}

/// <summary>
/// Reward record stored per box type; a mystery-box roll fills amount, id, model, infos and
/// itemtype from the config arrays.
/// </summary>
public class CelebrationReward
{
	public CelebrationRewardOrigin orgin;
	public string model;
	public string infos;
	public int itemtype;
	public int amount;
	public int id;
}
