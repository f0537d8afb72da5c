// Stand-in for DOTween (tweening plug-in, not available here): tweens, sequences, eases and the runner that ticks them.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object id;
        internal float duration, delay, delayLeft, pos;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool independent, autoKill = true, playing = true, backwards, started, complete, killed;
        internal TweenCallback onStart, onComplete, onRewind;

        internal float Full { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal virtual void Startup() { }

        internal abstract void Apply(float f, int loop);

        // Renders the tween at full position p (delay excluded) and fires start/complete callbacks.
        internal void Goto(float p)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null) onStart();
            }
            int loop = 0;
            float t = p;
            if (p >= Full) { loop = Math.Max(loops - 1, 0); t = duration; }
            else if (duration > 0) { loop = (int)(p / duration); t = p - loop * duration; }
            float f = duration > 0 ? t / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            Apply(f, loop);
            if (p < Full) complete = false;
            else if (!complete)
            {
                complete = true;
                if (onComplete != null) onComplete();
            }
        }

        internal void Tick(float dt)
        {
            if (!playing) return;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            float was = pos;
            pos = backwards ? Math.Max(0, pos - dt) : Math.Min(Full, pos + dt);
            Goto(pos);
            if (killed || (backwards ? pos > 0 : pos < Full)) return;
            playing = false;
            if (backwards && was > 0 && onRewind != null) onRewind();
            // Here an autoKill tween is also killed when it reaches its start while playing
            // backwards. In DOTween autoKill acts only on completion, so a rewound tween stays
            // alive.
            if (autoKill) DoKill();
        }

        internal virtual void DoKill()
        {
            killed = true;
            playing = false;
            DOTween.tweens.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal Func<Action<float>> setup;
        Action<float> apply;

        internal override void Startup() { apply = setup(); }

        internal override void Apply(float f, int loop)
        {
            apply(curve != null && curve.length > 0 ? curve.Evaluate(f * curve.keys[curve.length - 1].time) : EaseValue(ease, f));
        }

        static float EaseValue(Ease e, float t)
        {
            if (e == Ease.Linear) return t;
            if (e == Ease.InSine) return 1 - Mathf.Cos(t * Mathf.PI / 2);
            if (e == Ease.OutSine) return Mathf.Sin(t * Mathf.PI / 2);
            if (e == Ease.InOutSine) return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
            if (e == Ease.Unset) e = Ease.OutQuad;
            int k = e - Ease.InQuad, p = k / 3 + 2;
            if (k % 3 == 0) return Mathf.Pow(t, p);
            if (k % 3 == 1) return 1 - Mathf.Pow(1 - t, p);
            return t < 0.5f ? Mathf.Pow(2, p - 1) * Mathf.Pow(t, p) : 1 - Mathf.Pow(2 - 2 * t, p) / 2;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastLocal;
        int lastLoop;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add(t);
            starts.Add(duration);
            duration += t.delay + t.Full;
            return this;
        }

        internal override void Apply(float f, int loop)
        {
            float local = f * duration;
            if (loop != lastLoop)
            {
                bool yoyo = loopType == LoopType.Yoyo;
                Render(lastLocal, yoyo && lastLoop % 2 == 1 ? 0 : duration);
                Render(yoyo && loop % 2 == 1 ? duration : 0, local);
            }
            else Render(lastLocal, local);
            lastLocal = local;
            lastLoop = loop;
        }

        // Renders, in play order, the nested tweens whose span the move from a to b touches.
        void Render(float a, float b)
        {
            float lo = Math.Min(a, b), hi = Math.Max(a, b);
            for (int k = 0; k < items.Count; k++)
            {
                int i = b >= a ? k : items.Count - 1 - k;
                Tween t = items[i];
                if (starts[i] <= hi && starts[i] + t.delay + t.Full >= lo)
                    t.Goto(Mathf.Clamp(b - starts[i] - t.delay, 0, t.Full));
            }
        }

        internal override void DoKill()
        {
            base.DoKill();
            foreach (Tween t in items) t.killed = true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in tweens.ToArray())
                    if (!t.killed) t.Tick(t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]");
                runner.AddComponent<Runner>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            tweens.Add(t);
            return t;
        }

        internal static TweenerCore<T, T, O> Make<T, O>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp) where O : struct
        {
            var t = new TweenerCore<T, T, O> { duration = duration };
            t.setup = () =>
            {
                T a = getter();
                return f => setter(lerp(a, endValue, f));
            };
            return Add(t);
        }

        public static TweenerCore<float, float, FloatOptions> To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Make<float, FloatOptions>(getter, setter, endValue, duration, Mathf.LerpUnclamped);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make<Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>
        /// Matches only ids set by SetId. DOTween also matches a tween's target, which nothing in
        /// this stub ever records.
        /// </summary>
        public static void Kill(object targetOrId, bool complete = false)
        {
            foreach (Tween t in tweens.ToArray())
                if (Equals(t.id, targetOrId)) t.Kill(complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tweener { t.curve = animCurve; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Goto(t.Full);
            t.DoKill();
        }

        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static bool IsComplete(this Tween t) { return !t.killed && t.complete; }
        public static bool IsPlaying(this Tween t) { return !t.killed && t.playing; }
        public static void PlayForward(this Tween t) { t.backwards = false; t.playing = true; }
        public static void PlayBackwards(this Tween t) { t.backwards = true; t.playing = true; }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}
