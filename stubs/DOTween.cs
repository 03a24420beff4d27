// Stand-in for DOTween (DG.Tweening): the transform tweens that src/ calls, run by the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using Stubs;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum Ease
    {
        OutQuad,
        Linear,
        InOutCubic
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Step(float dt)
        {
            foreach (Tweener t in tweens.ToList())
            {
                if (t.target == null)
                {
                    t.killed = true;
                }
                if (!t.killed)
                {
                    try
                    {
                        t.Advance(dt);
                    }
                    catch (Exception e)
                    {
                        t.killed = true;
                        Engine.Report(e);
                    }
                }
                if (t.killed)
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    /// <summary>Takes its start value on its first step; speed based, the duration is the speed.</summary>
    public class Tweener
    {
        internal Transform target;
        internal bool killed;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Func<Vector3, Vector3> endFrom;
        Vector3 start;
        Vector3 end;
        float duration;
        float elapsed;
        bool started;
        bool speedBased;
        int loops = 1;
        int loopsDone;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;
        TweenCallback onUpdate;
        TweenCallback onStepComplete;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> endFrom, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.endFrom = endFrom;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetSpeedBased(bool isSpeedBased = true)
        {
            speedBased = isSpeedBased;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tweener OnUpdate(TweenCallback action)
        {
            onUpdate = action;
            return this;
        }

        public Tweener OnStepComplete(TweenCallback action)
        {
            onStepComplete = action;
            return this;
        }

        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                start = get();
                end = endFrom(start);
                if (speedBased)
                {
                    duration = (end - start).magnitude / duration;
                }
            }
            elapsed += dt;
            bool forward = loopType == LoopType.Restart || loopsDone % 2 == 0;
            float p = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            set(Vector3.Lerp(start, end, Eased(forward ? p : 1f - p)));
            onUpdate?.Invoke();
            if (p < 1f || killed)
            {
                return;
            }
            loopsDone++;
            elapsed = Math.Max(0f, elapsed - duration);
            onStepComplete?.Invoke();
            if (loops != -1 && loopsDone >= loops && !killed)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InOutCubic:
                    return p < 0.5f ? 4f * p * p * p : 1f - (float)Math.Pow(-2f * p + 2f, 3) / 2f;
                default:
                    return 1f - (1f - p) * (1f - p);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, s => endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, s => new Vector3(s.x, s.y, endValue), duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, s => endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.localPosition, v => t.localPosition = v, s => new Vector3(endValue, s.y, s.z), duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => t.localPosition, v => t.localPosition = v, s => new Vector3(s.x, endValue, s.z), duration);
        }

        /// <summary>Fast turns the short way to the angles; LocalAxisAdd adds them.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, () => t.localEulerAngles, v => t.localEulerAngles = v, s => mode == RotateMode.LocalAxisAdd ? s + endValue : s + new Vector3(Shortest(endValue.x - s.x), Shortest(endValue.y - s.y), Shortest(endValue.z - s.z)), duration);
        }

        static float Shortest(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }

        /// <summary>
        /// This stub ignores complete, so the tweens stop where they are; DOTween with complete
        /// true first brings them to their end values. Tweens are matched on target.transform.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tweener> mine = DOTween.tweens.Where(t => t.target == target.transform && !t.killed).ToList();
            mine.ForEach(t => t.killed = true);
            return mine.Count;
        }
    }
}
