// Stand-in for the Unity engine's player loop: the host steps frames on simulated time.
// Runs the messages (Awake, OnEnable, Start, FixedUpdate, Update, ...), coroutines, Invoke calls,
// tweens and deferred Destroy, and clones objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 50f;
        static List<Action> nextFrame = new List<Action>();
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeCall> invokes = new List<InvokeCall>();
        static List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        public static int FrameCount { get; private set; }
        public static Assembly StandInAssembly => typeof(Engine).Assembly;

        // Runs the action during the next frame's Update stage (used for answers "from the network").
        public static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        /// <summary>Plays one frame of FrameTime unscaled seconds.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.Advance(FrameTime);
            foreach (var mb in pendingStart.ToList())
            {
                if (mb.destroyed) { pendingStart.Remove(mb); continue; }
                if (!mb.isActiveAndEnabled) continue;
                pendingStart.Remove(mb);
                mb.started = true;
                var m = FindMethod(mb.GetType(), "Start");
                if (m != null) Call(mb, m, null);
            }
            var live = Behaviours().ToList();
            if (Time.timeScale > 0)
            {
                foreach (var mb in live) if (mb.started && mb.isActiveAndEnabled) Send(mb, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            var actions = nextFrame; nextFrame = new List<Action>();
            foreach (var a in actions) Guard(a);
            foreach (var mb in live) if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            Drag(live);
            foreach (var mb in live) if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            Input.EndFrame();
            StepCoroutines();
            StepInvokes();
            Animator.StepAll(Time.deltaTime);
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            Renderer.CheckVisibility();
            foreach (var d in destroyQueue.ToList())
                if (d.time <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
        }

        // The event system's drag: no layout is computed, so a press begins on the topmost active
        // drag handler; while the button is held and the pointer moves, that handler gets OnDrag.
        static EventSystems.IDragHandler dragged;
        static Vector3 lastMouse;

        static void Drag(List<MonoBehaviour> live)
        {
            if (Input.GetMouseButtonDown(0))
            {
                dragged = live.LastOrDefault(mb => mb is EventSystems.IDragHandler && mb.isActiveAndEnabled) as EventSystems.IDragHandler;
            }
            else if (Input.GetMouseButton(0) && dragged is MonoBehaviour d && d != null && d.isActiveAndEnabled && Input.mousePosition != lastMouse)
            {
                var e = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { position = Input.mousePosition, delta = Input.mousePosition - lastMouse };
                Guard(() => dragged.OnDrag(e));
            }
            lastMouse = Input.mousePosition;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !Application.quitting; i++) Step();
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        // ----- hierarchy -----
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (var s in SceneManager.loaded.ToList())
                foreach (var r in s.roots.ToList())
                    foreach (var g in Walk(r)) yield return g;
        }
        internal static IEnumerable<GameObject> Walk(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var x in Walk(c.gameObject)) yield return x;
        }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var g in ActiveObjects())
                foreach (var c in g.components.ToList())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }
        /// <summary>The objects active in the hierarchy, parents first (inactive branches are skipped).</summary>
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var s in SceneManager.loaded)
                foreach (var r in s.roots) AddActive(r, list);
            return list;
        }
        static void AddActive(GameObject g, List<GameObject> list)
        {
            if (!g.active || g.destroyed) return;
            list.Add(g);
            foreach (var c in g.transform.children) AddActive(c.gameObject, list);
        }

        internal static void MoveToScene(GameObject g, Scene s)
        {
            foreach (var x in Walk(g).ToList()) x.scene = s;
        }

        internal static void KeepOnLoad(GameObject g)
        {
            g.scene?.roots.Remove(g);
            MoveToScene(g, SceneManager.dontDestroy);
            SceneManager.dontDestroy.roots.Add(g);
        }

        // ----- activation messages -----
        internal static void Activated(GameObject g)
        {
            if (building) return;
            foreach (var c in g.components.ToList()) if (!g.activeInHierarchy) return; else ComponentActivated(c);
            foreach (var ch in g.transform.children.ToList())
                if (ch.gameObject.active && g.activeInHierarchy) Activated(ch.gameObject);
        }
        internal static void Deactivated(GameObject g)
        {
            if (building) return;
            foreach (var ch in g.transform.children.ToList())
                if (ch.gameObject.active) Deactivated(ch.gameObject);
            foreach (var c in g.components.ToList()) if (c is MonoBehaviour mb) ComponentDeactivated(mb);
            Physics2D.Forget(g);
        }
        internal static void ComponentActivated(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || building) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (!mb.isEnabled || mb.enabledCalled) return;
            mb.enabledCalled = true;
            Send(mb, "OnEnable");
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
        }
        internal static void ComponentDeactivated(MonoBehaviour mb, bool objectInactive = true)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            if (objectInactive) coroutines.RemoveAll(co => co.owner == mb);
            Send(mb, "OnDisable");
        }

        // ----- messages by name -----
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(k => k.Name == name && k.GetParameters().Length <= 1).OrderBy(k => k.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m != null) Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }
        static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object r = null;
            try { r = m.Invoke(mb, args); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
            if (r is IEnumerator it) StartCoroutine(mb, it);
        }
        internal static void SendMessage(GameObject g, string name, object arg, bool hasArg)
        {
            foreach (var c in g.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), name);
                if (m == null) continue;
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1) args = new[] { Convert(arg, ps[0].ParameterType) };
                Call(mb, m, args);
            }
        }
        static object Convert(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            try { return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture); }
            catch { return v; }
        }

        /// <summary>Sends a message to every active behaviour (OnApplicationPause, OnApplicationFocus).</summary>
        public static void Broadcast(string name, object arg)
        {
            foreach (var mb in Behaviours().ToList()) Send(mb, name, arg);
        }

        // ----- coroutines -----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy) return co;
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator r, Coroutine c, string name)
        {
            foreach (var co in coroutines.Where(co => co.owner == owner && (co == c || (r != null && co.root == r) || (name != null && co.methodName == name))).ToList())
            { co.done = true; coroutines.Remove(co); }
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(co => co.owner == owner).ToList()) { co.done = true; coroutines.Remove(co); }
        }
        static void StepCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); co.done = true; continue; }
                if (co.resumeFrame > FrameCount) continue;
                if (!Ready(co.waitFor)) continue;
                Advance(co);
            }
        }
        static bool Ready(object w)
        {
            switch (w)
            {
                case null: return true;
                case WaitForSeconds s: return Time.time >= s.until;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }
        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                co.resumeFrame = FrameCount + 1;
                co.waitFor = null;
                switch (y)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds s: s.until = Time.time + s.seconds; co.waitFor = s; break;
                    default: co.waitFor = y; break;
                }
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ----- Invoke -----
        class InvokeCall { public MonoBehaviour owner; public string name; public float at, repeat; }
        internal static void Invoke(MonoBehaviour mb, string name, float t, float repeat) =>
            invokes.Add(new InvokeCall { owner = mb, name = name, at = Time.time + t, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.owner == mb && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Any(i => i.owner == mb && i.name == name);
        static void StepInvokes()
        {
            foreach (var i in invokes.OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(i) || i.at > Time.time) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (i.owner.isActiveAndEnabled || i.repeat <= 0) Send(i.owner, i.name);
            }
        }

        // ----- Destroy -----
        internal static void ScheduleDestroy(Object o, float t) => destroyQueue.Add((o, Time.time + t));
        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivated(g);
                foreach (var x in Walk(g).ToList())
                    foreach (var c in x.components.ToList())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                else g.scene?.roots.Remove(g);
                foreach (var x in Walk(g).ToList()) x.destroyed = true;
                Physics2D.Forget(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) ComponentDeactivated(mb);
                if (c is MonoBehaviour m2 && m2.awoken) Send(m2, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        /// <summary>Destroys every object of a scene except those kept by DontDestroyOnLoad.</summary>
        internal static void Unload(Scene s)
        {
            foreach (var r in s.roots.ToList()) DestroyNow(r);
            s.roots.Clear();
        }

        // ----- stand-in types -----
        public static bool IsStandIn(Type t) => t.Assembly == StandInAssembly;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int resumeFrame;
        internal bool done;
        internal string methodName;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        internal int doneFrame;
        internal Action onDone;
        public bool allowSceneActivation = true;
        public bool isDone => Engine.FrameCount >= doneFrame;
        public float progress => isDone ? 1 : 0.5f;
    }
}
