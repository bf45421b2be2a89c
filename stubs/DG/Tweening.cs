// Small working replacement for the DOTween library (outside code that can't be had here): the
// tweens that the project's scripts call, moved over game time by the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>The stand-in eases every tween linearly.</summary>
    public enum Ease
    {
        Linear
    }

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();

        readonly UnityEngine.Object target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly float duration;
        Vector3 start, end;
        float delay, elapsed;
        bool isFrom, started;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            running.Add(this);
        }

        internal Tweener(UnityEngine.Object target, Func<float> getter, Action<float> setter, float end, float duration)
            : this(target, () => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(end, 0, 0), duration)
        {
        }

        /// <summary>Goes from the given value (added to the current one when relative) to the current one, starting there at once.</summary>
        public Tweener From(bool isRelative = false)
        {
            Vector3 current = getter();
            start = isRelative ? new Vector3(current.x + end.x, current.y + end.y, current.z + end.z) : end;
            end = current;
            isFrom = true;
            setter(start);
            return this;
        }

        /// <summary>
        /// The ease is ignored here; DOTween's default ease when none is set is OutQuad, so tweens
        /// there start fast and slow down, while every tween here moves at a constant rate.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tweener tween in running.ToArray())
                tween.Update(deltaTime);
        }

        void Update(float deltaTime)
        {
            if (target == null)
            {
                running.Remove(this);
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
                return;
            if (!started && !isFrom)
                start = getter();
            started = true;
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            setter(new Vector3(start.x + (end.x - start.x) * t, start.y + (end.y - start.y) * t, start.z + (end.z - start.z) * t));
            if (t >= 1)
            {
                running.Remove(this);
                if (onComplete != null)
                    onComplete();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.position.y, y => target.position.y = y, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return new Tweener(target, () => target.color.a, a => target.color.a = a, endValue, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return new Tweener(target, () => target.color.a, a => target.color.a = a, endValue, duration);
        }

        public static Tweener DOIntensity(this Light target, float endValue, float duration)
        {
            return new Tweener(target, () => target.intensity, i => target.intensity = i, endValue, duration);
        }
    }
}
