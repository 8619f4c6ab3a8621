/*
 * Plain data holders for boss-fight results: score bands that set a grade and its rewards, lottery
 * entries with rate intervals, time-range score bonuses and box qualities. They have only public
 * fields and no logic.
 */
using UnityEngine;

public class BossResultConfig
{
    //当前评级
    public int grade;

    //积分范围
    public int minScoreRange;
    public int maxSoreRange;
    //奖品数
    public int lotteryNum;
    public int awardNum;

    //抽奖券数
    public int[] lotteryNumArr;

    //coin数 
    public int coinNum;

    //box的品质
    public int[] boxQualityArr;

    //普通积分范围
    public int commonMinRange; 
    public int commonMaxRange;
}

public class BossLotteryConfig
{
    //抽奖id
    public int id;   

    //物品id
    public int itemID;

    //物品类型
    public int itemType;
     
    //出现比例
    public int getItemMinRate;
    /// <summary>
    /// Together with getItemMinRate this bounds the entry's rate interval; nothing here checks that
    /// min stays below max.
    /// </summary>
    public int getItemMaxRate;

    //物品数量
    public int getItemNum;
}

public class BossTimeScoreAdd
{
    public int id;

    //时间范围
    public int minRange;
    public int maxRange;

    //加分数
    public int scoreAdd;
}

public class BossBoxConfigData
{
    //品质
    public int quality;

    //可领次数
    public int lotteryMinNum;
    public int lotteryMaxNum;

    //box对应spriteName
    public string strBoxSpriteName;
}
