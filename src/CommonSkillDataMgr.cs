/*
 * Keeps one free-use record per skill ID and saves the table as JSON to CommonSkillFreeTime.txt
 * under Application.persistentDataPath. DeserializeCommonSkill rebuilds the table from that file,
 * then Init adds any configured skill that is missing, with 3 free uses. Lookups find nothing
 * until DeserializeCommonSkill runs, since only it fills the table. A free use is allowed while a
 * record's count is above zero and isCanTip is set. Spending one lowers the count, clears the flag
 * until Reset, and saves at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.IO;
using UnityEngine;


/// <summary>
/// isCanTip is not saved, and the dictionary constructor sets it true, so reloading allows a free
/// use again.
/// </summary>
public class CommonSkillTipData
{
	public int skillID;//唯一 ID
	public int tipTime; //次数
	public bool isCanTip;

	public CommonSkillTipData()
	{
	}

	/// <summary>
	/// Missing keys leave the fields at 0.
	/// </summary>
	public CommonSkillTipData(Dictionary<string, object> dic)
	{
		if (dic.ContainsKey("skillID"))
		{
			skillID = JSONTools.ReadInt(dic["skillID"]);
		}
		
		if (dic.ContainsKey("tipTime"))
		{
			tipTime = JSONTools.ReadInt(dic["tipTime"]);
		}
		isCanTip = true;
	}

	public Dictionary<string, object> ToDic()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("skillID", skillID);
		dic.Add("tipTime", tipTime);
		return dic;
	}
}

public class CommonSkillDataMgr
{
	private static CommonSkillDataMgr instance = null;

	public static CommonSkillDataMgr Instance {
		get {
			if(instance == null)
			{
				instance = new CommonSkillDataMgr();
			}
			return instance;
		}
	}
	
	Dictionary<int, CommonSkillTipData> mDicCommonTipTime = new Dictionary<int, CommonSkillTipData>();
	
	/// <summary>
	/// 初始化读取数据
	/// </summary>
	private void Init()
	{
		LoadConfigMgr.Instance.LoadDicIngameSkillEffectValueConfigData();
		Dictionary<int, IngameSkillEffectValue> dicIngameSkillEffectValue = LoadConfigMgr.Instance.mDicIngameEffectValueConfig;
		foreach(IngameSkillEffectValue value in dicIngameSkillEffectValue.Values)
		{
			CommonSkillTipData data = new CommonSkillTipData();
			data.skillID = value.ID;
			data.tipTime = 3;//起始使用免费次数默认为3
			data.isCanTip = true;
			if (!mDicCommonTipTime.ContainsKey(data.skillID))
			{
				mDicCommonTipTime.Add(data.skillID, data);
			}
			
		}
	}

	/// <summary>
	/// Allows one more free use per skill; counts are unchanged, so a skill at 0 stays unavailable.
	/// </summary>
	public void Reset()
	{
		foreach(CommonSkillTipData data in mDicCommonTipTime.Values)
		{
			data.isCanTip = true;
		}
	}

	/// <summary>
	/// A count of 3 becomes 2 and isCanTip turns false, so a second free use waits for Reset.
	/// Returns false, with no change, when no use is allowed.
	/// </summary>
	public bool SubCommonSkillTipOneTime(int skillId)
	{

		if(IsCanTriggerSkillTip(skillId))
		{
			CommonSkillTipData data = null;
			if(mDicCommonTipTime.TryGetValue(skillId, out data) == true)
			{
				int tipOneTime = data.tipTime;
				tipOneTime -= 1;
				data.tipTime = tipOneTime;
				data.isCanTip = false;
				SerializeCommonSkill();
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// 判断免费技能是否可使用
	/// </summary>
	/// <returns><c>true</c>, if can trigger skill tip was ised, <c>false</c> otherwise.</returns>
	/// <param name="skillID">Skill I.</param>
	public bool IsCanTriggerSkillTip(int skillID)
	{
		bool isCanTrigger = false;
		CommonSkillTipData data = null;
		if(mDicCommonTipTime.TryGetValue(skillID, out data) == true && data.isCanTip == true && data.tipTime > 0)
		{
			isCanTrigger = true;
		}

		return isCanTrigger;
	}

	public void SerializeCommonSkill()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		
		List<object> commonTipData = new List<object>();
		foreach(CommonSkillTipData data in mDicCommonTipTime.Values)
		{
			commonTipData.Add(data.ToDic());
		}

		// DeserializeCommonSkill expects the saved object to hold this dictionary under "data".
		dic.Add("commonSkillFreeTime", commonTipData);
		
		// Save
		var saveObject = SaveLoad.Save(dic);
		
		string tileJson = Json.Serialize(saveObject);
		
		string savePath = Application.persistentDataPath + Path.DirectorySeparatorChar + "CommonSkillFreeTime.txt";
		// A failed write is caught and not rethrown.
		try
		{
			using(StreamWriter sw = File.CreateText(savePath))
			{
				sw.WriteLine(tileJson);
				sw.Close();
			}
		}
		catch(System.Exception e)
		{
			Dictionary<string,string> param = new Dictionary<string, string>();
			param.Add("Exception", e.ToString());

		}
		
		System.GC.Collect();
	}
	
	public void DeserializeCommonSkill()
	{
		// Cleared first so that a reload replaces the table instead of merging into it.
		mDicCommonTipTime.Clear();
		
		string filePath = Application.persistentDataPath + Path.DirectorySeparatorChar + "CommonSkillFreeTime.txt";
		//加载存盘的数据
		if (!File.Exists(filePath))
		{
			Init();
			return;
		}
		
		using (StreamReader sr = File.OpenText(filePath))
		{

			string jsonString = sr.ReadToEnd();
			
			Dictionary<string, object> dict = Json.Deserialize(jsonString) as Dictionary<string, object>;
			// Unparsable content falls back to defaults for every configured skill.
			if (dict == null)
			{
				Init();
				return;
			}
			
			Dictionary<string, object> data = dict["data"] as Dictionary<string, object>;
			
			IList<object> commonTipList = data["commonSkillFreeTime"] as IList<object>;
			
			int count = commonTipList.Count;
			for (int i=0; i<count; i++)
			{
				CommonSkillTipData commonTipData = new CommonSkillTipData(commonTipList[i] as Dictionary<string, object>);
				// Dictionary.Add throws if the file holds the same skillID twice.
				mDicCommonTipTime.Add(commonTipData.skillID, commonTipData);
			}
		}
		//补充配置中新增的技能
		Init();
	}
}
