// Stand-in for DOTween's tween engine (DG.Tweening), written for this project (plays DOTween's part on .NET).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutSine, InOutSine, OutQuad, OutCubic, InOutCubic, OutBack }

    public enum LoopType { Restart, Yoyo }

    public enum UpdateType { Normal, Late }

    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float dur, delay, time;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool unscaled, started, done, killed, inSeq, linked;
        internal GameObject link;
        internal object target;
        internal Action onComplete, onKill, onUpdate;

        internal float Total => loops < 0 ? float.PositiveInfinity : delay + dur * loops;

        internal virtual void Start()
        {
        }

        internal abstract void Render(float pos, int loop);

        internal void SetTime(float t)
        {
            time = t;
            float p = t - delay;
            if (p < 0)
            {
                if (!started)
                {
                    return;
                }
                p = 0;
            }
            if (!started)
            {
                started = true;
                Start();
            }
            bool end = dur <= 0 || (loops >= 0 && p >= dur * loops);
            int idx = end ? Math.Max(loops, 1) - 1 : (int)(p / dur);
            float local = end ? dur : p - idx * dur;
            if (loopType == LoopType.Yoyo && idx % 2 == 1)
            {
                local = dur - local;
            }
            Render(local, idx);
            onUpdate?.Invoke();
            if (end && !done)
            {
                done = true;
                onComplete?.Invoke();
            }
            else if (!end)
            {
                done = false;
            }
        }

        internal void Advance(float dt)
        {
            SetTime(time + dt);
            if (done)
            {
                Kill();
            }
        }

        internal void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete && !done && loops >= 0)
            {
                SetTime(Total);
            }
            killed = true;
            onKill?.Invoke();
        }

        internal float Eased(float t)
        {
            if (curve != null)
            {
                // The curve is read at the raw 0-to-1 progress; DOTween stretches progress over
                // the curve's last key time, so a curve whose last key is not at 1 plays
                // differently here.
                return curve.Evaluate(t);
            }
            float u = 1 - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(t * Math.PI)) / 2;
                case Ease.OutCubic: return 1 - u * u * u;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * u * u * u;
                case Ease.OutBack: return 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
                default: return 1 - u * u;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action capture;
        internal Action<float> apply;

        internal override void Start() => capture?.Invoke();

        internal override void Render(float pos, int loop) => apply(Eased(dur > 0 ? pos / dur : 1));
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t)> kids = new List<(float, Tween)>();
        readonly List<(float at, Action a)> calls = new List<(float, Action)>();
        float last = -1, lastAt;
        int lastLoop = -1;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t) => Insert(dur, t);

        public Sequence Join(Tween t) => Insert(lastAt, t);

        public Sequence Insert(float at, Tween t)
        {
            t.inSeq = true;
            int i = kids.FindIndex(k => k.at > at);
            kids.Insert(i < 0 ? kids.Count : i, (at, t));
            lastAt = at;
            dur = Math.Max(dur, at + t.Total);
            return this;
        }

        public Sequence InsertCallback(float at, Action callback)
        {
            calls.Add((at, callback));
            dur = Math.Max(dur, at);
            return this;
        }

        internal override void Render(float pos, int loop)
        {
            if (lastLoop >= 0 && loop != lastLoop)
            {
                bool wasFwd = loopType == LoopType.Restart || lastLoop % 2 == 0;
                Move(wasFwd ? dur : 0);
                if (loopType == LoopType.Restart)
                {
                    Move(0);
                    last = -1;
                }
            }
            lastLoop = loop;
            Move(pos);
        }

        void Move(float pos)
        {
            bool fwd = pos >= last;
            for (int n = 0; n < kids.Count; n++)
            {
                var (at, t) = kids[fwd ? n : kids.Count - 1 - n];
                if (t.killed || (!fwd && !t.started) || (fwd && (pos < at || (t.done && pos - at >= t.Total))))
                {
                    continue;
                }
                t.SetTime(Math.Clamp(pos - at, 0, t.Total));
            }
            if (fwd)
            {
                for (int n = 0; n < calls.Count; n++)
                {
                    if (last < calls[n].at && calls[n].at <= pos)
                    {
                        calls[n].a();
                    }
                }
            }
            last = pos;
        }
    }

    public static class DOTween
    {
        static List<Tween> live = new List<Tween>(), pending = new List<Tween>();
        static bool ticking;

        internal static T Add<T>(T t) where T : Tween
        {
            (ticking ? pending : live).Add(t);
            return t;
        }

        internal static Tweener Make<V>(object target, Func<V> get, Action<V> set, V end, float duration, Func<V, V, float, V> lerp)
        {
            V start = default;
            return Add(new Tweener { target = target, dur = duration, capture = () => start = get(), apply = e => set(lerp(start, end, e)) });
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, Lerp);

        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration) =>
            Make(null, getter, setter, endValue, duration, Vector2.LerpUnclamped);

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration) =>
            Make(null, () => startValue, setter, endValue, duration, Lerp);

        internal static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static void Kill(object target)
        {
            // Kills with no complete option and returns nothing, whereas DOTween's Kill for a
            // target also accepts complete and returns how many tweens it killed.
            foreach (var t in All())
            {
                if (!t.inSeq && Equals(t.target, target))
                {
                    t.Kill();
                }
            }
        }

        public static void KillAll()
        {
            foreach (var t in All())
            {
                if (!t.inSeq)
                {
                    t.Kill();
                }
            }
        }

        static Tween[] All()
        {
            var a = new List<Tween>(live);
            a.AddRange(pending);
            return a.ToArray();
        }

        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            ticking = true;
            try
            {
                foreach (var t in live.ToArray())
                {
                    if (t.killed || t.inSeq)
                    {
                        continue;
                    }
                    if ((t.linked && !t.link) || (t.target is UnityEngine.Object o && !o))
                    {
                        t.Kill();
                        continue;
                    }
                    t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime);
                }
            }
            finally
            {
                ticking = false;
            }
            live.RemoveAll(t => t.killed || t.inSeq);
            live.AddRange(pending);
            pending.Clear();
        }

        internal static void Clear()
        {
            live.Clear();
            pending.Clear();
            ticking = false;
        }
    }

    // DOTween's Kill is an extension method: killing a null tween does nothing.
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.Kill(complete);
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// Always runs on unscaled time with no way to change it, whereas DOTween's DelayedCall
        /// ignores time scale only by default and takes an ignoreTimeScale argument.
        /// </summary>
        public static Tween DelayedCall(float delay, Action callback) =>
            DOTween.Add(new Tweener { dur = delay, ease = Ease.Linear, unscaled = true, apply = e => { if (e >= 1) callback?.Invoke(); } });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.curve = curve;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween
        {
            t.link = gameObject;
            t.linked = true;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            // The update type is ignored, so a Late tween advances in the same tick as Normal
            // ones, whereas DOTween runs Late tweens in its LateUpdate loop.
            t.unscaled = false;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, Action action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, Action action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }
}
