// Stand-in for the DOTween plug-in (namespace DG.Tweening): tweens with loops and eases that
// advance with game time (the stand-in's frame hook calls DOTween.Update each frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only eight of DOTween's eases exist here; its other curves, such as the cubic, elastic and
    /// bounce ones, are missing from this stub.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;          // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal float position;         // time inside the current loop
        internal int completedLoops;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool killed;

        protected Tween(float duration)
        {
            this.duration = Mathf.Max(0f, duration);
            DOTween.Add(this);
        }

        /// <summary>Length of one loop, or of all loops (infinite loops give Infinity).</summary>
        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        /// <summary>Elapsed time over all loops; setting it jumps there (playing or paused).</summary>
        public float fullPosition
        {
            get { return completedLoops * duration + position; }
            set { Goto(value); }
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Goto(Duration(true));
            killed = true;
            isPlaying = false;
        }

        public void Pause() { isPlaying = false; }
        public void Play() { if (!killed) isPlaying = true; }

        internal void Advance(float dt)
        {
            if (killed || !isPlaying || isComplete) return;
            Goto(fullPosition + dt);
        }

        internal void Goto(float to)
        {
            if (killed) return;
            to = Mathf.Max(0f, to);
            float total = Duration(true);
            if (to >= total)
            {
                completedLoops = loops < 0 ? completedLoops : Mathf.Max(loops - 1, 0);
                position = duration;
                isComplete = true;
                Apply(Evaluate());
                return;
            }
            isComplete = false;
            if (duration <= 0f)
            {
                position = 0f;
                Apply(Evaluate());
                return;
            }
            completedLoops = (int)(to / duration);
            position = to - completedLoops * duration;
            Apply(Evaluate());
        }

        // Eased progress (0..1) inside the current loop.
        float Evaluate()
        {
            float p = duration > 0f ? Mathf.Clamp01(position / duration) : 1f;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) p = 1f - p;
            switch (ease)
            {
                case Ease.InSine: return 1f - Mathf.Cos(p * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(p * Mathf.PI / 2f);
                case Ease.InOutSine: return 0.5f * (1f - Mathf.Cos(p * Mathf.PI));
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2f - p);
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                default: return p;
            }
        }

        protected abstract void Apply(float eased);
    }

    public class Tweener : Tween
    {
        readonly Action<float> setter;

        /// <summary>A tween that hands its eased progress (0..1) to the setter.</summary>
        internal Tweener(float duration, Action<float> setter) : base(duration)
        {
            this.setter = setter;
        }

        internal void SetDuration(float d)
        {
            duration = Mathf.Max(0f, d);
        }

        protected override void Apply(float eased)
        {
            setter(eased);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t) { tweens.Add(t); }

        /// <summary>Advances every playing tween by the frame's scaled time.</summary>
        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                try { t.Advance(dt); }
                catch (Exception e) { Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed || t.isComplete);
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion startWorld = target.rotation;
            Quaternion startLocal = target.localRotation;
            Tweener tween = null;
            tween = new Tweener(duration, p =>
            {
                if (target == null) { tween.Kill(); return; }
                switch (mode)
                {
                    case RotateMode.LocalAxisAdd:
                        target.localRotation = startLocal * Quaternion.Euler(endValue * p);
                        break;
                    case RotateMode.WorldAxisAdd:
                        target.rotation = Quaternion.Euler(endValue * p) * startWorld;
                        break;
                    // FastBeyond360 also lands here, so it slerps to the end rotation by the
                    // shortest path and never turns past a full circle, unlike DOTween, where
                    // FastBeyond360 lets the rotation go beyond 360 degrees.
                    default:
                        target.rotation = Quaternion.Slerp(startWorld, Quaternion.Euler(endValue), p);
                        break;
                }
            });
            return tween;
        }
    }
}
