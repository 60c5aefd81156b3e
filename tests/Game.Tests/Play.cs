using System.Linq;
using GameSparks.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Runs the game as the host does: its scenes, its commands.</summary>
    public static class Play
    {
        public static void Start(params string[] args)
        {
            Debug.quiet = true;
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
