// Game-server stand-in: the in-memory store — the players and what their requests sent (scores, accounts,
// draws, prizes), mail, CD keys and PVP matches — and the server-side tables the replies are built from
// (notices, push gifts, lottery pools, boss levels, drop event). Everything is public so a test can set it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A prize as the client's award code reads it: PrizeGoodsType, goods id, count.</summary>
    public record Prize(int Type, int Id, int Count, string Name = null, string Img = null);

    /// <summary>A prize won at a time: real prizes (type 6) and limited characters (type 4).</summary>
    public record Won(Prize Prize, int Time);

    public class Player
    {
        public string Uid, Channel = string.Empty;
        public int Serial;
        public string Name = string.Empty, Icon = "0";
        public bool Inited;
        public string Nickname = string.Empty;
        public int Face, Credits, Level = 1, RoleId = 1001, ThemeId, PetId;
        public Dictionary<int, int> ZoneScores = new Dictionary<int, int>();
        public int Endless, EndlessTheme, Drops, DropTheme;
        public string EndlessRole = "0", DropRole = "0";
        public Dictionary<int, int> Levels = new Dictionary<int, int>();
        public int Day = -1, BossPlays, PkNum;
        public bool PkGiven;
        public int BossLevel = 1, LotteryPoints;
        public List<Won> Won = new List<Won>();
        public List<int> Gifts = new List<int>();

        /// <summary>The 12-digit account id that mail/uid hands out.</summary>
        public string ServerUid { get { return (100000000000L + Serial).ToString(); } }

        public string ShownName { get { return Nickname.Length > 0 ? Nickname : Name.Length > 0 ? Name : "玩家" + Serial; } }
    }

    public class Mail
    {
        public int Id, Expire;
        public string Uid, Title, Content;
        public Prize Prize;
        public HashSet<string> Taken = new HashSet<string>();
    }

    public class Match
    {
        public uint Pid;
        public string Uid;
        public int Zone;
    }

    public class Notice
    {
        public int Order, Version, Type, WebUrl, PlatId, Begin, End;
        public string Content, Pic;
    }

    public class LotteryPrize
    {
        public int Id, Level, Type, AwardId, Count, Probability, Visible = 1;
        public string Name, CostBy, Img;
    }

    public class Store
    {
        public static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }
        public static int Today { get { return Now / 86400; } }

        public readonly Random Rnd = new Random();
        public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();

        // ---- what the requests sent ----
        /// <summary>CD key → used. Three random keys are made at start.</summary>
        public readonly Dictionary<string, bool> CdKeys = new Dictionary<string, bool>();
        public List<Prize> CdKeyPrizes = new List<Prize> { new Prize(1, 1001, 2000), new Prize(1, 1002, 20), new Prize(2, 1004, 2) };
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly Dictionary<uint, Match> Matches = new Dictionary<uint, Match>();
        public uint NextPid = 1;
        /// <summary>Recent notable draws (newest first): uid, nickname, lottery item id, time.</summary>
        public readonly List<JsonObject> Marquee = new List<JsonObject>();
        /// <summary>Prize contact details by account id: name, phone, address.</summary>
        public readonly Dictionary<string, string[]> Contacts = new Dictionary<string, string[]>();

        // ---- server-side tables ----
        public int Power = 300, PowerCount = 5;
        public string CharacterOrder = "1001|1004|1006|1007|1008";
        /// <summary>common/getitems type 1: {id, state, unlockcost}; type 10: {nItemID, nSaleState, strDes, nPropFuctionValue, strFirstBuyDes, nFirstBuyFucntionValue}.</summary>
        public JsonArray CharacterDiscounts = new JsonArray(), ItemPrices = new JsonArray();
        public List<Notice> Notices = new List<Notice>();
        public JsonArray PushGifts = Json(new[]
        {
            new { action = 1, push_type = 2, gifts = "6001;6005", button_title = "立即购买" },
            new { action = 3, push_type = 2, gifts = "6002", button_title = "立即购买" },
            new { action = 4, push_type = 2, gifts = "6004", button_title = "立即购买" },
            new { action = 5, push_type = 2, gifts = "6003", button_title = "立即购买" },
            new { action = 6, push_type = 2, gifts = "6003;6004", button_title = "立即购买" },
        });
        /// <summary>Actions whose buy goes straight to the purchase (Accounting_Prop_Action/Type): the top bar's add buttons.</summary>
        public JsonArray PayPoints = Json(new[]
        {
            new { prop_action = 1, prop_type = 1 },
            new { prop_action = 1, prop_type = 2 },
            new { prop_action = 1, prop_type = 3 },
        });
        /// <summary>activity/prizeActivity: character-pack award ids (an Item's nPropFuctionValue) with a picture.</summary>
        public List<(int PrizeId, string Img)> PrizeActivities = new List<(int, string)> { (10013, "prize1.png") };
        public int LimitRoleSeconds = 3 * 86400;

        /// <summary>Lottery pools: cost_by 1 PK points, 2 diamonds, 3 coins, 4 award tickets (real prizes).</summary>
        public List<LotteryPrize> Lottery = new List<LotteryPrize>
        {
            new LotteryPrize { Id = 1, Name = "金币x500", CostBy = "123", Level = 1, Type = 1, AwardId = 1001, Count = 500, Probability = 3000 },
            new LotteryPrize { Id = 2, Name = "金币x3000", CostBy = "123", Level = 2, Type = 1, AwardId = 1001, Count = 3000, Probability = 800 },
            new LotteryPrize { Id = 3, Name = "钻石x10", CostBy = "123", Level = 2, Type = 1, AwardId = 1002, Count = 10, Probability = 1000 },
            new LotteryPrize { Id = 4, Name = "钻石x100", CostBy = "12", Level = 3, Type = 1, AwardId = 1002, Count = 100, Probability = 100 },
            new LotteryPrize { Id = 5, Name = "神秘召唤x1", CostBy = "123", Level = 1, Type = 2, AwardId = 1001, Count = 1, Probability = 1500 },
            new LotteryPrize { Id = 6, Name = "开局冲刺x1", CostBy = "123", Level = 1, Type = 2, AwardId = 1004, Count = 1, Probability = 1500 },
            new LotteryPrize { Id = 7, Name = "终点冲刺x1", CostBy = "123", Level = 1, Type = 2, AwardId = 1003, Count = 1, Probability = 1000 },
            new LotteryPrize { Id = 8, Name = "强壮药水x1", CostBy = "123", Level = 1, Type = 2, AwardId = 1002, Count = 1, Probability = 1000 },
            new LotteryPrize { Id = 9, Name = "奖券x1", CostBy = "123", Level = 2, Type = 1, AwardId = 1021, Count = 1, Probability = 100 },
            new LotteryPrize { Id = 10, Name = "充电宝", CostBy = "4", Level = 6, Type = 6, AwardId = 1, Count = 1, Probability = 50, Img = "entity1.png" },
            new LotteryPrize { Id = 11, Name = "蓝牙耳机", CostBy = "4", Level = 7, Type = 6, AwardId = 2, Count = 1, Probability = 20, Img = "entity2.png" },
            new LotteryPrize { Id = 12, Name = "平板电脑", CostBy = "4", Level = 8, Type = 6, AwardId = 3, Count = 1, Probability = 5, Img = "entity3.png" },
            new LotteryPrize { Id = 13, Name = "金币x1000", CostBy = "4", Level = 1, Type = 1, AwardId = 1001, Count = 1000, Probability = 5000 },
            new LotteryPrize { Id = 14, Name = "钻石x20", CostBy = "4", Level = 2, Type = 1, AwardId = 1002, Count = 20, Probability = 2000 },
            new LotteryPrize { Id = 15, Name = "强壮药水x2", CostBy = "4", Level = 1, Type = 2, AwardId = 1002, Count = 2, Probability = 2925 },
            new LotteryPrize { Id = 16, Name = "阿力体验卡", CostBy = "123", Level = 2, Type = 4, AwardId = 10031, Count = 1, Probability = 1000 },
        };
        /// <summary>Per pool (button1..button4) the single and the 12-draw button: {times, cost_count}.</summary>
        public int[][] LotteryButtons = { new[] { 1, 100, 12, 1000 }, new[] { 1, 30, 12, 300 }, new[] { 1, 3000, 12, 30000 }, new[] { 1, 1, 12, 10 } };
        public string EntityLotteryBg = "entity_bg.png";

        /// <summary>Boss levels as BossNetWork parses them: skills 1-4 (BossSkill), props 1-4 (BOSS_PROPS).</summary>
        public JsonArray BossLevels = Json(Enumerable.Range(1, 5).Select(level => new
        {
            level_id = level,
            boss_blood = 200 * level,   // level 1: a rattler sent back (200) or a missile (500); a runner lives about 30 s
            skill_info = Enumerable.Range(1, 4).Select(skill => new
            {
                skill_id = skill,
                skill_damage_to_boss = 100 + 50 * skill,
                skill_config = new[]
                {
                    new { min_blood_percentage = 50, max_blood_percentage = 100, skill_cd_time = 8 - level / 2, skill_damage = 1 },
                    new { min_blood_percentage = 0, max_blood_percentage = 50, skill_cd_time = 6 - level / 2, skill_damage = 2 },
                },
            }),
            prop_info = new
            {
                prop_cd = 10,
                one_prop_range = 60,
                prop_list = Enumerable.Range(1, 4).Select(prop => new { prop_id = prop, prop_weight = 10 * (5 - prop), prop_damage_to_boss = prop == 3 ? 500 : 0 }),
            },
        }));
        public int BossPlaysPerDay = 3, BossCostBy = 2, BossCostCount = 10;

        /// <summary>The drop event: on until DropEventEnd; its rank prizes by rank range.</summary>
        public int DropEventEnd = Now + 7 * 86400, DropSwitch = 0;
        public List<(string Range, List<Prize> Prizes)> DropAwards = new List<(string, List<Prize>)>
        {
            ("1-1", new List<Prize> { new Prize(6, 3, 1, "平板电脑", "entity3.png") }),
            ("2-3", new List<Prize> { new Prize(6, 2, 1, "蓝牙耳机", "entity2.png") }),
            ("4-10", new List<Prize> { new Prize(1, 1002, 100, "钻石", "item1002.png") }),
        };

        public int PkTotal = 10, PkPoints = 50;

        public Store()
        {
            for (int i = 0; i < 3; i++)
            {
                AddCdKey(null);
            }
            Notices.Add(new Notice { Order = 1, Version = 1, Type = 1, Content = "欢迎来到游戏！活动期间每日登录即可领取奖励。", Begin = Now - 86400, End = Now + 30 * 86400 });
            Notices.Add(new Notice { Order = 2, Version = 2, Type = 2, WebUrl = 10, Pic = "notice1.png", Begin = Now - 86400, End = Now + 30 * 86400 });
            Notices.Add(new Notice { Order = 1, Version = 2, Type = 2, WebUrl = 3, Pic = "notice2.png", Begin = Now - 86400, End = Now + 30 * 86400 });
            AddMail(null, "欢迎礼包", "感谢您的支持，请收下这份礼物。", new Prize(1, 1002, 20));
        }

        static JsonArray Json(object value)
        {
            return (JsonArray)JsonSerializer.SerializeToNode(value);
        }

        /// <summary>The player a request names, made on first sight; daily counters restart each day.</summary>
        public Player Get(string uid)
        {
            Player p;
            if (!Players.TryGetValue(uid ?? string.Empty, out p))
            {
                p = new Player { Uid = uid ?? string.Empty, Serial = Players.Count + 1 };
                Players.Add(p.Uid, p);
            }
            if (p.Day != Today)
            {
                p.Day = Today;
                p.BossPlays = BossPlaysPerDay;
                p.PkNum = 0;
                p.PkGiven = false;
            }
            return p;
        }

        /// <summary>Adds a valid CD key (a random 10-character one when key is null) and returns it.</summary>
        public string AddCdKey(string key)
        {
            lock (this)
            {
                const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
                key = key ?? new string(Enumerable.Range(0, 10).Select(i => chars[Rnd.Next(chars.Length)]).ToArray());
                CdKeys[key] = false;
                return key;
            }
        }

        /// <summary>Adds a mail for one account (uid as the client sends it) or, with uid null, for everyone.</summary>
        public Mail AddMail(string uid, string title, string content, Prize prize, int days = 7)
        {
            lock (this)
            {
                Mail mail = new Mail { Id = Mails.Count + 1, Uid = uid, Title = title, Content = content, Prize = prize, Expire = Now + days * 86400 };
                Mails.Add(mail);
                return mail;
            }
        }

        /// <summary>Records the prizes the server hands out that it must remember: real prizes and limited characters.</summary>
        public void Grant(Player p, IEnumerable<Prize> prizes)
        {
            foreach (Prize prize in prizes.Where(x => x.Type == 6 || x.Type == 4))
            {
                p.Won.Add(new Won(prize, Now));
            }
        }

        /// <summary>Players with a positive score, best first (ties by account id).</summary>
        public List<Player> Board(Func<Player, int> score, Func<Player, bool> where = null)
        {
            return Players.Values.Where(p => score(p) > 0 && (where == null || where(p)))
                .OrderByDescending(score).ThenBy(p => p.Uid, StringComparer.Ordinal).ToList();
        }
    }
}
