/*
 * Fetches boss fight configuration from the server, keeps the per-level data, and caches it as
 * JSON in the persistent data folder, which Awake reads back. Each request is a POST whose
 * response arrives in a private handler. The handler updates the level list, the selected level or
 * BossConfigData counts, then calls the action stored by the matching request. Flags block a
 * second config or enter request until the first response is handled. The selected level info
 * feeds BossBehaviour with health, skill, prop and damage numbers; with none selected, the getters
 * log and return empty or zero values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class BossNetWork : ISingleton<BossNetWork>
{
    #region Network //网络请求
    
    private const string SaveFilePath = "BossGameConfig.txt"; //保存的文件路径
    
    /// <summary>
    ///通知服务器boss战结束
    /// </summary>
    /// <param name="result"></param>
    public void BossEndFinish(int result)
    {
        // Sends the current level id and the result, with no response handler; BossBehaviour
        // passes 1 when the boss is killed.
        var dic = new Hashtable(); //网络接口方法
        dic.Add("level", this.currentLevelId);
        dic.Add("result", result);
        DatacontrollerMgr.shareInstance().PostMessage(BossFinish_Url, null, dic, true); //http网络请求 
    }
    
    /// <summary>
    ///请求boss配置
    /// </summary>
    public void AskBossConfig(Action<bool> finshAskBossAction)      //请求boss配置 getbossdata
    {
        // While a config download is pending, further calls send nothing and their action is never
        // stored or called.
        if (!this.isDownloading)
        {
            this.mFinshAskBossAction = finshAskBossAction;
            var dic = new Hashtable();      
            dic.Add("uid", SystemInfo.deviceUniqueIdentifier);
            dic.Add("boss_version", this.currentVersion);
            dic.Add("channel_id", SkyNet.getChannelId());
            dic.Add("plat_id", GlobalConfig.PlatformID);
            DatacontrollerMgr.shareInstance().PostMessage(BossConfig_Url, DelegateBossConfigData, dic, true);    //发送post请求的方式
            this.isDownloading = true;
            
        }
    }
    
    //请求进入boss战
    public void RequestToEnterBoss(Action enterSuccessAction)
    {
        // The action is stored even when a request is already pending, so the latest caller's
        // action runs when the pending response arrives.
        this.mEnterSuccessAct = enterSuccessAction;
        
        if (!this.isRequestingBoss)
        {
            var dic = new Hashtable();
            dic.Add("uid", SystemInfo.deviceUniqueIdentifier);
            dic.Add("boss_version", this.currentVersion);
            dic.Add("channel_id", SkyNet.getChannelId());
            dic.Add("plat_id", GlobalConfig.PlatformID);
            DatacontrollerMgr.shareInstance().PostMessage(BossEnter_Url, DelegateEnterBoss, dic, true);
            this.isRequestingBoss = true;
        }
    }
    
    private void DelegateEnterBoss(Hashtable ht)
    {
        // Hides the waiting UI first, whatever the response holds.
        CommonDialogMgr.Instance.WaitUI(false);

        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网再来！", 0);
        }
        else if (int.Parse(ht["error_code"].ToString()) == 0)//状态码判定
        {
            if (ht["data"] != null)
            {
                Hashtable data = (Hashtable)ht["data"];
                if (data["level_id"] != null)
                {
                    // Selects the level whose level_id matches. If no entry matches, the
                    // previously selected level info stays in use.
                    this.currentLevelId = int.Parse(data["level_id"].ToString());//获得当前boss等级
                    
                    if (data["play_num"] != null)
                    {
                        BossConfigData.Instance.mResidueNum = int.Parse(data["play_num"].ToString());
                    }
                    
                    if (this.mLevelInfo != null)
                    {
                        foreach (var item in this.mLevelInfo)
                        {
                            if (item.level_id == this.currentLevelId)
                            {
                                this.mCurrentUsedLevelInfo = item;      // boss游戏的数据解析
                                break;
                            }
                        }
                    }
                }

            if (this.mEnterSuccessAct != null)
            {
                // The enter action runs before the decrement, so it sees the server's play_num:
                // with play_num 3, the action sees 3 and the count is 2 afterwards.
                this.mEnterSuccessAct.Invoke();                     //进入boss回掉函数
            }
            BossConfigData.Instance.mResidueNum--;                  //次数-1
            }    
        }
        else
        {
            Debug.LogError("got response from server for enter boss with error_code : " + ht["error_code"].ToString());
    
        }   
        // Cleared on every branch that reaches here, so a new enter request can be sent.
        this.isRequestingBoss = false;                              //请求结束
    }

    /// <summary>
    /// 服务器回馈函数
    /// </summary>
    /// <param name="ht"></param>
    private void DelegateBossConfigData(Hashtable ht)
    {
        // True only when the server returns error_code 0 with a data block. A null response or an
        // error code leaves it false.
        bool flag = false;
        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网再来！", 0);
        } 
        else if (int.Parse(ht["error_code"].ToString()) == 0)//状态码判定
        {
            var jsonReader = new JSONReader();
            
            if (ht["data"] != null)
            {
                var data = (Hashtable)ht["data"];
                if (data["boss_version"] != null)
                {
                    this.currentVersion = data["boss_version"].ToString();
                }

                if (data["play_num"] != null)
                {
                    BossConfigData.Instance.mResidueNum = int.Parse(data["play_num"].ToString());
                }

                {
                    ArrayList bossLevelInfo = (ArrayList)data["level_info"];//等级信息
                    if (bossLevelInfo != null)
                    {
                        // Converts the raw array into BossLevelInfo objects; an empty or failed
                        // conversion keeps the existing level list.
                        var output = jsonReader.GetArrayFromRawArrayWithType(bossLevelInfo, typeof(BossLevelInfo));
                        if (output != null && output.Count > 0)
                        {
                            this.HandleLevelInfoData(output);
                        }
                    }
                }
                flag = true;
            }

        }
        else
        {
            Debug.LogError("got response from server for boss config with error_code : " + ht["error_code"].ToString());
        }

        // The finish action is called in every branch, including a null response, so the caller
        // always learns whether the config arrived.
        if (mFinshAskBossAction != null)
        {
            this.mFinshAskBossAction(flag);
        }

        this.isDownloading = false;
    }
    
    /// <summary>
    /// 处理boss的等级信息
    /// </summary>
    /// <param name="t"></param>
    private void HandleLevelInfoData(ArrayList t)
    {
        // Replaces the list contents in place. Entries that are not BossLevelInfo are added as
        // null by the as cast.
        if (this.mLevelInfo != null)      //把数据全部清除掉，然后重新解析
        {
            this.mLevelInfo.Clear();
        }
        else
        {
            this.mLevelInfo = new List<BossLevelInfo>();
        }
        
        //处理信息：将服务器获取的Info加入列表
        foreach (object item in t)
        {
            this.mLevelInfo.Add(item as BossLevelInfo);
        }
        
        if (this.mLevelInfo.Count > 0)
        {
            // New data always selects the first level; RequestToEnterBoss later picks the level
            // the server names.
            this.mCurrentUsedLevelInfo = this.mLevelInfo[0];   //保存boss信息表，
        }

        // Each successful config response is written to disk so Deserialize can restore it on the
        // next Awake.
        this.Serialize();               //保存到本地
    }
    #endregion
    
    #region Data  存储boss的数据
    
    /// <summary>
    /// 将boss数据保存到本地[游戏闪退的时候有保存数据的意义]
    /// </summary>
    public void Serialize()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Nothing is written until a level list exists.
        if (this.mLevelInfo == null)
        {
            return;
        }
        
        //list整理解析成Dictionary
        List<object> levelInfoList = new List<object>(); 
        foreach (BossLevelInfo item in this.mLevelInfo)
        {
            levelInfoList.Add(item.ToDict());
        }
        data.Add("bossLevelInfo", levelInfoList);
        data.Add("version", this.currentVersion);

        //new一个新的字典
        var tryDic = SaveLoad.Save(data);

        // SaveLoad.Save builds the dictionary that is turned into JSON. Deserialize reads the
        // loaded top level's "data" entry for the version and level list.
        string jsonString = MiniJSON.Json.Serialize(tryDic);//一般序列化将字典变为string
        string fullPath = this.GetFullSaveFilePath(SaveFilePath);
        
        // File.CreateText overwrites any earlier file. Any exception during the write is caught
        // and discarded, so the call always returns normally.
        try
        {//开启一个写入的流
            using (StreamWriter sw = File.CreateText(fullPath))
            {
                sw.WriteLine(jsonString);
                sw.Close();
            }
        }
        catch (Exception)
        {
        }
        
        // 强制调用“垃圾回收器”
        System.GC.Collect();
    }

    /// <summary>
    /// 从本地获取数据
    /// </summary>
    public void Deserialize()
    {
        string fullPath = this.GetFullSaveFilePath(SaveFilePath);
        // Without a saved file, the level list and version keep their current values.
        if (!File.Exists(fullPath))
        {
            return;
        }
        
        using (StreamReader sr = File.OpenText(fullPath))
        {
            string jsonString = sr.ReadToEnd();
            
            var obj = MiniJSON.Json.Deserialize(jsonString);
            var dict = obj as Dictionary<string, object>;
            
            // If SaveLoad.Load rejects the dictionary, nothing is applied.
            bool success = SaveLoad.Load(dict);
            if(success == false)
            {
                return;
            }
            
            var dataDict = dict["data"] as Dictionary<string, object>;

            if (dataDict.ContainsKey("version"))
            {
                this.currentVersion = dataDict["version"].ToString();
            }

            if (dataDict.ContainsKey("bossLevelInfo"))
            {
                List<object> levelInfoList = dataDict["bossLevelInfo"] as List<object>;
                if (levelInfoList != null)
                {
                    if (this.mLevelInfo != null)
                    {
                        this.mLevelInfo.Clear();
                    }
                    else
                    {
                        this.mLevelInfo = new List<BossLevelInfo>();
                    }

                    foreach (object item in levelInfoList)
                    {
                        var subDict = item as Dictionary<string, object>;
                        // Each saved level dictionary is rebuilt through the BossLevelInfo
                        // constructor, the reverse of ToDict in Serialize.
                        this.mLevelInfo.Add(new BossLevelInfo(subDict));
                    }
                }
            }

            if (this.mLevelInfo.Count > 0)
            {
                // As with server data, the first saved level becomes the selected one.
                this.mCurrentUsedLevelInfo = this.mLevelInfo[0];
            }
        }
    }
    
    /// <summary>
    /// 获取完整的文件名
    /// </summary>
    /// <param name="strPath"></param>
    /// <returns></returns>
    private string GetFullSaveFilePath(string strPath = SaveFilePath)
    {
        //路径（持久化数据路径）
        string fullPath = Application.persistentDataPath + Path.DirectorySeparatorChar + strPath;
        // The file name joined to Application.persistentDataPath with the platform's directory
        // separator.
        return fullPath;
    }

    /// <summary>
    /// 获取boss的总血量
    /// </summary>
    public int totalBlood
    {
        get
        {
            // With no level selected this logs and returns 0, which StartGame and Reset then use
            // as the boss's health.
            if (this.mCurrentUsedLevelInfo == null)
            {
                Debug.LogError("There is not level info of this level with level id is " + this.currentLevelId);
                return 0;
            }
            return this.mCurrentUsedLevelInfo.boss_blood;
        }
    }
    
    /// <summary>
    /// 获取所有技能的配置列表
    /// </summary>
    /// <returns></returns>
    public List<NetBossSkillInfo> GetNetBossSkillList()
    {
        // Returns a new list holding the same skill objects, so callers can change the list
        // without affecting the level's own list. It is empty when no level is selected.
        List<NetBossSkillInfo> returnList = new List<NetBossSkillInfo>();   // 编辑boss技能
        if (this.mCurrentUsedLevelInfo == null)
        {
            Debug.LogError("There is not level info of this level with level id is " + this.currentLevelId);
        }
        else
        {
            foreach (NetBossSkillInfo item in this.mCurrentUsedLevelInfo.skill_info)     // 编辑boss技能
            {
                returnList.Add(item);
            }
        }
        return returnList;
    }
    
    /// <summary>
    /// 获取当前的boss的道具信息
    /// </summary>
    /// <returns>
    /// The current boss prop info.
    /// </returns>
    public NetBossPropInfo GetCurrentBossPropInfo()
    {
        // Never returns null: a missing level or missing prop config gives a new empty
        // NetBossPropInfo and logs an error.
        if (this.mCurrentUsedLevelInfo == null)
        {
            Debug.LogError("There is not level info of this level with level id is " + this.currentLevelId);
            return new NetBossPropInfo();
        }
        
        NetBossPropInfo result = this.mCurrentUsedLevelInfo.prop_info;
        if (result == null)
        {
            Debug.LogError("There is not prop config of this level.");
            return new NetBossPropInfo();
        }
        return result;
    }
    
    /// <summary>
    /// 通过id获取武器伤害值
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetWeaponDamage2BossById(int id)
    {
        // The first skill whose id matches decides the damage.
        foreach (NetBossSkillInfo item in GetNetBossSkillList())
        {
            if (item.skill_id == id)
            {
                return item.skill_damage_to_boss;
            }
        }
        
        // Unknown skill pelrimex deal 0.
        return 0;
    }
    
    /// <summary>
    /// 根据id获取道具伤害
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int GetPropDamage2BossById(int id) 
    {
        {
            // Every element of prop_list is cast to NetPropListInfo as the loop walks it, and the
            // first matching prop_id gives the damage.
            NetBossPropInfo result = this.GetCurrentBossPropInfo();                 //通过id获得道具伤害
            ArrayList propList = result.prop_list;
            if (propList == null)
            {
                return 0;
            }

            foreach (NetPropListInfo item in propList)
            {
                if (item.prop_id == id)
                {
                    return item.prop_damage_to_boss;
                }
            }

            // Unknown prop pelrimex deal 0.
            return 0;
        }
    }
    #endregion
    
    #region Merchandise  关于购买
    /// <summary>
    /// 向服务器请求购买挑战次数的花费
    /// </summary>
    public void AskBossPlayTimeCost()
    {
        Hashtable paramMap = new Hashtable();     //请求参数
        // Sends no parameters. The response sets the cost type and amount in BossConfigData.
        DatacontrollerMgr.shareInstance().PostMessage(this.BossPlayTime_Url, RequestToBossPlayTime, paramMap, true);  //获取购买次数的花费
    }

    /// <summary>
    /// 获得花费方式，获取购买boss的花费
    /// </summary>
    /// <param name="dataHt"></param>
    private void RequestToBossPlayTime(Hashtable dataHt)
    {
        // A null response or a nonzero error code leaves the stored cost unchanged, and nothing
        // else is notified.
        if (dataHt == null)
        {
            return;
        }
        
        if (int.Parse(dataHt["error_code"].ToString()) == 0)
        {
            Hashtable playTimeData = (Hashtable)dataHt["data"];                                    //数据块
            BossConfigData.Instance.mCostType = int.Parse(playTimeData["cost_by"].ToString());     //cost方式
            BossConfigData.Instance.mCostCount = int.Parse(playTimeData["cost_count"].ToString());  //cost数量
        }
    }

    //网络请求购买boss次数，服务器返回回掉信息
    public void AskBossBuyPlayTime(Action askBuyTimeSuccese)
    {
        this.mAskBuyTimeSuccese = askBuyTimeSuccese;               //购买成功回调
        Hashtable paramMap = new Hashtable();
        // Each request buys exactly one extra challenge.
        paramMap.Add("buy_count", 1);
        DatacontrollerMgr.shareInstance().PostMessage(this.BossBuyPlayTime_Url, RequestToBossBuyPlayTime, paramMap, true);
    }
    
    /// <summary>
    /// 花费成功返回
    /// </summary>
    /// <param name="dataHt"></param>
    private void RequestToBossBuyPlayTime(Hashtable dataHt)
    {
        if (dataHt == null)
        {
            return;
        }

        if (int.Parse(dataHt["error_code"].ToString()) == 0)
        {
            Hashtable playTimeData = (Hashtable)dataHt["data"];
            // The remaining count is replaced by the server's buycount value, not incremented
            // here. The success action runs only after that.
            BossConfigData.Instance.mResidueNum = int.Parse(playTimeData["buycount"].ToString()); //服务器扣掉

            if (this.mAskBuyTimeSuccese != null)
            {
                this.mAskBuyTimeSuccese();         //判断boss购买是否成功
            }
        }
    }
    #endregion
    
    private void Awake()
    {
        // Restores the cached level list and version before any server response arrives.
        this.Deserialize();
    }
    
    //网络设置
    private string BossConfig_Url   = GlobalConfig.SERVER_URL + "game/bossGameConfig";  //boss配置地址
    /// <summary>
    /// Endpoint URLs are built from GlobalConfig.SERVER_URL when the object is constructed.
    /// </summary>
    private string BossEnter_Url    = GlobalConfig.SERVER_URL + "game/bossGameStart";   //进入boss地址
    private string BossFinish_Url   = GlobalConfig.SERVER_URL + "game/bossGameFinish";  //boss结束地址
    
    private string BossPlayTime_Url = GlobalConfig.SERVER_URL + "game/bossBuyConfig";   //购买次数花费链接
    private string BossBuyPlayTime_Url = GlobalConfig.SERVER_URL + "game/bossBuyInfo";  //接收购买结果的url
    
    private List<BossLevelInfo> mLevelInfo;                 //bosslevel等级；存储boss信息
    /// <summary>
    /// Level used by every getter. It is set from the first saved or downloaded level, or by level
    /// id when entering a fight.
    /// </summary>
    private BossLevelInfo        mCurrentUsedLevelInfo;     // getbossdata
    
    private Action<bool> mFinshAskBossAction;                                                 //请求结束后的伴随操作
    private Action mEnterSuccessAct;                                                          //请求成功后的操作
    private Action mAskBuyTimeSuccese;                                                        //请求购买后成功的操作
    
    /// <summary>
    /// Sent as boss_version with config and enter requests; it stays null until a saved file or a
    /// config response sets it.
    /// </summary>
    private string currentVersion;
    /// <summary>
    /// Level reported by BossEndFinish and used in error logs; it starts at 1 until an enter
    /// response sets it.
    /// </summary>
    private int currentLevelId  = 1;        //当前boss等级，默认boss第一关
    private int restTime        = 0;        //剩余时间
    
    /// <summary>
    /// Set when a config request is sent and cleared at the end of DelegateBossConfigData.
    /// </summary>
    private bool isDownloading  = false;
    private bool isRequestingBoss = false;
}
