// Starts the game from the loading scene and carries out the host's commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Game
    {
        public static bool Over => Application.quitting;
        static Vector3 mouse;

        /// <summary>Starts a run: options --new-player and --player FILE choose the server's record.</summary>
        public static void Start(params string[] args)
        {
            Engine.Reset();
            string player = null;
            bool newPlayer = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--new-player") newPlayer = true;
                else if (args[i] == "--player" && i + 1 < args.Length) player = args[++i];
            }
            GameSparks.Core.GSServer.Load(player ?? GameSparks.Core.GSServer.DefaultPath);
            GameSparks.Core.GSServer.Events.Clear();
            GameSparks.Core.GSServer.Attributes.Clear();
            if (newPlayer) GameSparks.Core.GSServer.NewPlayer();
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLoading");
        }

        /// <summary>Carries out one command line and gives what it prints.</summary>
        public static string Exec(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            var words = Split(line.Trim());
            if (words.Count == 0) return "";
            var o = new StringBuilder();
            try
            {
                switch (words[0])
                {
                    case "run":
                        Engine.Run(Num(words[1]));
                        break;
                    case "send":
                    {
                        var g = Path(words[1])?.gameObject;
                        if (g == null) { o.AppendLine("no active object " + words[1]); break; }
                        if (words.Count > 3) g.SendMessage(words[2], Arg(words[3])); else g.SendMessage(words[2]);
                        break;
                    }
                    case "click":
                    {
                        var t = Path(words[1]);
                        var b = t?.GetComponent<Button>();
                        if (b == null) o.AppendLine("no button " + words[1]);
                        else if (!b.Press()) o.AppendLine("button " + words[1] + " is not interactable");
                        break;
                    }
                    case "tap":
                        if (words.Count > 2) mouse = new Vector3(Num(words[1]), Num(words[2]), 0);
                        Input.Mouse(mouse, true); Engine.Step();
                        Input.Mouse(mouse, false); Engine.Step();
                        break;
                    case "drag":
                        mouse = new Vector3(Num(words[1]), Num(words[2]), 0);
                        Input.Mouse(mouse, true); Engine.Step();
                        break;
                    case "release":
                        Input.Mouse(mouse, false); Engine.Step();
                        break;
                    case "push":
                        Firebase.Messaging.FirebaseMessaging.Deliver(words[1], words[2], string.Join(" ", words.Skip(3)));
                        Engine.Step();
                        break;
                    case "show":
                        if (words.Count > 1)
                        {
                            var g = Find(words[1]);
                            if (g == null) o.AppendLine("no active object " + words[1]); else Show(g, 0, o);
                        }
                        else
                            foreach (var s in UnityEngine.SceneManagement.SceneManager.loaded)
                                foreach (var r in s.GetRootGameObjects()) if (r.activeInHierarchy) Show(r, 0, o);
                        break;
                    case "get":
                        o.AppendLine(Get(words[1], words[2]));
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        o.AppendLine("unknown command " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is ArgumentOutOfRangeException || e is FormatException || e is UnityException)
            {
                o.AppendLine("bad command: " + line);
            }
            return o.ToString();
        }

        static List<string> Split(string line)
        {
            var words = new List<string>();
            var cur = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (c == ' ' && !quoted) { if (any) words.Add(cur.ToString()); cur.Clear(); any = false; }
                else { cur.Append(c); any = true; }
            }
            if (any) words.Add(cur.ToString());
            return words;
        }

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static object Arg(string s)
        {
            if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
            return s;
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>An object name, then /i child steps.</summary>
        public static Transform Path(string path)
        {
            var parts = path.Split('/');
            var g = Find(parts[0]);
            if (g == null) return null;
            var t = g.transform;
            foreach (var p in parts.Skip(1)) t = t.GetChild(int.Parse(p));
            return t;
        }

        static void Show(GameObject g, int depth, StringBuilder o)
        {
            o.Append(' ', depth * 2).Append(g.name);
            foreach (var c in g.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: o.Append(" \"").Append(t.text).Append('"'); break;
                    case TextMesh t: o.Append(" \"").Append(t.text).Append('"'); break;
                    case TMPro.TMP_Text t: o.Append(" \"").Append(t.text).Append('"'); break;
                    case Image i when i.type == Image.Type.Filled: o.Append(" fill=").Append(i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case Button b: o.Append(b.interactable ? " [button]" : " [button off]"); break;
                }
            }
            o.AppendLine();
            foreach (Transform ch in g.transform)
                if (ch.gameObject.activeSelf) Show(ch.gameObject, depth + 1, o);
        }

        static string Get(string objectName, string path)
        {
            var g = Find(objectName);
            if (g == null) return "no active object " + objectName;
            int dot = path.IndexOf('.');
            string comp = path.Substring(0, dot), member = path.Substring(dot + 1);
            var c = g.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == comp);
            if (c == null) return "no component " + comp;
            object v = c;
            foreach (var m in member.Split('.'))
            {
                if (v == null) break;
                var t = v.GetType();
                var f = t.GetField(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (f != null) { v = f.GetValue(f.IsStatic ? null : v); continue; }
                var p = t.GetProperty(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                if (p == null) return "no member " + m;
                v = p.GetValue(p.GetMethod.IsStatic ? null : v);
            }
            return Format(v);
        }

        static string Format(object v)
        {
            if (v == null) return "null";
            if (v is string s) return s;
            if (v is System.Collections.IEnumerable e)
                return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }
}
