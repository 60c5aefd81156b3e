// Stand-in for DOTween (DG.Tweening): a small working tween engine. Tweens advance with the
// engine's frames in scaled time (the engine calls DOTween.ManualUpdate once per frame),
// interpolate with the eases the game uses, loop, fire OnUpdate/OnComplete and can be killed.
// A tween whose target object is destroyed, or whose getter/setter fails, is killed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { OutQuad, InCirc, OutBack }
    public enum LoopType { Restart, Incremental }
    public enum RotateMode { FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onUpdate;
        internal bool started, killed;

        internal abstract void Startup();
        internal abstract void Apply(float easedTime, bool atEnd);
        internal abstract void NextIncrement();

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InCirc: return -(Mathf.Sqrt(1 - t * t) - 1);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default: return -t * (t - 2);
            }
        }

        // Plays dt seconds of this tween; returns false once it has ended.
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && o == null) return false;
            if (!started) { started = true; Startup(); }
            bool complete = false;
            if (duration <= 0) complete = true;
            else
            {
                elapsed += dt;
                while (elapsed >= duration)
                {
                    completedLoops++;
                    if (loops >= 0 && completedLoops >= loops) { complete = true; break; }
                    elapsed -= duration;
                    if (loopType == LoopType.Incremental) NextIncrement();
                }
            }
            if (complete) Apply(1, true);
            else Apply(Evaluate(ease, elapsed / duration), false);
            onUpdate?.Invoke();
            if (complete)
            {
                killed = true;
                onComplete?.Invoke();
                return false;
            }
            return true;
        }
    }

    public abstract class Tweener : Tween { }

    sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add, sub;
        T from, to;

        internal Tweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            this.target = target; this.getter = getter; this.setter = setter; to = endValue;
            this.duration = duration; this.lerp = lerp; this.add = add; this.sub = sub;
        }

        internal override void Startup() => from = getter();
        internal override void Apply(float t, bool atEnd) => setter(atEnd ? to : lerp(from, to, t));
        internal override void NextIncrement()
        {
            if (add == null) return;
            T diff = sub(to, from);
            from = to;
            to = add(to, diff);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add = null, Func<T, T, T> sub = null)
        {
            var t = new Tweener<T>(target, getter, setter, endValue, duration, lerp, add, sub);
            tweens.Add(t);
            return t;
        }

        internal static Tweener Add(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Add(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        internal static Tweener Add(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Add(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b, (a, b) => a - b);

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Add(null, getter, setter, endValue, duration);

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
            => Add(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            Color start = default;
            return Add<float>(null, () => { start = getter(); return start.a; },
                a => setter(new Color(start.r, start.g, start.b, a)), endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static void KillAll()
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
        }

        public static void Kill(object target)
        {
            foreach (var t in tweens.Where(t => ReferenceEquals(t.target, target))) t.killed = true;
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>Plays one engine frame of every live tween (scaled time).</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToList())
            {
                bool alive;
                try { alive = t.Step(deltaTime); }
                catch (Exception) { alive = false; }
                if (!alive) { t.killed = true; tweens.Remove(t); }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => DOTween.Add(target, () => target.position.x, x => { var p = target.position; target.position = new Vector3(x, p.y, p.z); }, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping)
            => DOTween.Add(target, () => target.localPosition.x,
                x => { var p = target.localPosition; target.localPosition = new Vector3(snapping ? Mathf.Round(x) : x, p.y, p.z); }, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => DOTween.Add(target, () => target.localScale.x, x => { var s = target.localScale; target.localScale = new Vector3(x, s.y, s.z); }, endValue, duration);

        // FastBeyond360: the Euler angles run from the current ones to endValue without wrapping.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
            => DOTween.Add(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);

        public static void DOKill(this Component target) => DOTween.Kill(target);
    }
}
