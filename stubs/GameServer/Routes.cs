// Game-server stand-in: the paths the client posts to and their replies, in the JSON shapes its network
// classes read ({"error_code", "server_time", ..., "data"}), computed from the request and the store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class Routes
    {
        /// <summary>Error codes: bad or unknown data (as user/userinfo reads it), CD key unknown / used, no boss plays left.</summary>
        public const int ErrInvalid = 10000, ErrCdKeyUnknown = 10001, ErrCdKeyUsed = 10002, ErrNoPlays = 10003, ErrNoEvent = 501;

        readonly Store s;
        readonly string baseUrl;
        readonly Dictionary<string, Func<Dictionary<string, string>, JsonObject>> map;
        static readonly int[] Edges = { 0, 1000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 100000000 };

        public Routes(Store store, string baseUrl)
        {
            s = store;
            this.baseUrl = baseUrl;
            map = new Dictionary<string, Func<Dictionary<string, string>, JsonObject>>
            {
                ["common/getGameConfig"] = GameConfig,
                ["common/characterConfig"] = f => Ok(s.CharacterOrder),
                ["common/getitems"] = GetItems,
                ["common/notices"] = Notices,
                ["common/cdkey"] = CdKey,
                ["activity/servertime"] = f => Ok(),
                ["activity/getLimitRole"] = LimitRoles,
                ["activity/prizeActivity"] = f => Ok(new JsonObject { ["list"] = new JsonArray(s.PrizeActivities.Select(a => (JsonNode)new JsonObject { ["prize_id"] = a.PrizeId, ["img"] = Img(a.Img) }).ToArray()) }),
                ["activity/giveGifts"] = f => { P(f).Gifts.Add(Int(f, "prize_id")); return Ok(); },
                ["activity/getPushGifts"] = PushGifts,
                ["activity/lotteryselect"] = LotterySelect,
                ["activity/lottery"] = Lottery,
                ["activity/marquee"] = f => Ok(new JsonArray(s.Marquee.Select(m => m.DeepClone()).ToArray())),
                ["activity/getshiwu"] = f => Ok(new JsonObject { ["info"] = new JsonArray(P(f).Won.Where(w => w.Prize.Type == 6).Select(w => (JsonNode)new JsonObject { ["id"] = w.Prize.Id, ["name"] = w.Prize.Name, ["num"] = w.Prize.Count, ["got_time"] = w.Time }).ToArray()) }),
                ["activity/shiwuLotteryImg"] = f => Ok(new JsonObject { ["shiwuLotteryImg"] = Img(s.EntityLotteryBg), ["md5"] = Md5(Img(s.EntityLotteryBg)) }),
                ["user/userinfo"] = UserInfo,
                ["user/endlessRankByScore"] = f => RankList(f, p => p.Endless, p => new JsonObject { ["score"] = p.Endless, ["roleid"] = p.EndlessRole, ["themeid"] = p.EndlessTheme }, true),
                ["user/updateEndlessScore"] = UpdateEndless,
                ["score/topUserRank"] = f => Ok(new JsonObject { ["rank"] = s.Board(p => p.Endless).IndexOf(P(f)) + 1 }),
                ["score/endlessScoreInterval"] = f => Ok(Intervals(s.Board(p => p.Endless).Select(p => p.Endless))),
                ["user/dropConfig"] = DropConfig,
                ["user/rankByDrop"] = f => RankList(f, p => p.Drops, p => new JsonObject { ["drops"] = p.Drops, ["roleid"] = p.DropRole, ["themeid"] = p.DropTheme }, false),
                ["user/updateRankDrop"] = UpdateDrop,
                ["user/dropAwardConfig"] = DropAwards,
                ["user/rankByLevel"] = RankByLevel,
                ["user/updateRankLevel"] = f => { UpdateLevel(f); return Ok(); },
                ["score/levelScoreInterval"] = f => Ok(new JsonObject { ["levelId"] = Int(f, "level"), ["interval"] = Intervals(LevelBoard(Int(f, "level")).Select(p => p.Levels[Int(f, "level")])) }),
                ["score/topUserLevelRank"] = f => Ok(new JsonObject { ["rank"] = LevelBoard(Int(f, "level")).IndexOf(P(f)) + 1 }),
                ["user/rankByCredits"] = f => CreditRank(f, p => p.Channel == P(f).Channel),
                ["user/worldRankByCredits"] = f => CreditRank(f, p => true),
                ["user/setCredits"] = f => { P(f).Credits = Int(f, "credits"); return Ok(); },
                ["user/userprofile"] = UserProfile,
                ["pvp/login"] = f => Ok(Account(P(f, "uuid"))),
                ["pvp/start"] = PvpStart,
                ["pvp/finish"] = PvpFinish,
                ["pvp/pkactivity"] = f => { P(f).PkNum++; return Ok(); },
                ["pvp/pkinfo"] = PkInfo,
                ["game/bossGameConfig"] = BossConfig,
                ["game/bossGameStart"] = BossStart,
                ["game/bossGameFinish"] = BossFinish,
                ["game/bossBuyConfig"] = f => Ok(new JsonObject { ["cost_by"] = s.BossCostBy, ["cost_count"] = s.BossCostCount }),
                ["game/bossBuyInfo"] = f => { Player p = P(f); p.BossPlays += Int(f, "buy_count"); return Ok(new JsonObject { ["buycount"] = p.BossPlays }); },
                ["mail/list"] = f => Ok(new JsonObject { ["list"] = new JsonArray(MailsOf(f).Select(MailJson).ToArray()) }),
                ["mail/count"] = f => Ok(new JsonObject { ["count"] = MailsOf(f).Count }),
                ["mail/recv"] = MailRecv,
                ["mail/uid"] = f => Ok(new JsonObject { ["uid"] = P(f).ServerUid }),
            };
        }

        /// <summary>The reply for a path, or null when the path is not served.</summary>
        public JsonObject Handle(string path, Dictionary<string, string> fields)
        {
            Func<Dictionary<string, string>, JsonObject> handler;
            if (!map.TryGetValue(path, out handler))
            {
                return null;
            }
            if (fields.ContainsKey("channel_id") && fields.ContainsKey("uid"))
            {
                P(fields).Channel = fields["channel_id"];
            }
            return handler(fields);
        }

        // ---- helpers ----
        static JsonObject Reply(int errorCode)
        {
            return new JsonObject { ["error_code"] = errorCode, ["server_time"] = Store.Now };
        }

        /// <summary>A success reply; "data" goes last (the score-interval readers cut the text at the last '{').</summary>
        static JsonObject Ok(JsonNode data = null)
        {
            JsonObject reply = Reply(0);
            if (data != null)
            {
                reply["data"] = data;
            }
            return reply;
        }

        static string Str(Dictionary<string, string> f, string key)
        {
            string value;
            return f.TryGetValue(key, out value) ? value : string.Empty;
        }

        static int Int(Dictionary<string, string> f, string key)
        {
            int value;
            return int.TryParse(Str(f, key), out value) ? value : 0;
        }

        Player P(Dictionary<string, string> f, string key = "uid")
        {
            return s.Get(Str(f, key));
        }

        string Img(string name)
        {
            return baseUrl + "img/" + name;
        }

        static string Md5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        static JsonArray Clone(JsonArray array)
        {
            return (JsonArray)array.DeepClone();
        }

        static JsonArray PrizeList(IEnumerable<Prize> prizes, string type, string id, string count)
        {
            return new JsonArray(prizes.Select(x => (JsonNode)new JsonObject { [type] = x.Type, [id] = x.Id, [count] = x.Count }).ToArray());
        }

        /// <summary>People per score range, {"0-999": n, ...}, over the fixed range edges.</summary>
        static JsonObject Intervals(IEnumerable<int> scores)
        {
            JsonObject ranges = new JsonObject();
            List<int> list = scores.ToList();
            for (int i = 0; i + 1 < Edges.Length; i++)
            {
                ranges[Edges[i] + "-" + (Edges[i + 1] - 1)] = list.Count(x => x >= Edges[i] && x < Edges[i + 1]);
            }
            return ranges;
        }

        // ---- common ----
        JsonObject GameConfig(Dictionary<string, string> f)
        {
            JsonObject config = new JsonObject { ["power"] = s.Power, ["power_count"] = s.PowerCount };
            return Ok(new JsonObject { ["md5"] = Md5(config.ToJsonString()), ["config"] = config });
        }

        JsonObject GetItems(Dictionary<string, string> f)
        {
            int type = Int(f, "type");
            return type == 1 ? Ok(Clone(s.CharacterDiscounts)) : type == 10 ? Ok(Clone(s.ItemPrices)) : Reply(ErrInvalid);
        }

        /// <summary>All notices of the platform when one is newer than the version the client holds, else none.</summary>
        JsonObject Notices(Dictionary<string, string> f)
        {
            List<Notice> list = s.Notices.Where(n => n.PlatId == 0 || n.PlatId == Int(f, "plat_id")).OrderBy(n => n.Version).ToList();
            if (!list.Any(n => n.Version > Int(f, "number")))
            {
                list.Clear();
            }
            return Ok(new JsonArray(list.Select(n => (JsonNode)new JsonObject
            {
                ["order"] = n.Order, ["version"] = n.Version, ["type"] = n.Type, ["web_url"] = n.WebUrl, ["plat_id"] = n.PlatId,
                ["content"] = n.Content ?? string.Empty, ["pic_url"] = n.Pic == null ? string.Empty : Img(n.Pic),
                ["time_begin"] = n.Begin, ["time_end"] = n.End,
            }).ToArray()));
        }

        JsonObject CdKey(Dictionary<string, string> f)
        {
            bool used;
            string key = Str(f, "cdkey");
            if (!s.CdKeys.TryGetValue(key, out used))
            {
                return Reply(ErrCdKeyUnknown);
            }
            if (used)
            {
                return Reply(ErrCdKeyUsed);
            }
            s.CdKeys[key] = true;
            s.Grant(P(f), s.CdKeyPrizes);
            return Ok(new JsonObject { ["list"] = PrizeList(s.CdKeyPrizes, "goodstype", "goodsid", "goodsnum") });
        }

        // ---- activity ----
        JsonObject LimitRoles(Dictionary<string, string> f)
        {
            Player p = P(f);
            p.Won.RemoveAll(w => w.Prize.Type == 4 && w.Time + s.LimitRoleSeconds <= Store.Now);
            return Ok(new JsonArray(p.Won.Where(w => w.Prize.Type == 4).Select(w => (JsonNode)new JsonObject { ["id"] = w.Prize.Id, ["limit_time"] = s.LimitRoleSeconds, ["got_time"] = w.Time }).ToArray()));
        }

        /// <summary>The gift list only when the client's key is not the current one; pay points always.</summary>
        JsonObject PushGifts(Dictionary<string, string> f)
        {
            string key = Md5(s.PushGifts.ToJsonString());
            return Ok(new JsonObject { ["key"] = key, ["push_gifts"] = Str(f, "key") == key ? new JsonArray() : Clone(s.PushGifts), ["pay_point"] = Clone(s.PayPoints) });
        }

        /// <summary>Buttons of the four pools plus, in "lottery", the whole config as JSON text (the client caches it by version).</summary>
        JsonObject LotterySelect(Dictionary<string, string> f)
        {
            JsonObject config = new JsonObject();
            for (int pool = 1; pool <= 4; pool++)
            {
                int[] b = s.LotteryButtons[pool - 1];
                config["button" + pool] = new JsonArray(
                    new JsonObject { ["id"] = pool * 10 + 1, ["cost_by"] = pool, ["times"] = b[0], ["cost_count"] = b[1] },
                    new JsonObject { ["id"] = pool * 10 + 2, ["cost_by"] = pool, ["times"] = b[2], ["cost_count"] = b[3] });
            }
            config["lottery"] = new JsonArray(s.Lottery.Select(x => (JsonNode)new JsonObject
            {
                ["id"] = x.Id, ["visible"] = x.Visible, ["lotter_name"] = x.Name, ["award_level"] = x.Level, ["cost_by"] = x.CostBy,
                ["type"] = x.Type, ["award_id"] = x.AwardId, ["item_count"] = x.Count, ["probability"] = x.Probability, ["img"] = x.Img == null ? string.Empty : Img(x.Img),
            }).ToArray());
            config["version"] = Md5(config.ToJsonString());
            config["pointScore"] = P(f).LotteryPoints;
            JsonObject data = (JsonObject)config.DeepClone();
            data.Remove("lottery");
            data["lottery"] = config.ToJsonString();
            return Ok(data);
        }

        /// <summary>times draws from the pool of cost_by, each by probability weight; replies the lottery item ids.</summary>
        JsonObject Lottery(Dictionary<string, string> f)
        {
            Player p = P(f);
            string pool = Int(f, "cost_by").ToString();
            List<LotteryPrize> items = s.Lottery.Where(x => x.CostBy.Contains(pool) && x.Probability > 0).ToList();
            if (items.Count == 0 || Int(f, "times") <= 0)
            {
                return Reply(ErrInvalid);
            }
            JsonArray ids = new JsonArray();
            for (int i = 0; i < Int(f, "times"); i++)
            {
                int roll = s.Rnd.Next(items.Sum(x => x.Probability));
                LotteryPrize item = items.First(x => (roll -= x.Probability) < 0);
                ids.Add(item.Id);
                p.LotteryPoints++;
                s.Grant(p, new[] { new Prize(item.Type, item.AwardId, item.Count, item.Name) });
                if (item.Level >= 2)
                {
                    s.Marquee.Insert(0, new JsonObject { ["uid"] = p.Uid, ["nickname"] = p.ShownName, ["award_id"] = item.Id, ["begin_time"] = Store.Now });
                }
            }
            if (s.Marquee.Count > 20)
            {
                s.Marquee.RemoveRange(20, s.Marquee.Count - 20);
            }
            return Ok(ids);
        }

        // ---- user ----
        JsonObject UserInfo(Dictionary<string, string> f)
        {
            string[] contact = { Str(f, "name"), Str(f, "phone"), Str(f, "address") };
            if (contact.Any(string.IsNullOrEmpty))
            {
                return Reply(ErrInvalid);
            }
            s.Contacts[Str(f, "uid")] = contact;
            return Ok();
        }

        /// <summary>The top 50 of a board and, when ranked, the asking player's own row ("user"); refresh at the next day.</summary>
        JsonObject RankList(Dictionary<string, string> f, Func<Player, int> score, Func<Player, JsonObject> row, bool withFlush)
        {
            List<Player> board = s.Board(score);
            Func<Player, JsonObject> full = p => { JsonObject o = row(p); o["rank"] = board.IndexOf(p) + 1; o["name"] = p.Name; return o; };
            JsonObject data = new JsonObject { ["list"] = new JsonArray(board.Take(50).Select(p => (JsonNode)full(p)).ToArray()) };
            if (board.Contains(P(f)))
            {
                data["user"] = full(P(f));
            }
            if (withFlush)
            {
                data["flush"] = (Store.Today + 1) * 86400;
            }
            return Ok(data);
        }

        JsonObject UpdateEndless(Dictionary<string, string> f)
        {
            Player p = P(f);
            if (Int(f, "endlessScore") > p.Endless)
            {
                p.Endless = Int(f, "endlessScore");
                p.EndlessRole = Str(f, "roleid");
                p.EndlessTheme = Int(f, "theme_id");
                p.Name = Str(f, "name");
            }
            return Ok();
        }

        JsonObject UpdateDrop(Dictionary<string, string> f)
        {
            Player p = P(f);
            if (Store.Now < s.DropEventEnd && Int(f, "drops") > p.Drops)
            {
                p.Drops = Int(f, "drops");
                p.DropRole = Str(f, "roleid");
                p.DropTheme = Int(f, "theme_id");
                p.Name = Str(f, "name");
            }
            return Ok();
        }

        /// <summary>The drop event's switches at the top level (as EndlessRankNetwork reads them); 501 once it has ended.</summary>
        JsonObject DropConfig(Dictionary<string, string> f)
        {
            bool on = Store.Now < s.DropEventEnd;
            JsonObject reply = Reply(on ? 0 : ErrNoEvent);
            reply["golden_num_switch"] = on ? 1 : 0;
            reply["drop_switch"] = on ? s.DropSwitch : 0;
            reply["control_pos"] = new JsonArray();
            if (on)
            {
                reply["drop_interval"] = new JsonObject { ["interval"] = 200, ["pro"] = 30 };
                reply["main_drop_interval"] = new JsonObject { ["interval"] = 150, ["pro"] = 30 };
                reply["up_interval"] = 1000;
                reply["up_min_num"] = 1;
                reply["up_max_num"] = 3;
                reply["jump_complete"] = 1;
                reply["jump_amount"] = 1;
            }
            return reply;
        }

        JsonObject DropAwards(Dictionary<string, string> f)
        {
            return Ok(new JsonObject
            {
                ["prize"] = new JsonArray(s.DropAwards.Select(a => (JsonNode)new JsonObject
                {
                    ["range"] = a.Range,
                    ["prize_info"] = new JsonArray(a.Prizes.Select(x => (JsonNode)new JsonObject { ["name"] = x.Name, ["id"] = x.Id, ["num"] = x.Count, ["img"] = Img(x.Img) }).ToArray()),
                }).ToArray()),
                ["end_date"] = s.DropEventEnd,
            });
        }

        List<Player> LevelBoard(int level)
        {
            return s.Board(p => p.Levels.TryGetValue(level, out int score) ? score : 0);
        }

        void UpdateLevel(Dictionary<string, string> f)
        {
            Player p = P(f);
            int level = Int(f, "level");
            if (Int(f, "score") > (p.Levels.TryGetValue(level, out int best) ? best : 0))
            {
                p.Levels[level] = Int(f, "score");
                p.Name = Str(f, "name");
                p.Icon = Str(f, "icon");
            }
        }

        /// <summary>Takes the score sent, then replies the level's top 50.</summary>
        JsonObject RankByLevel(Dictionary<string, string> f)
        {
            UpdateLevel(f);
            int level = Int(f, "level");
            return Ok(new JsonObject
            {
                ["level"] = level,
                ["ranks"] = new JsonArray(LevelBoard(level).Take(50).Select(p => (JsonNode)new JsonObject { ["uid"] = p.Uid, ["name"] = p.Name, ["icon"] = p.Icon, ["score"] = p.Levels[level], ["level"] = level }).ToArray()),
            });
        }

        /// <summary>The asking player's own row first, then the page start..start+size of the credits board.</summary>
        JsonObject CreditRank(Dictionary<string, string> f, Func<Player, bool> where)
        {
            Player me = P(f);
            List<Player> board = s.Players.Values.Where(p => (p.Inited || p == me) && where(p))
                .OrderByDescending(p => p.Credits).ThenBy(p => p.Uid, StringComparer.Ordinal).ToList();
            Func<Player, JsonNode> row = p => new JsonObject { ["rank"] = board.IndexOf(p) + 1, ["name"] = p.ShownName, ["icon"] = p.Face, ["credits"] = p.Credits };
            JsonArray list = new JsonArray(row(me));
            foreach (Player p in board.Skip(Math.Max(0, Int(f, "start"))).Take(Int(f, "size")))
            {
                list.Add(row(p));
            }
            return Ok(list);
        }

        static JsonObject Account(Player p)
        {
            return new JsonObject { ["uid"] = p.Uid, ["nickname"] = p.Nickname, ["icon"] = p.Face, ["level"] = p.Level, ["integral"] = p.Credits, ["inited"] = p.Inited };
        }

        JsonObject UserProfile(Dictionary<string, string> f)
        {
            Player p = P(f);
            p.Nickname = Str(f, "nickname");
            p.Face = Int(f, "icon");
            p.Inited = true;
            return Ok(Account(p));
        }

        // ---- pvp ----
        /// <summary>A rival from another player who has a score in this zone, or a generated one near the asker's score.</summary>
        JsonObject PvpStart(Dictionary<string, string> f)
        {
            Player p = P(f);
            int zone = Int(f, "zone");
            p.RoleId = Int(f, "roleid");
            p.ThemeId = Int(f, "themeid");
            p.PetId = Int(f, "petid");
            p.Level = Math.Max(1, Int(f, "level"));
            if (Int(f, "bestscore") > (p.ZoneScores.TryGetValue(zone, out int best) ? best : 0))
            {
                p.ZoneScores[zone] = Int(f, "bestscore");
            }
            Match match = new Match { Pid = s.NextPid++, Uid = p.Uid, Zone = zone };
            s.Matches[match.Pid] = match;
            JsonObject data = new JsonObject { ["pid"] = match.Pid, ["zone"] = zone };
            List<Player> rivals = s.Players.Values.Where(r => r != p && r.ZoneScores.ContainsKey(zone)).ToList();
            if (rivals.Count > 0)
            {
                Player r = rivals[s.Rnd.Next(rivals.Count)];
                data["enemy_name"] = r.ShownName;
                data["enemy_icon"] = r.Face;
                data["enemy_level"] = r.Level;
                data["enemy_score"] = r.ZoneScores[zone];
                data["enemy_roleid"] = r.RoleId;
                data["enemy_petid"] = r.PetId;
                data["enemy_themeid"] = r.ThemeId;
            }
            else
            {
                int basis = p.ZoneScores.TryGetValue(zone, out best) ? best : 1000 * p.Level;
                int[] roles = { 1001, 1004, 1006, 1007, 1008 };
                data["enemy_name"] = "玩家" + s.Rnd.Next(1000, 10000);
                data["enemy_icon"] = s.Rnd.Next(0, 5);
                data["enemy_level"] = p.Level;
                data["enemy_score"] = basis * s.Rnd.Next(80, 121) / 100;
                data["enemy_roleid"] = roles[s.Rnd.Next(roles.Length)];
                data["enemy_petid"] = 0;
                data["enemy_themeid"] = 0;
            }
            return Ok(data);
        }

        /// <summary>Ends the asker's match: the score (not a give-up, -1) joins the zone's rival scores.</summary>
        JsonObject PvpFinish(Dictionary<string, string> f)
        {
            Player p = P(f);
            Match match;
            if (!s.Matches.TryGetValue((uint)Int(f, "pid"), out match) || match.Uid != p.Uid)
            {
                return Reply(ErrInvalid);
            }
            s.Matches.Remove(match.Pid);
            int score = Int(f, "score");
            if (score > (p.ZoneScores.TryGetValue(match.Zone, out int best) ? best : 0))
            {
                p.ZoneScores[match.Zone] = score;
            }
            return Ok(new JsonObject { ["pid"] = match.Pid, ["status"] = score == -1 ? 4 : Int(f, "status") });
        }

        /// <summary>Today's PK count; isgive=1 hands the day's points once the count is reached.</summary>
        JsonObject PkInfo(Dictionary<string, string> f)
        {
            Player p = P(f);
            if (Int(f, "isgive") == 1 && p.PkNum >= s.PkTotal)
            {
                p.PkGiven = true;
            }
            return Ok(new JsonObject { ["pk"] = new JsonObject { ["pk_num"] = p.PkNum, ["total_count"] = s.PkTotal, ["points"] = s.PkPoints, ["bHasGive"] = p.PkGiven } });
        }

        // ---- boss ----
        /// <summary>Plays left today; the level table only when the client's boss_version is not the current one.</summary>
        JsonObject BossConfig(Dictionary<string, string> f)
        {
            string version = Md5(s.BossLevels.ToJsonString());
            JsonObject data = new JsonObject { ["boss_version"] = version, ["play_num"] = P(f).BossPlays };
            if (Str(f, "boss_version") != version)
            {
                data["level_info"] = Clone(s.BossLevels);
            }
            return Ok(data);
        }

        JsonObject BossStart(Dictionary<string, string> f)
        {
            Player p = P(f);
            if (p.BossPlays <= 0)
            {
                return Reply(ErrNoPlays);
            }
            JsonObject reply = Ok(new JsonObject { ["level_id"] = p.BossLevel, ["play_num"] = p.BossPlays });
            p.BossPlays--;
            return reply;
        }

        /// <summary>A win (result 1) at the player's boss level opens the next one.</summary>
        JsonObject BossFinish(Dictionary<string, string> f)
        {
            Player p = P(f);
            if (Int(f, "result") == 1 && Int(f, "level") == p.BossLevel && p.BossLevel < s.BossLevels.Count)
            {
                p.BossLevel++;
            }
            return Ok();
        }

        // ---- mail ----
        List<Mail> MailsOf(Dictionary<string, string> f)
        {
            string uid = Str(f, "uid");
            return s.Mails.Where(m => (m.Uid == null || m.Uid == uid) && !m.Taken.Contains(uid) && m.Expire > Store.Now).ToList();
        }

        static JsonNode MailJson(Mail m)
        {
            return new JsonObject
            {
                ["id"] = m.Id, ["title"] = m.Title, ["content"] = m.Content, ["prize_type"] = m.Prize.Type, ["prize_id"] = m.Prize.Id,
                ["prize_count"] = m.Prize.Count, ["leave_time"] = m.Expire - Store.Now,
            };
        }

        /// <summary>type 0 takes the mail "id", type 1 all of the player's mail; replies the prizes taken.</summary>
        JsonObject MailRecv(Dictionary<string, string> f)
        {
            List<Mail> mails = MailsOf(f).Where(m => Int(f, "type") == 1 || m.Id == Int(f, "id")).ToList();
            if (mails.Count == 0)
            {
                return Reply(ErrInvalid);
            }
            foreach (Mail m in mails)
            {
                m.Taken.Add(Str(f, "uid"));
            }
            s.Grant(P(f), mails.Select(m => m.Prize));
            return Ok(new JsonObject { ["list"] = PrizeList(mails.Select(m => m.Prize), "prize_type", "prize_id", "prize_count") });
        }
    }
}
