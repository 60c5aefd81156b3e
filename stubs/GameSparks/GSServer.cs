// Stand-in for the game's server behind the GameSparks SDK: one player record read from a JSON
// file (GameSparks/player.json beside the program by default), changed and answered in process.
// The host and the tests load the record, make it a new player's and read the log of requests.
using System;
using System.Collections.Generic;
using System.IO;
using GameSparks.Api.Responses;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public static partial class GSServer
    {
        // The whole record: "player" holds what device authentication returns as ScriptData, the
        // other keys hold the lists that other events return.
        public static JObject Record;

        // Every request received, in order: the event key of a LogEventRequest, else the request's
        // class name ("DeviceAuthenticationRequest", ...).
        public static readonly List<string> Events = new List<string>();

        // What each request carried, one entry for each entry of Events: a LogEventRequest's
        // attributes, an authentication's script data, the other requests' fields.
        public static readonly List<JObject> Attributes = new List<JObject>();

        // Draws random books, ores and skill-up luck; tests may replace it.
        public static Random Random = new Random(1);

        static bool isNewPlayer;

        public static string DefaultPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "GameSparks", "player.json"); }
        }

        public static JObject Player
        {
            get
            {
                if (Record == null)
                {
                    Load(DefaultPath);
                }
                return (JObject)Record["player"];
            }
        }

        public static void Load(string path)
        {
            Record = JObject.Parse(File.ReadAllText(path));
            isNewPlayer = false;
        }

        // Makes the record a new player's: the "new_player" values replace the player's, every hero
        // is unowned at level 1 but those "new_player_heroes" names (hero id: slot), no gift is
        // taken yet, and the next authentication says NewPlayer.
        public static void NewPlayer()
        {
            JObject player = Player;
            foreach (JProperty property in ((JObject)Record["new_player"]).Properties())
            {
                player[property.Name] = property.Value.DeepClone();
            }
            JObject heroes = (JObject)Record["new_player_heroes"];
            JArray states = (JArray)player["state_hero"];
            for (int i = 0; i < states.Count; i++)
            {
                states[i]["state"] = heroes[i.ToString()] != null ? (int)heroes[i.ToString()] : -2;
                states[i]["level"] = 1;
                states[i]["price_upgrade"] = 0;
                states[i]["level_skill_1"] = 0;
            }
            Record["gifts_taken"] = new JArray();
            isNewPlayer = true;
        }

        internal static void Deliver<T>(Action<T> callback, T response)
        {
            UnityEngine.Engine.NextFrame(() =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }

        static void Received(string name, JObject fields)
        {
            if (Record == null)
            {
                Load(DefaultPath);
            }
            Events.Add(name);
            Attributes.Add((JObject)fields.DeepClone());
            UnityEngine.Debug.Log("GameSparks: " + name);
        }

        // A refusal of the request: answered with HasErrors and Errors { key: message }.
        class Refusal : Exception
        {
            public readonly string Key;

            public Refusal(string key, string message) : base(message)
            {
                Key = key;
            }
        }

        static JObject ErrorsOf(Refusal refusal)
        {
            return new JObject { [refusal.Key] = refusal.Message };
        }

        static void CheckVersion(GSRequestData scriptData)
        {
            long version = scriptData == null ? 0 : scriptData.GetLong("check_force") ?? 0;
            if (version < (long)Record["min_version"])
            {
                throw new Refusal("forceUpdate", "VERSION_TOO_OLD");
            }
        }

        internal static AuthenticationResponse DeviceAuthentication(GSRequestData scriptData)
        {
            Received("DeviceAuthenticationRequest", scriptData == null ? new JObject() : scriptData.data);
            AuthenticationResponse response = new AuthenticationResponse();
            try
            {
                CheckVersion(scriptData);
            }
            catch (Refusal refusal)
            {
                response.Fill(null, ErrorsOf(refusal));
                return response;
            }
            response.UserId = (string)Record["user_id"];
            response.DisplayName = (string)Player["fb_id"] == "undefined" ? null : (string)Record["fb_name"];
            response.NewPlayer = isNewPlayer;
            isNewPlayer = false;
            response.Fill((JObject)Player.DeepClone(), null);
            return response;
        }

        internal static AuthenticationResponse FacebookConnect(string accessToken, GSRequestData scriptData)
        {
            Received("FacebookConnectRequest", new JObject { ["accessToken"] = accessToken, ["scriptData"] = scriptData == null ? null : scriptData.data.DeepClone() });
            AuthenticationResponse response = new AuthenticationResponse();
            try
            {
                CheckVersion(scriptData);
                if (string.IsNullOrEmpty(accessToken))
                {
                    throw new Refusal("accessToken", "NOTAUTHORIZED");
                }
            }
            catch (Refusal refusal)
            {
                response.Fill(null, ErrorsOf(refusal));
                return response;
            }
            Player["fb_id"] = Record["fb_id"].DeepClone();
            response.UserId = (string)Record["user_id"];
            response.DisplayName = (string)Record["fb_name"];
            response.NewPlayer = false;
            response.Fill((JObject)Player.DeepClone(), null);
            return response;
        }

        internal static AccountDetailsResponse AccountDetails()
        {
            Received("AccountDetailsRequest", new JObject());
            AccountDetailsResponse response = new AccountDetailsResponse();
            response.Currency1 = (long)Player["money"];
            response.Currency2 = (long)Player["gem"];
            response.Fill(new JObject(), null);
            return response;
        }

        internal static PushRegistrationResponse PushRegistration(string deviceOS, string pushId)
        {
            Received("PushRegistrationRequest", new JObject { ["deviceOS"] = deviceOS, ["pushId"] = pushId });
            PushRegistrationResponse response = new PushRegistrationResponse();
            if (string.IsNullOrEmpty(pushId))
            {
                response.Fill(null, new JObject { ["pushId"] = "REQUIRED" });
            }
            else
            {
                Record["push_id"] = pushId;
                response.Fill(new JObject(), null);
            }
            return response;
        }

        // A virtual good "Item<id>" is the shop item of that id, paid with its price in gems
        // (currency 2).
        internal static BuyVirtualGoodResponse BuyVirtualGoods(string shortCode, long currencyType, long quantity)
        {
            Received("BuyVirtualGoodsRequest", new JObject { ["shortCode"] = shortCode, ["currencyType"] = currencyType, ["quantity"] = quantity });
            BuyVirtualGoodResponse response = new BuyVirtualGoodResponse();
            JObject item = null;
            foreach (JObject shopItem in (JArray)Record["shop"])
            {
                if ("Item" + (int)shopItem["id_item"] == shortCode)
                {
                    item = shopItem;
                }
            }
            long price = item == null ? 0 : (long)Math.Ceiling((double)item["price_buy"]) * quantity;
            if (item == null || currencyType != 2 || quantity < 1)
            {
                response.Fill(null, new JObject { ["shortCode"] = "UNRECOGNISED" });
            }
            else if ((long)Player["gem"] < price)
            {
                response.Fill(null, new JObject { ["currency2"] = "INSUFFICIENT_FUNDS" });
            }
            else
            {
                Player["gem"] = (long)Player["gem"] - price;
                response.Fill(new JObject(), null);
            }
            return response;
        }

        // No store signature can be checked here, so no Google Play purchase is ever credited.
        internal static BuyVirtualGoodResponse GooglePlayBuyGoods(string signature, string signedData)
        {
            Received("GooglePlayBuyGoodsRequest", new JObject { ["signature"] = signature, ["signedData"] = signedData });
            BuyVirtualGoodResponse response = new BuyVirtualGoodResponse();
            response.Fill(null, new JObject { ["verificationError"] = "INVALID_SIGNATURE" });
            return response;
        }

        internal static LogEventResponse LogEvent(string eventKey, JObject attributes)
        {
            Received(eventKey, attributes);
            LogEventResponse response = new LogEventResponse();
            try
            {
                if (eventKey == null || !handlers.ContainsKey(eventKey))
                {
                    throw new Refusal("eventKey", "INVALID");
                }
                response.Fill(handlers[eventKey](attributes), null);
            }
            catch (Refusal refusal)
            {
                response.Fill(null, ErrorsOf(refusal));
            }
            return response;
        }
    }
}
