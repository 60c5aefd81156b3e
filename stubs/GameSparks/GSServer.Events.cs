// Stand-in for the game server's event scripts: what each LogEventRequest key does to the player
// record and which ScriptData it answers, as the game's callers read it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public static partial class GSServer
    {
        static readonly Dictionary<string, Func<JObject, JObject>> handlers = new Dictionary<string, Func<JObject, JObject>>
        {
            // start
            ["CHECK_DEVICE"] = CheckDevice,
            ["CHECK_ADDREWARDS"] = a => new JObject { ["listcheck"] = Record["listcheck"].DeepClone() },
            ["ADD_REWARDS_REPLAY"] = AddRewardsReplay,
            ["DAILY_REWARD"] = DailyReward,
            ["EVENT_REWARD"] = EventReward,
            ["PLAYER_DATA"] = PlayerData,
            // battle
            ["PUSH_WIN"] = PushWin,
            ["PUSH_LOSE"] = PushLose,
            ["PUSH_REPLAY"] = PushReplay,
            ["REPLAY"] = Replay,
            ["EVENT_AUTO"] = EventAuto,
            ["INDEX_BOSS"] = IndexBoss,
            ["CHANGE_SKILL_POINT"] = ChangeSkillPoint,
            ["GIFT_HYPER"] = GiftHyper,
            ["GIFT_WAVE20"] = GiftWave20,
            ["BUY_SHOP"] = BuyShop,
            ["LOG_ADS"] = Logged,
            // castle and heroes
            ["UP_ARCHER"] = a => Upgrade("level_archer", "price_archer", 1),
            ["UP_CASTLE"] = a => Upgrade("level_castle", "price_castle", 2),
            ["UPGRADE_SKILL_TREE"] = UpgradeSkillTree,
            ["EditHero"] = EditHero,
            ["UP_DAM_HERO"] = UpDamHero,
            ["UPGRADE_SKILL"] = UpgradeSkill,
            // kingdom and menus
            ["BUY_MINE"] = BuyMine,
            ["BUY_SLOT_MINE"] = BuySlotMine,
            ["MINING"] = Mining,
            ["COLLECT_MINE"] = CollectMine,
            ["AddMaterial"] = AddMaterial,
            ["SET_BG"] = SetBackground,
            ["GET_TOP"] = GetTop,
            ["leagueInfo"] = a => (JObject)Record["league"].DeepClone(),
            ["RESET_DATA"] = ResetData,
            // news, shops, purchases
            ["NC_PUSH"] = a => new JObject { ["list_nc"] = Record["news"].DeepClone() },
            ["ADD_REWARDS_HAPPY_HOUR"] = a => NewsReward("happyhour"),
            ["ADD_REWARDS_GIFT"] = a => NewsReward("gift"),
            ["EVENT_TOP"] = a => (JObject)EventTop(Str(a, "TYPE")).DeepClone(),
            ["ADDREWARDS"] = AddTopRewards,
            ["LOAD_CASHIN"] = LoadCashIn,
            ["COLLECT_CASHIN2"] = a => CollectRow(a, "cashin", "list_collected"),
            ["DAILY_IAP"] = a => new JObject { ["list_daily_iap"] = Record["daily_iap"].DeepClone(), ["list_reward_iap"] = Player["list_reward_iap"].DeepClone() },
            ["COLLECT_DAILY2"] = a => CollectRow(a, "daily_iap", "list_reward_iap"),
            ["GET_SHOP"] = a => new JObject { ["Config Game"] = Record["shop"].DeepClone() },
            ["GET_VIP"] = a => new JObject { ["list_vip"] = Record["vip"].DeepClone() },
            ["GET_POPUP_PACK"] = a => new JObject { ["list_popup"] = Record["popup_packs"].DeepClone(), ["Config Game"] = Record["shop"].DeepClone() },
            ["LOG_CLICK"] = Logged,
            ["EVENT_LOG_BUY"] = Logged,
            ["GAME_REWARD"] = Logged,
            ["verifyIap"] = VerifyIap,
            ["BUY_IAP"] = BuyIap,
            ["ACTIVED_VIP"] = ActivedVip,
            ["STARTER_PACK"] = a => PackBought("starter_pack"),
            ["ADVANCE_PACK"] = a => PackBought("advance_pack"),
            ["BLITZ_PACK"] = a => PackBought("blitz_pack"),
            ["GIFT_VIP"] = GiftVip,
            ["MONEY_IAP"] = MoneyIap,
        };

        // Materials by the index the game gives them (inventory order): books 0-4, ores 5-9.
        static readonly string[] materials = { "ancient", "archery", "control", "guardian", "sealed", "opal", "garnet", "emerald", "saphire", "topaz" };

        // The material a hero's skill-up takes, by the hero's class.
        static readonly Dictionary<string, string> classMaterial = new Dictionary<string, string>
        {
            ["magician"] = "ancient", ["summoner"] = "control", ["archer"] = "archery", ["thief"] = "sealed", ["defender"] = "guardian",
            ["buff"] = "opal", ["burn"] = "garnet", ["single"] = "saphire", ["splash"] = "emerald", ["multi"] = "topaz",
        };

        // ---- helpers ----

        static long Num(JObject a, string key)
        {
            JToken token = a[key];
            if (token != null && (token.Type == JTokenType.Integer || token.Type == JTokenType.Float))
            {
                return (long)token;
            }
            if (token != null && token.Type == JTokenType.String && double.TryParse((string)token, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
            {
                return (long)parsed;
            }
            throw new Refusal(key, "REQUIRED");
        }

        static double Real(JObject a, string key)
        {
            JToken token = a[key];
            if (token != null && token.Type == JTokenType.String && double.TryParse((string)token, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
            {
                return parsed;
            }
            return Num(a, key);
        }

        static string Str(JObject a, string key)
        {
            JToken token = a[key];
            if (token == null || token.Type != JTokenType.String)
            {
                throw new Refusal(key, "REQUIRED");
            }
            return (string)token;
        }

        static long Get(string key)
        {
            return (long)Player[key];
        }

        static void Add(string key, long amount)
        {
            Player[key] = Get(key) + amount;
        }

        static void Require(bool condition, string key, string message)
        {
            if (!condition)
            {
                throw new Refusal(key, message);
            }
        }

        static JObject MaterialRow(int index)
        {
            return (JObject)Player["list_material"][index < 5 ? "book" : "ore"][0];
        }

        static int MaterialIndex(string name)
        {
            return Array.IndexOf(materials, name);
        }

        static void AddMaterialCount(int index, long count)
        {
            JObject row = MaterialRow(index);
            row[materials[index]] = (long)row[materials[index]] + count;
        }

        static JObject MaterialsAnswer()
        {
            return new JObject { ["list_material"] = Player["list_material"].DeepClone() };
        }

        static void RequireBook(long index, string key)
        {
            Require(index >= 0 && index < 5, key, "INVALID");
        }

        static void RequireOre(long index, string key)
        {
            Require(index >= 5 && index < 10, key, "INVALID");
        }

        // The price of the next level from the upgrade table: the row of that type that the level
        // is still below gives the price per level.
        static long NextPrice(int type, long level)
        {
            JObject found = null;
            JObject last = null;
            foreach (JObject row in (JArray)Player["upgrade"])
            {
                if ((int)row["type_upgrade"] == type)
                {
                    last = row;
                    if (found == null && level < (long)row["level_end"])
                    {
                        found = row;
                    }
                }
            }
            return (long)(found ?? last)["price_upgrade"] * level;
        }

        // Gives the rewards of a list of { key, value } (cash-in, daily IAP and daily reward rows)
        // and writes the totals and the amounts added as the game's reward effects read them.
        static void Grant(JObject answer, JArray rewards, string goldKey)
        {
            foreach (JObject reward in rewards)
            {
                string key = ((string)reward["key"] ?? (string)reward["type"] ?? string.Empty).ToLowerInvariant();
                long value = (long)reward["value"];
                if (value <= 0)
                {
                    continue;
                }
                switch (key)
                {
                    case "gold":
                        Add("money", value);
                        answer[goldKey] = Get("money");
                        answer["goldAdd"] = value + (long?)answer["goldAdd"] ?? value;
                        break;
                    case "gem":
                        Add("gem", value);
                        answer["gem"] = Get("gem");
                        answer["gemAdd"] = value + (long?)answer["gemAdd"] ?? value;
                        break;
                    case "hyper":
                    case "hyperloop":
                        Add("hyperloop", value);
                        answer["hyperloop"] = Get("hyperloop");
                        answer["hyperAdd"] = value + (long?)answer["hyperAdd"] ?? value;
                        break;
                    case "auto":
                        Add("auto", value);
                        answer["auto"] = Get("auto");
                        answer["addAuto"] = value + (long?)answer["addAuto"] ?? value;
                        break;
                    case "book":
                    case "ore":
                        int first = key == "book" ? 0 : 5;
                        JObject map = (JObject)answer[key == "book" ? "mapBook" : "mapOre"] ?? new JObject();
                        for (int i = first; i < first + 5; i++)
                        {
                            map[i.ToString()] = (long?)map[i.ToString()] ?? 0;
                        }
                        for (long n = 0; n < value; n++)
                        {
                            int index = first + Random.Next(5);
                            AddMaterialCount(index, 1);
                            map[index.ToString()] = (long)map[index.ToString()] + 1;
                        }
                        answer[key == "book" ? "mapBook" : "mapOre"] = map;
                        answer[key == "book" ? "Book" : "Ore"] = value;
                        for (int i = first; i < first + 5; i++)
                        {
                            answer[materials[i]] = MaterialRow(i)[materials[i]].DeepClone();
                        }
                        break;
                    case "hero":
                        JArray gift = (JArray)answer["list_hero_gift"] ?? new JArray();
                        JArray states = (JArray)Player["state_hero"];
                        for (int i = 0; i < states.Count && value > 0; i++)
                        {
                            if ((int)states[i]["state"] == -2 && (int)Player["hero"][i]["type"] == 1)
                            {
                                states[i]["state"] = -1;
                                gift.Add(i);
                                value--;
                            }
                        }
                        answer["list_hero_gift"] = gift;
                        break;
                }
            }
        }

        // Unlocks the cash-in rows that the dollars spent now reach, and the next daily IAP reward
        // when none waits to be collected.
        static void AfterPurchase()
        {
            JArray collected = (JArray)Player["list_collected"];
            JArray cashin = (JArray)Record["cashin"];
            for (int i = 0; i < collected.Count && i < cashin.Count; i++)
            {
                if ((int)collected[i] == 0 && Get("total_dollar") >= (long)cashin[i]["money"])
                {
                    collected[i] = 1;
                }
            }
            JArray daily = (JArray)Player["list_reward_iap"];
            if (!Has(daily, 1))
            {
                for (int i = 0; i < daily.Count; i++)
                {
                    if ((int)daily[i] == 0)
                    {
                        daily[i] = 1;
                        break;
                    }
                }
            }
        }

        static void RemoveCheck(string name)
        {
            JArray check = (JArray)Record["listcheck"];
            for (int i = check.Count - 1; i >= 0; i--)
            {
                if ((string)check[i] == name)
                {
                    check.RemoveAt(i);
                }
            }
        }

        static bool Has(JToken array, object value)
        {
            foreach (JToken item in (JArray)array)
            {
                if (JToken.DeepEquals(item, new JValue(value)))
                {
                    return true;
                }
            }
            return false;
        }

        static JObject Logged(JObject a)
        {
            ((JArray)Record["logs"]).Add(a.DeepClone());
            return new JObject();
        }

        // ---- start ----

        static JObject CheckDevice(JObject a)
        {
            Record["device"] = Str(a, "DEVICE");
            Record["model"] = Str(a, "MODEL");
            return new JObject();
        }

        static JObject AddRewardsReplay(JObject a)
        {
            long book = Num(a, "TYPE_BOOK");
            long ore = Num(a, "TYPE_ORE");
            RequireBook(book, "TYPE_BOOK");
            RequireOre(ore, "TYPE_ORE");
            JObject reward = (JObject)Player["listrewards"][0];
            Require(!string.IsNullOrEmpty((string)reward["textreward"]), "listrewards", "NOTHING_TO_COLLECT");
            Add("money", (long)reward["addgold"]);
            Add("gem", (long)reward["addgem"]);
            Add("hyperloop", (long)reward["addhyper"]);
            AddMaterialCount((int)book, (long)reward["addbook"]);
            AddMaterialCount((int)ore, (long)reward["addore"]);
            Player["listrewards"][0] = new JObject { ["textreward"] = string.Empty, ["addgold"] = 0, ["addgem"] = 0, ["addbook"] = 0, ["addore"] = 0, ["addhyper"] = 0 };
            return MaterialsAnswer();
        }

        static JObject DailyReward(JObject a)
        {
            long day = Num(a, "DAY");
            Require(Get("check_reward") == 1, "DAY", "ALREADY_COLLECTED");
            Require(day == Get("daysInARow") - 1 && day < ((JArray)Player["list_reward"]).Count, "DAY", "INVALID");
            JObject answer = new JObject();
            Grant(answer, new JArray(Player["list_reward"][(int)day].DeepClone()), "gold");
            Player["check_reward"] = 0;
            return answer;
        }

        static JObject EventReward(JObject a)
        {
            long day = Num(a, "INDEX_DAY");
            Require(day >= 1 && day <= ((JArray)Player["list_reward"]).Count + 1, "INDEX_DAY", "INVALID");
            Player["daysInARow"] = day;
            Player["check_reward"] = 0;
            return new JObject();
        }

        static JObject PlayerData(JObject a)
        {
            long level = Num(a, "LEVEL");
            double exp = Real(a, "EXP");
            double maxExp = Real(a, "MAX_EXP");
            Player["data_level"] = level;
            Player["exp"] = exp;
            Player["max_exp"] = maxExp;
            return new JObject { ["level"] = level };
        }

        // ---- battle ----

        static void SaveLevel(JObject a)
        {
            Player["data_level"] = Num(a, "LEVEL");
            Player["exp"] = Real(a, "EXP");
            Player["max_exp"] = Real(a, "MAX_EXP");
        }

        static JObject PushWin(JObject a)
        {
            long gold = Num(a, "GOLD");
            Require(gold >= 0, "GOLD", "INVALID");
            SaveLevel(a);
            Add("money", gold);
            if (Num(a, "CHECK_WAVE") == 1)
            {
                Add("data_wave", 1);
                Player["gold_replay"] = gold;
                if (Get("gem") < Get("max_gem"))
                {
                    Add("gem", 1);
                }
            }
            return new JObject
            {
                ["gold"] = Get("money"), ["gem"] = Get("gem"), ["gold_replay"] = Get("gold_replay"),
                ["exp_replay"] = Get("exp_replay"), ["wave"] = Get("data_wave"),
            };
        }

        static JObject PushLose(JObject a)
        {
            long gold = Num(a, "GOLD");
            Require(gold >= 0, "GOLD", "INVALID");
            Add("money", gold);
            return new JObject { ["money"] = Get("money") };
        }

        static JObject PushReplay(JObject a)
        {
            long gold = Num(a, "GOLD");
            Require(gold >= 0 && Num(a, "COUNT_PASS") > 0, "GOLD", "INVALID");
            SaveLevel(a);
            Add("money", gold);
            return new JObject { ["gold"] = Get("money"), ["gem"] = Get("gem") };
        }

        static JObject Replay(JObject a)
        {
            long count = Num(a, "COUNT_PASS");
            Require(count > 0, "COUNT_PASS", "INVALID");
            Require(Get("hyperloop") >= count, "COUNT_PASS", "NOT_ENOUGH_HYPERLOOP");
            Add("hyperloop", -count);
            return new JObject { ["hyperloop"] = Get("hyperloop") };
        }

        // CONSUME 0 uses one auto wave; a positive CONSUME gives that many.
        static JObject EventAuto(JObject a)
        {
            long consume = Num(a, "CONSUME");
            Require(consume >= 0, "CONSUME", "INVALID");
            if (consume == 0)
            {
                Require(Get("auto") > 0, "CONSUME", "NO_AUTO_WAVE");
                Add("auto", -1);
                Player["usingAuto"] = 1;
                return new JObject { ["auto"] = Get("auto"), ["usingAuto"] = Get("usingAuto") };
            }
            Add("auto", consume);
            return new JObject { ["auto"] = Get("auto") };
        }

        static JObject IndexBoss(JObject a)
        {
            long index = Num(a, "INDEX");
            Require(index >= 0 && index < 4, "INDEX", "INVALID");
            Player["index"] = index;
            return new JObject();
        }

        static JObject ChangeSkillPoint(JObject a)
        {
            Add("skill_point", 1);
            return new JObject { ["skill_point"] = Get("skill_point") };
        }

        static JObject GiftHyper(JObject a)
        {
            long id = Num(a, "ID");
            JArray taken = (JArray)Record["gifts_taken"];
            Require(!Has(taken, "hyper" + id), "ID", "ALREADY_COLLECTED");
            Add("hyperloop", (long)Record["gifts"]["hyper"]);
            taken.Add("hyper" + id);
            return new JObject { ["hyper"] = Get("hyperloop") };
        }

        static JObject GiftWave20(JObject a)
        {
            JArray taken = (JArray)Record["gifts_taken"];
            Require(Get("data_wave") >= 20, "wave", "TOO_EARLY");
            Require(!Has(taken, "wave20"), "wave20", "ALREADY_COLLECTED");
            JObject gift = (JObject)Record["gifts"]["wave20"];
            AddMaterialCount(MaterialIndex("control"), (long)gift["control"]);
            Add("gem", (long)gift["gem"]);
            Add("money", (long)gift["gold"]);
            taken.Add("wave20");
            return new JObject
            {
                ["control"] = MaterialRow(MaterialIndex("control"))["control"].DeepClone(),
                ["gem"] = gift["gem"].DeepClone(), ["gemAll"] = Get("gem"),
                ["gold"] = gift["gold"].DeepClone(), ["goldAll"] = Get("money"),
            };
        }

        // PURSE and GEM are the changes of gold and gems: negative to spend, positive to add.
        static JObject BuyShop(JObject a)
        {
            long purse = Num(a, "PURSE");
            long gem = Num(a, "GEM");
            Require(Get("money") + purse >= 0, "PURSE", "INSUFFICIENT_FUNDS");
            Require(Get("gem") + gem >= 0, "GEM", "INSUFFICIENT_FUNDS");
            Add("money", purse);
            Add("gem", gem);
            return new JObject { ["money"] = Get("money"), ["gem"] = Get("gem") };
        }

        // ---- castle and heroes ----

        static JObject Upgrade(string levelKey, string priceKey, int type)
        {
            long price = Get(priceKey);
            Require(Get("money") >= price, "money", "INSUFFICIENT_FUNDS");
            Add("money", -price);
            Add(levelKey, 1);
            Player[priceKey] = NextPrice(type, Get(levelKey));
            return new JObject { [levelKey] = Get(levelKey), [priceKey] = Get(priceKey), ["money"] = Get("money") };
        }

        static JObject UpgradeSkillTree(JObject a)
        {
            JObject sent;
            try
            {
                sent = JObject.Parse(Str(a, "JSON_SKILL_TREE"));
            }
            catch (Newtonsoft.Json.JsonException)
            {
                throw new Refusal("JSON_SKILL_TREE", "INVALID");
            }
            JObject tree = (JObject)Player["skilltree"];
            long spent = 0;
            foreach (JProperty level in tree.Properties())
            {
                long value = sent[level.Name] == null ? (long)level.Value : (long)sent[level.Name];
                Require(value >= (long)level.Value && value <= 20, "JSON_SKILL_TREE", "INVALID");
                spent += value - (long)level.Value;
            }
            Require(spent <= Get("skill_point"), "JSON_SKILL_TREE", "NOT_ENOUGH_SKILL_POINT");
            foreach (JProperty level in tree.Properties())
            {
                if (sent[level.Name] != null)
                {
                    level.Value = (long)sent[level.Name];
                }
            }
            Add("skill_point", -spent);
            return new JObject { ["skill_point"] = Get("skill_point") };
        }

        static JObject EditHero(JObject a)
        {
            JArray sent;
            try
            {
                sent = JArray.Parse(Str(a, "JSON_HERO"));
            }
            catch (Newtonsoft.Json.JsonException)
            {
                throw new Refusal("JSON_HERO", "INVALID");
            }
            JArray states = (JArray)Player["state_hero"];
            Require(sent.Count == states.Count, "JSON_HERO", "INVALID");
            for (int i = 0; i < states.Count; i++)
            {
                foreach (string key in new[] { "state", "price_upgrade", "level", "level_skill_1" })
                {
                    if (sent[i][key] != null)
                    {
                        states[i][key] = sent[i][key].DeepClone();
                    }
                }
            }
            return new JObject();
        }

        static JObject UpDamHero(JObject a)
        {
            long id = Num(a, "ID");
            JArray states = (JArray)Player["state_hero"];
            Require(id >= 0 && id < states.Count, "ID", "INVALID");
            JObject state = (JObject)states[(int)id];
            JObject hero = (JObject)Player["hero"][(int)id];
            Require((int)state["state"] >= -1, "ID", "NOT_OWNED");
            long price = (long)state["price_upgrade"] + (long)hero["price_upgrade"];
            Require(Get("money") >= price, "money", "INSUFFICIENT_FUNDS");
            Add("money", -price);
            state["level"] = (long)state["level"] + 1;
            state["price_upgrade"] = (long)state["price_upgrade"] + (long)hero["price_upgrade"];
            long type = (long)hero["type"];
            int step = type == 1 ? 2 : type == 2 ? 3 : 5;
            double damage = (double)hero["damage"] + ((long)state["level"] - 1) * step;
            return new JObject
            {
                ["money"] = Get("money"), ["level"] = state["level"].DeepClone(),
                ["price_upgrade"] = state["price_upgrade"].DeepClone(), ["damage"] = (long)damage,
            };
        }

        // A skill level costs 5000 gold and 2 gems per level and one material of the hero's class;
        // it may fail, the more often the higher the level, but never in the tutorial.
        static JObject UpgradeSkill(JObject a)
        {
            long id = Num(a, "ID_HERO");
            JArray states = (JArray)Player["state_hero"];
            Require(id >= 0 && id < states.Count, "ID_HERO", "INVALID");
            JObject state = (JObject)states[(int)id];
            JObject hero = (JObject)Player["hero"][(int)id];
            Require((int)state["state"] >= -1, "ID_HERO", "NOT_OWNED");
            long level = (long)state["level_skill_1"];
            Require(level < 20, "ID_HERO", "MAX_LEVEL");
            long gold = 5000 * (level + 1);
            long gem = 2 * (level + 1);
            int material = MaterialIndex(classMaterial[(string)hero["class"]]);
            Require(Get("money") >= gold, "gold", "INSUFFICIENT_FUNDS");
            Require(Get("gem") >= gem, "gem", "INSUFFICIENT_FUNDS");
            Require((long)MaterialRow(material)[materials[material]] >= 1, "material", "NOT_ENOUGH_MATERIAL");
            Add("money", -gold);
            Add("gem", -gem);
            AddMaterialCount(material, -1);
            bool success = (a["TUTORIAL"] != null && Num(a, "TUTORIAL") != 0) || Random.NextDouble() < 1 - level * 0.04;
            if (success)
            {
                state["level_skill_1"] = level + 1;
            }
            return new JObject
            {
                ["gold"] = Get("money"), ["gem"] = Get("gem"), ["material"] = MaterialRow(material)[materials[material]].DeepClone(),
                ["is_sucsses"] = success ? 1 : 0, ["level_skill_1"] = state["level_skill_1"].DeepClone(),
            };
        }

        // ---- kingdom and menus ----

        // Mine 0 gives books (TYPE 20), mine 1 ores (TYPE 21).
        static string MineSuffix(long type, string key)
        {
            Require(type == 20 || type == 21, key, "INVALID");
            return type == 20 ? "book" : "ore";
        }

        static JObject BuyMine(JObject a)
        {
            long id = Num(a, "ID_MINE");
            Require(id == 0 || id == 1, "ID_MINE", "INVALID");
            JObject state = (JObject)Player["list_state_mine"][(int)id];
            Require((int)state["state"] == -1, "ID_MINE", "ALREADY_BUILT");
            string suffix = id == 0 ? "book" : "ore";
            string max = id == 0 ? "maxBook" : "maxOre";
            state["state"] = id;
            Player[max] = Record["mine_max"].DeepClone();
            Player["count_mat_" + suffix] = 0;
            Player["list_rand_" + suffix] = new JArray();
            Player["total_time_" + suffix] = 0;
            return new JObject { [max] = Get(max) };
        }

        // One more slot in a built mine, up to the five of the mining popup.
        static JObject BuySlotMine(JObject a)
        {
            long id = Num(a, "ID_MINE");
            Require(id == 0 || id == 1, "ID_MINE", "INVALID");
            Require((int)Player["list_state_mine"][(int)id]["state"] >= 0, "ID_MINE", "NOT_BUILT");
            string max = id == 0 ? "maxBook" : "maxOre";
            Require(Get(max) < 5, "ID_MINE", "MAX_SLOTS");
            Add(max, 1);
            return new JObject { [max] = Get(max) };
        }

        // An hour of mining is over: one more random material waits in the mine, up to its size.
        static JObject Mining(JObject a)
        {
            long type = Num(a, "TYPE_MINING");
            string suffix = MineSuffix(type, "TYPE_MINING");
            Require((int)Player["list_state_mine"][(int)type - 20]["state"] >= 0, "TYPE_MINING", "NOT_BUILT");
            long max = Get(type == 20 ? "maxBook" : "maxOre");
            if (Get("count_mat_" + suffix) < max)
            {
                Add("count_mat_" + suffix, 1);
                ((JArray)Player["list_rand_" + suffix]).Add((type == 20 ? 0 : 5) + Random.Next(5));
            }
            Player["total_time_" + suffix] = 0;
            return new JObject
            {
                ["count_mat_" + suffix] = Get("count_mat_" + suffix), ["total_time_" + suffix] = Get("total_time_" + suffix),
                ["list_rand_" + suffix] = Player["list_rand_" + suffix].DeepClone(),
            };
        }

        static JObject CollectMine(JObject a)
        {
            long type = Num(a, "TYPE_MAT");
            string suffix = MineSuffix(type, "TYPE_MAT");
            long count = Num(a, "COUNT_MAT");
            Require((int)Player["list_state_mine"][(int)type - 20]["state"] >= 0, "TYPE_MAT", "NOT_BUILT");
            JArray found = (JArray)Player["list_rand_" + suffix];
            Require(count > 0 && count <= found.Count, "COUNT_MAT", "NOTHING_TO_COLLECT");
            bool full = Get("count_mat_" + suffix) == Get(type == 20 ? "maxBook" : "maxOre");
            for (int i = 0; i < count; i++)
            {
                AddMaterialCount((int)found[i], 1);
            }
            Player["list_rand_" + suffix] = new JArray();
            Player["count_mat_" + suffix] = 0;
            if (full)
            {
                Player["total_time_" + suffix] = 0;
            }
            JObject answer = MaterialsAnswer();
            answer["count_mat_" + suffix] = Get("count_mat_" + suffix);
            answer["total_time_" + suffix] = Get("total_time_" + suffix);
            return answer;
        }

        static JObject AddMaterial(JObject a)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                AddMaterialCount(i, (long)Record["add_material"]);
            }
            return MaterialsAnswer();
        }

        static JObject SetBackground(JObject a)
        {
            string name = Str(a, "NAME_BG");
            Require(Has(Player["listMyBG"], name), "NAME_BG", "NOT_OWNED");
            Player["nameCurrentBG"] = name;
            return new JObject();
        }

        static JObject GetTop(JObject a)
        {
            string type = Str(a, "TYPE_TOP");
            if (type == "check")
            {
                return new JObject { ["list_top"] = Record["top_check"].DeepClone() };
            }
            Require(Record["tops"][type] != null, "TYPE_TOP", "INVALID");
            return new JObject { ["list_top"] = Record["tops"][type].DeepClone() };
        }

        static JObject ResetData(JObject a)
        {
            NewPlayer();
            return new JObject();
        }

        // ---- news, shops, purchases ----

        // The happy hour and the gift are news items whose rewards can be collected once.
        static JObject NewsReward(string target)
        {
            JObject item = null;
            foreach (JObject news in (JArray)Record["news"])
            {
                if ((string)news["target"] == target)
                {
                    item = news;
                }
            }
            Require(item != null && Has(Record["listcheck"], target), target, "NOTHING_TO_COLLECT");
            Add("money", (long)item["addGold"]);
            Add("gem", (long)item["addGem"]);
            Add("auto", (long)item["addAuto"]);
            Add("hyperloop", (long)item["addHyper"]);
            RemoveCheck(target);
            return new JObject
            {
                ["addgold"] = item["addGold"].DeepClone(), ["addgem"] = item["addGem"].DeepClone(),
                ["addauto"] = item["addAuto"].DeepClone(), ["addhyper"] = item["addHyper"].DeepClone(),
            };
        }

        static JObject EventTop(string type)
        {
            JObject top = (JObject)Record["event_tops"][type];
            Require(top != null, "TYPE", "INVALID");
            return top;
        }

        // The reward row of a top is the bracket of the player's rank: 1, 2-5, 6-10, 11-15, 16-20.
        static JObject AddTopRewards(JObject a)
        {
            long book = Num(a, "TYPE_BOOK");
            long ore = Num(a, "TYPE_ORE");
            RequireBook(book, "TYPE_BOOK");
            RequireOre(ore, "TYPE_ORE");
            string type = Str(a, "TYPE_TOP");
            JObject top = EventTop(type);
            Require((int)top["checkselect"] == 1, "TYPE_TOP", "NOTHING_TO_COLLECT");
            int rank = int.Parse((string)top["index"], CultureInfo.InvariantCulture);
            int bracket = rank == 1 ? 1 : rank <= 5 ? 2 : rank <= 10 ? 3 : rank <= 15 ? 4 : rank <= 20 ? 5 : 0;
            JObject row = null;
            foreach (JObject item in (JArray)top["listjson"])
            {
                if ((int)item["index"] == bracket && rank >= 1)
                {
                    row = item;
                }
            }
            Require(row != null, "TYPE_TOP", "NO_REWARD");
            Add("gem", (long)row["addGem"]);
            AddMaterialCount((int)book, (long)row["addBook"]);
            AddMaterialCount((int)ore, (long)row["addOre"]);
            top["checkselect"] = 0;
            RemoveCheck("top" + type);
            JObject answer = MaterialsAnswer();
            answer["gem"] = row["addGem"].DeepClone();
            answer["book"] = row["addBook"].DeepClone();
            answer["ore"] = row["addOre"].DeepClone();
            return answer;
        }

        static JObject LoadCashIn(JObject a)
        {
            return new JObject
            {
                ["list_collected"] = Player["list_collected"].DeepClone(), ["total_dollar"] = Get("total_dollar"),
                ["list_cashin"] = Record["cashin"].DeepClone(),
            };
        }

        // A cash-in or daily IAP row whose state is 1 (ready) gives its rewards and becomes 2.
        static JObject CollectRow(JObject a, string rowsKey, string statesKey)
        {
            long day = Num(a, "DAY");
            JArray states = (JArray)Player[statesKey];
            JArray rows = (JArray)Record[rowsKey];
            Require(day >= 0 && day < states.Count && day < rows.Count, "DAY", "INVALID");
            Require((int)states[(int)day] == 1, "DAY", "NOT_READY");
            JObject answer = new JObject();
            Grant(answer, (JArray)rows[(int)day]["list"], "money");
            states[(int)day] = 2;
            answer[statesKey] = states.DeepClone();
            return answer;
        }

        // A receipt is good when it is the store's JSON of a paid order of the product asked for
        // (an orderId, the productId, and purchaseState 0 when it says one) and the product is one
        // the game sells.
        static JObject VerifyIap(JObject a)
        {
            string productId = Str(a, "productId");
            JObject receipt = null;
            try
            {
                receipt = JObject.Parse(Str(a, "receipt"));
            }
            catch (Newtonsoft.Json.JsonException)
            {
            }
            Require(receipt != null && !string.IsNullOrEmpty((string)receipt["orderId"]) && (string)receipt["productId"] == productId
                && (receipt["purchaseState"] == null || (int)receipt["purchaseState"] == 0)
                && Player["list_iap"][productId] != null, "receipt", "INVALID_RECEIPT");
            JArray orders = (JArray)Record["orders"];
            Require(!Has(orders, (string)receipt["orderId"]), "receipt", "ALREADY_USED");
            orders.Add((string)receipt["orderId"]);
            return new JObject { ["orderId"] = receipt["orderId"].DeepClone(), ["sanbox"] = 0, ["status"] = 0 };
        }

        static JObject BuyIap(JObject a)
        {
            long id = Num(a, "ID_SHOP");
            JArray shop = (JArray)Record["shop"];
            Require(id >= 0 && id < shop.Count, "ID_SHOP", "INVALID");
            JObject item = (JObject)shop[(int)id];
            double bonus = (double)item["bonus"];
            Add("money", Num(a, "GOLD"));
            Add("gem", Num(a, "GEM"));
            Player["max_gem"] = Num(a, "MAX_GEM");
            Add("total_dollar", Num(a, "DOLLAR"));
            Add("auto", (long)((long)item["price_auto"] * (1 + bonus / 100)));
            Add("hyperloop", item["hyper"] == null ? 0 : (long)item["hyper"]);
            if (id == 18)
            {
                Player["isDaimyo"] = 1;
                Add("daimyo", (long)Record["vip_days"]);
            }
            if (id == 21)
            {
                string background = (string)Record["pack_background"];
                if (!Has(Player["listMyBG"], background))
                {
                    ((JArray)Player["listMyBG"]).Add(background);
                    Add("numberbackground", 1);
                }
                Player["nameCurrentBG"] = background;
                Player["pack_bg"] = 1;
            }
            AfterPurchase();
            JObject answer = new JObject();
            foreach (string key in new[] { "total_dollar", "money", "gem", "auto", "hyperloop", "isDaimyo", "daimyo", "listMyBG", "nameCurrentBG", "pack_bg", "list_collected", "list_reward_iap" })
            {
                answer[key] = Player[key].DeepClone();
            }
            return answer;
        }

        static JObject ActivedVip(JObject a)
        {
            string name = null;
            foreach (string vip in new[] { "meika", "daimyo", "shogun" })
            {
                if (a[vip.ToUpperInvariant()] != null)
                {
                    name = vip;
                }
            }
            Require(name != null, "VIP", "REQUIRED");
            Add(name, Num(a, name.ToUpperInvariant()));
            if (name == "daimyo")
            {
                Player["isDaimyo"] = 1;
            }
            if (name == "shogun")
            {
                Player["isShogun"] = 1;
            }
            Add("total_dollar", Num(a, "DOLLAR"));
            AfterPurchase();
            JObject answer = new JObject();
            foreach (string key in new[] { "total_dollar", "meika", "daimyo", "shogun", "isDaimyo", "isShogun", "list_collected", "list_reward_iap" })
            {
                answer[key] = Player[key].DeepClone();
            }
            return answer;
        }

        static JObject PackBought(string key)
        {
            Player[key] = 1;
            return new JObject();
        }

        static JObject GiftVip(JObject a)
        {
            long gold = Num(a, "GOLD");
            Require(Get("isShogun") == 1 && gold >= 0, "GOLD", "NOT_SHOGUN");
            Add("money", gold);
            Player["isShogun"] = 0;
            return new JObject { ["money"] = Get("money"), ["max_gem"] = Get("max_gem") };
        }

        static JObject MoneyIap(JObject a)
        {
            Record["dollar"] = (double)Record["dollar"] + Num(a, "DOLLAR");
            return new JObject { ["dollar"] = Record["dollar"].DeepClone() };
        }
    }
}
