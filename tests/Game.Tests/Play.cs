using System.Linq;
using System.Reflection;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Game.Tests
{
    /// <summary>Runs the game as the host does: its scenes, its commands.</summary>
    public static class Play
    {
        static readonly IPurchaseStore Unpaid = UnityPurchasing.Store;

        public static void Start(params string[] args)
        {
            Debug.quiet = true;
            // A run starts as a new process does: the billing unpaid, IAPManager's store not yet initialised.
            UnityPurchasing.Store = Unpaid;
            typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Host.Game.Start(args);
        }

        /// <summary>Carries out host commands, one a line, and gives what they print.</summary>
        public static string Do(params string[] lines) => string.Concat(lines.Select(Host.Game.Exec));

        /// <summary>Started and on the home screen.</summary>
        public static void Home(params string[] args)
        {
            Start(args);
            Do("run 10");
        }

        public static JObject Player => GSServer.Player;
        public static bool Sent(string key) => GSServer.Events.Contains(key);
        public static GameObject Active(string name) => Host.Game.Find(name);
    }
}
