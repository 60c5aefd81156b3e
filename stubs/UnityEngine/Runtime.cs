// Stand-in for the Unity engine's services: time, input, screen, application, PlayerPrefs, debug
// output, resources, scenes, camera, renderers, audio, the animator and downloads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime = Engine.FrameTime;
        public static float fixedTime => time;
        public static int frameCount => Engine.FrameCount;
        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTime += step;
            time += deltaTime;
        }
    }

    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static int touchCount => held ? 1 : 0;
        /// <summary>Set by the host's tap, drag and release commands.</summary>
        public static void Mouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }
        internal static void EndFrame() { down = false; up = false; }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout;
        public static float dpi => 160;
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, WindowsPlayer, LinuxPlayer, WindowsEditor, OSXEditor }
    public static class Application
    {
        public static int targetFrameRate = 60;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static string version => "1.0";
        public static string identifier => "com.game.towerdefense";
        public static bool quitting { get; private set; }
        public static List<string> openedUrls = new List<string>();
        public static void Quit() { quitting = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("OpenURL: " + url); }
        /// <summary>Starts a fresh run (used between tests).</summary>
        public static void Reset() { quitting = false; openedUrls.Clear(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string k, int v) => prefs[k] = v;
        public static void SetFloat(string k, float v) => prefs[k] = v;
        public static void SetString(string k, string v) => prefs[k] = v;
        public static int GetInt(string k) => GetInt(k, 0);
        public static int GetInt(string k, int d) => prefs.TryGetValue(k, out var v) && v is int i ? i : d;
        public static float GetFloat(string k) => GetFloat(k, 0);
        public static float GetFloat(string k, float d) => prefs.TryGetValue(k, out var v) && v is float f ? f : d;
        public static string GetString(string k) => GetString(k, "");
        public static string GetString(string k, string d) => prefs.TryGetValue(k, out var v) && v is string s ? s : d;
        public static bool HasKey(string k) => prefs.ContainsKey(k);
        public static void DeleteKey(string k) => prefs.Remove(k);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() { }
    }

    public static class Debug
    {
        public static bool quiet;
        public static List<string> log = new List<string>();
        static void Write(string s) { log.Add(s); if (!quiet) Console.WriteLine(s); }
        public static void Log(object m) => Write(m?.ToString() ?? "Null");
        public static void Log(object m, Object ctx) => Log(m);
        public static void LogWarning(object m) => Write("Warning: " + m);
        public static void LogError(object m) => Write("Error: " + m);
        public static void LogFormat(string f, params object[] a) => Write(string.Format(CultureInfo.InvariantCulture, f, a));
        public static void LogException(Exception e) => Write("Exception: " + e);
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>The host registers the prefabs and assets that a path gives.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => Load<GameObject>(path);
        public static Object Load(string path, Type t) => assets.TryGetValue(path, out var a) ? a : Engine.Placeholder(t, path, null);
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var a))
            {
                if (a is T t) return t;
                if (a is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
            }
            var p = Engine.Placeholder(typeof(T), path.Substring(path.LastIndexOf('/') + 1), null);
            if (p is GameObject pg) pg.active = true;
            else if (p is Component pc) pc.gameObject.active = true;
            if (p != null) assets[path] = p;
            return (T)p;
        }
        public static T[] LoadAll<T>(string path) where T : Object => assets.Where(kv => kv.Key.StartsWith(path)).Select(kv => kv.Value).OfType<T>().ToArray();
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor;
        public float aspect => 16f / 9f;
        static Camera mainCamera;
        public static Camera main => mainCamera != null && mainCamera.isActiveAndEnabled && mainCamera.tag == "MainCamera" ? mainCamera
            : mainCamera = Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID;
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        [NonSerialized] bool seen;
        public bool isVisible
        {
            get
            {
                var cam = Camera.main;
                if (cam == null || !gameObject.activeInHierarchy) return false;
                var v = cam.WorldToViewportPoint(transform.position);
                return v.x > -0.1f && v.x < 1.1f && v.y > -0.1f && v.y < 1.1f;
            }
        }
        /// <summary>Sends OnBecameInvisible when a rendered object leaves the camera's view.</summary>
        internal static void CheckVisibility()
        {
            foreach (var g in Engine.ActiveObjects())
                foreach (var r in g.components.OfType<Renderer>().ToList())
                {
                    bool vis = r.enabled && r.isVisible;
                    if (r.seen && !vis) { r.seen = false; g.SendMessage("OnBecameInvisible"); }
                    else r.seen = vis;
                }
        }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class MeshRenderer : Renderer { }
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public void SetColor(string n, Color c) => color = c;
        public void SetFloat(string n, float f) { }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, name = t?.name };
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) => Create(t, r, pivot);
    }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        Texture2D() : this(2, 2) { }
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
        public bool LoadImage(byte[] data) => false;
    }
    public enum TextureFormat { RGBA32, RGB24, DXT1, DXT5, ARGB32 }
    public class AudioClip : Object { public float length = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool mute, loop, playOnAwake = true;
        [NonSerialized] public float time;
        [NonSerialized] bool playing;
        public bool isPlaying => playing && clip != null;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float v) { }
    }

    /// <summary>One clip of the art: while its bool parameter stays true (always, for a clip without
    /// one), it plays for length seconds, looping, and sends its events to the Animator's GameObject.</summary>
    [Serializable]
    public class AnimatorClip
    {
        public string parameter;
        public float length = 1;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }
    [Serializable]
    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public object parameter;
    }
    public class Animator : Behaviour
    {
        public float speed = 1;
        public List<AnimatorClip> clips = new List<AnimatorClip>();
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] Dictionary<string, float> clipTime = new Dictionary<string, float>();
        Dictionary<string, object> P => parameters ??= new Dictionary<string, object>();
        public void SetBool(string n, bool v)
        {
            P[n] = v;
            if (!v) (clipTime ??= new Dictionary<string, float>()).Remove(n);
        }
        public bool GetBool(string n) => P.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) => P[n] = v;
        public float GetFloat(string n) => P.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInteger(string n, int v) => P[n] = v;
        public int GetInteger(string n) => P.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void SetTrigger(string n) => P[n] = true;
        public void ResetTrigger(string n) => P.Remove(n);
        public void Play(string state) { }
        public void Rebind() { P.Clear(); clipTime?.Clear(); }

        internal static void StepAll(float dt)
        {
            foreach (var g in Engine.ActiveObjects())
                foreach (var a in g.components.OfType<Animator>().ToList())
                    if (a.isEnabled && !a.destroyed) a.Step(dt);
        }
        void Step(float dt)
        {
            clipTime ??= new Dictionary<string, float>();
            foreach (var clip in clips)
            {
                string key = clip.parameter ?? "";
                if (!Playing(clip) || clip.length <= 0) continue;
                clipTime.TryGetValue(key, out float t0);
                float t1 = t0 + dt * speed;
                foreach (var e in clip.events)
                {
                    // events fire at their time in each loop of the clip
                    for (float k = (float)Math.Floor(t0 / clip.length); k * clip.length <= t1; k++)
                    {
                        float at = k * clip.length + e.time;
                        if (at > t0 && at <= t1 && Playing(clip) && gameObject.activeInHierarchy)
                        {
                            if (e.parameter == null) gameObject.SendMessage(e.functionName);
                            else gameObject.SendMessage(e.functionName, e.parameter);
                        }
                    }
                }
                if (clipTime.ContainsKey(key) || Playing(clip)) clipTime[key] = t1;
            }
        }
        /// <summary>A clip without a parameter is the default state: it plays from the start.</summary>
        bool Playing(AnimatorClip clip) => clip.parameter == null || GetBool(clip.parameter);
    }

    /// <summary>There is no network here: every download ends with an error.</summary>
    public class WWW : CustomYieldInstruction
    {
        public string url;
        public WWW(string url) { this.url = url; }
        public override bool keepWaiting => false;
        public bool isDone => true;
        public string error => "no network";
        public string text => "";
        public byte[] bytes => new byte[0];
        public Texture2D texture => new Texture2D(2, 2);
        public void LoadImageIntoTexture(Texture2D t) { }
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        public static string ToJson(object o) => Newtonsoft.Json.JsonConvert.SerializeObject(o);
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Host";
        public static string deviceUniqueIdentifier => "host-device-0001";
        public static string operatingSystem => "Android OS 12";
    }

    public class Scene
    {
        internal List<GameObject> roots = new List<GameObject>();
        public string name;
        public bool isLoaded;
        public GameObject[] GetRootGameObjects() => roots.ToArray();
        public bool IsValid() => isLoaded;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;
    public static partial class Engine
    {
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        /// <summary>The host registers a builder per scene name.</summary>
        public static void RegisterScene(string name, Action build) => builders[name] = build;

        internal static Scene LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in SceneManager.loaded.Where(s => s != SceneManager.dontDestroy).ToList()) { Unload(s); SceneManager.loaded.Remove(s); }
            var scene = new Scene { name = name, isLoaded = true };
            SceneManager.loaded.Add(scene);
            var before = SceneManager.activeScene;
            SceneManager.activeScene = scene;
            if (!builders.TryGetValue(name, out var b)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded");
            var roots = new List<GameObject>();
            bool was = building; building = true;
            try { b(); } finally { building = was; }
            FillPlaceholders(scene);
            if (mode == LoadSceneMode.Additive && before != null && before.isLoaded) SceneManager.activeScene = before;
            foreach (var g in scene.roots.ToList()) if (g.activeInHierarchy) Activated(g);
            return scene;
        }
        static bool building;
        /// <summary>True while a scene builder runs: objects wake only once the scene is whole.</summary>
        public static bool Building => building;

        /// <summary>A prefab: a hierarchy that belongs to no scene and runs no messages.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name, false);

        /// <summary>Clears every scene, object and pending call (between tests).</summary>
        public static void Reset()
        {
            foreach (var s in SceneManager.loaded.ToList()) foreach (var r in s.roots.ToList()) DestroyNow(r);
            SceneManager.loaded.Clear();
            SceneManager.dontDestroy = new Scene { name = "DontDestroyOnLoad", isLoaded = true };
            SceneManager.loaded.Add(SceneManager.dontDestroy);
            SceneManager.activeScene = null;
            nextFrame.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); leftEmpty.Clear();
            Time.timeScale = 1;
            Physics2D.Reset();
            Random.InitState(12345);
            DG.Tweening.DOTween.KillAll();
            PlayerPrefs.DeleteAll();
            AndroidJavaObject.installed.Clear();
            Application.Reset();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static List<Scene> loaded = new List<Scene> { dontDestroy };
        internal static Scene dontDestroy = new Scene { name = "DontDestroyOnLoad", isLoaded = true };
        internal static Scene activeScene;
        static SceneManager() { loaded = new List<Scene> { dontDestroy }; }
        public static void LoadScene(string name) => Engine.LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode) => Engine.LoadScene(name, mode);
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation { doneFrame = Engine.FrameCount + 2 };
            Engine.NextFrame(() => Engine.LoadScene(name, mode));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var s = GetSceneByName(name);
            if (s != null) { Engine.Unload(s); loaded.Remove(s); s.isLoaded = false; if (activeScene == s) activeScene = loaded.LastOrDefault(x => x != dontDestroy); }
            return new AsyncOperation { doneFrame = Engine.FrameCount + 1 };
        }
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name);
        public static Scene GetActiveScene() => activeScene;
        public static bool SetActiveScene(Scene s) { if (s == null || !s.isLoaded) return false; activeScene = s; return true; }
        public static int sceneCount => loaded.Count - 1;
    }
}
