/*
 * Builds the boss level configuration tree from dictionaries of decoded JSON, and turns it back
 * into dictionaries of the same shape. BossLevelInfo holds the level id, the boss blood, a list of
 * NetBossSkillInfo and one NetBossPropInfo. Each skill holds a list of NetBossSkillConfig, and the
 * prop info holds a list of NetPropListInfo. Each constructor reads only the keys that are
 * present, so an absent key leaves 0 or null, and each list entry is built by the nested
 * constructor. ToDict writes every field under the key its constructor reads, and TypeForName
 * tells the IBaseDataObject base which class each nested field holds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossLevelInfo : IBaseDataObject
{
    public BossLevelInfo() { }
    /// <summary>
    /// A missing key leaves its property at the default, so an empty dictionary gives level_id 0,
    /// boss_blood 0 and both nested fields null.
    /// </summary>
    public BossLevelInfo(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("level_id"))
        {
            level_id = JSONTools.ReadInt(dict["level_id"]);
        }

        if (dict.ContainsKey("boss_blood"))
        {
            boss_blood = JSONTools.ReadInt(dict["boss_blood"]);
        }
        if (dict.ContainsKey("skill_info"))
        {
            // Each list entry is cast to a dictionary and wrapped in a NetBossSkillInfo, keeping
            // the source order. The ArrayList is untyped, so readers cast the entries back.
            List<object> list = dict["skill_info"] as List<object>;
            skill_info = new ArrayList();
            foreach (var item in list)
            {
                Dictionary<string, object> skillInfoDict = item as Dictionary<string, object>;
                skill_info.Add(new NetBossSkillInfo(skillInfoDict));
            }
        }

        if(dict.ContainsKey("prop_info"))
        {
            // The as cast gives null when prop_info is not a dictionary, and the NetBossPropInfo
            // constructor then returns early, leaving its fields at their defaults.
            prop_info = new NetBossPropInfo(dict["prop_info"] as Dictionary<string, object>);
        }
    }

    public int level_id { get; set; }
    public int boss_blood { get; set; }
    public ArrayList skill_info { get; set; }
    public NetBossPropInfo prop_info { get; set; }

    #region override function
    /// <summary>
    /// Maps the two nested field names to their element classes for the base type. Any other name
    /// goes to the base implementation.
    /// </summary>
    public override System.Type TypeForName(string name)
    {
        if(name == "prop_info")
        {
            return typeof(NetBossPropInfo);
        }
        if (name == "skill_info")
        {
            return typeof(NetBossSkillInfo);
        }
        return base.TypeForName(name);
    }

    /// <summary>
    /// Precondition: skill_info and prop_info must be non-null, which holds after the dictionary
    /// constructor saw both keys. Each nested object is written through its own ToDict, so the
    /// result mirrors the input shape and can be passed back to the constructor.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("level_id", level_id);
        dict.Add("boss_blood", boss_blood);
        List<object> skillInfoList = new List<object>();
        foreach (NetBossSkillInfo item in skill_info)
        {
            skillInfoList.Add(item.ToDict());
        }
        dict.Add("skill_info", skillInfoList);
        dict.Add("prop_info", prop_info.ToDict());
        return dict;
    }

    #endregion
}

public class NetBossSkillInfo : IBaseDataObject
{
    public NetBossSkillInfo() { }
    /// <summary>
    /// Reads the skill id and damage, and builds one NetBossSkillConfig per entry of skill_config.
    /// A missing key leaves 0 or a null list.
    /// </summary>
    public NetBossSkillInfo(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("skill_id"))
        {
            skill_id = JSONTools.ReadInt(dict["skill_id"]);
        }

        if (dict.ContainsKey("skill_damage_to_boss"))
        {
            skill_damage_to_boss = JSONTools.ReadInt(dict["skill_damage_to_boss"]);
        }

        if(dict.ContainsKey("skill_config"))
        {
            List<object> list = dict["skill_config"] as List<object>;
            skill_config = new ArrayList();
            foreach(var item in list)
            {
                Dictionary<string,object> skillConfigDict = item as Dictionary<string,object>;
                skill_config.Add(new NetBossSkillConfig(skillConfigDict));
            }
        }
    }

    public int skill_id { get; set; }
    public int skill_damage_to_boss { get; set; }
    public ArrayList skill_config { get; set; }

    /// <summary>
    /// Only skill_config is nested here, so every other name falls through to the base.
    /// </summary>
    public override System.Type TypeForName(string name)
    {
        if(name == "skill_config")
        {
            return typeof(NetBossSkillConfig);
        }
        return base.TypeForName(name);
    }

    /// <summary>
    /// skill_config must be non-null here. The foreach casts each entry to NetBossSkillConfig, so
    /// the list must hold only that type.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string,object> dict = new Dictionary<string,object>();
        dict.Add("skill_id", skill_id);
        dict.Add("skill_damage_to_boss", skill_damage_to_boss);
        List<object> skillConfigList = new List<object>();
        foreach(NetBossSkillConfig item in skill_config)
        {
            skillConfigList.Add(item.ToDict());
        }
        dict.Add("skill_config", skillConfigList);
        return dict;
    }
}

public class NetBossSkillConfig : IBaseDataObject
{
    public NetBossSkillConfig() { }
    /// <summary>
    /// Copies four integers one to one, and any absent key stays 0.
    /// </summary>
    public NetBossSkillConfig(Dictionary<string, object> dict)
    {
        if(dict.ContainsKey( "min_blood_percentage"))
        {
            min_blood_percentage = JSONTools.ReadInt(dict["min_blood_percentage"]);
        }
        if(dict.ContainsKey("max_blood_percentage"))
        {
            max_blood_percentage = JSONTools.ReadInt(dict["max_blood_percentage"]);
        }
        if(dict.ContainsKey("skill_cd_time"))
        {
            skill_cd_time = JSONTools.ReadInt(dict["skill_cd_time"]);
        }
        if( dict.ContainsKey("skill_damage"))
        {
            skill_damage = JSONTools.ReadInt(dict["skill_damage"]);
        }
    }

    public int min_blood_percentage { get; set; }
    public int max_blood_percentage { get; set; }
    public int skill_cd_time { get; set; }
    public int skill_damage { get; set; }

    /// <summary>
    /// Writes the same four keys the constructor reads, so a round trip keeps every value.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("min_blood_percentage", min_blood_percentage);
        dict.Add("max_blood_percentage", max_blood_percentage);
        dict.Add("skill_cd_time", skill_cd_time);
        dict.Add("skill_damage", skill_damage);
        return dict;
    }
}

public class NetBossPropInfo : IBaseDataObject
{
    public NetBossPropInfo() { }
    /// <summary>
    /// Unlike the other constructors, this one accepts null and then leaves prop_cd and
    /// one_prop_range at 0 and prop_list null.
    /// </summary>
    public NetBossPropInfo(Dictionary<string, object> dict)
    {
        if(dict == null)
        {
            return;
        }
        if(dict.ContainsKey("prop_cd"))
        {
            prop_cd = JSONTools.ReadInt(dict["prop_cd"]);
        }
        if(dict.ContainsKey("one_prop_range"))
        {
            one_prop_range = JSONTools.ReadInt(dict["one_prop_range"]);
        }
        if(dict.ContainsKey("prop_list"))
        {
            // Each entry becomes a NetPropListInfo, in source order.
            List<object> list = dict["prop_list"] as List<object>;
            prop_list = new ArrayList();
            foreach(var item in list)
            {
                Dictionary<string, object> propListDict = item as Dictionary<string, object>;
                prop_list.Add(new NetPropListInfo(propListDict));
            }
        }
    }

    public int prop_cd { get; set; }
    public int one_prop_range { get; set; }
    public ArrayList prop_list { get; set; }


    public override System.Type TypeForName(string name)
    {
        if(name == "prop_list")
        {
            return typeof(NetPropListInfo);
        }
        return base.TypeForName(name);
    }

    /// <summary>
    /// Needs prop_list to be non-null, which holds only when the source dictionary had a prop_list
    /// key.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("prop_cd", prop_cd);
        dict.Add("one_prop_range", one_prop_range);
        List<object> propListObject = new List<object>();
        foreach(NetPropListInfo item in prop_list)
        {
            propListObject.Add(item.ToDict());
        }
        dict.Add("prop_list", propListObject);
        return dict;
    }
}
public class NetPropListInfo : IBaseDataObject
{
    public NetPropListInfo() { }
    /// <summary>
    /// Three integer keys, each optional, with 0 as the default.
    /// </summary>
    public NetPropListInfo(Dictionary<string, object> dict)
    {
        if(dict.ContainsKey("prop_id"))
        {
            prop_id = JSONTools.ReadInt(dict["prop_id"]);
        }
        if(dict.ContainsKey("prop_weight"))
        {
            prop_weight = JSONTools.ReadInt(dict["prop_weight"]);
        }
        if(dict.ContainsKey("prop_damage_to_boss"))
        {
            prop_damage_to_boss = JSONTools.ReadInt(dict["prop_damage_to_boss"]);
        }
    }

    public int prop_id { get; set; }
    public int prop_weight { get; set; }
    public int prop_damage_to_boss { get; set; }

    /// <summary>
    /// Mirrors the constructor's keys, giving a flat dictionary of three integers.
    /// </summary>
    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("prop_id", prop_id);
        dict.Add("prop_weight", prop_weight);
        dict.Add("prop_damage_to_boss", prop_damage_to_boss);
        return dict;
    }
}
