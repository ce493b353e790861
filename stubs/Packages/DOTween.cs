// Stand-in for DOTween (DG.Tweening): the shortcuts the game calls really move and fade their target
// over the duration, driven by the frame loop; OnComplete runs at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InQuad }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Func<Action<float>> setup;
        internal Action<float> apply;
        internal Action onComplete;
        internal Ease ease = Ease.OutQuad;
        internal bool done;

        internal static T Start<T>(T tween) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Host.updateHooks.Add(UpdateAll);
                Host.onReset += () => running.Clear();
            }
            running.Add(tween);
            return tween;
        }

        static void UpdateAll()
        {
            foreach (var t in running.ToArray())
            {
                if (!t.target) { t.done = true; continue; }
                t.elapsed += Time.deltaTime;
                t.Goto(t.elapsed >= t.duration);
            }
            running.RemoveAll(t => t.done);
        }

        float Eased(float x)
        {
            return ease == Ease.InQuad ? x * x : 1 - (1 - x) * (1 - x);
        }

        internal void Goto(bool end)
        {
            if (done) return;
            if (apply == null) apply = setup();
            apply(end ? 1 : Eased(Mathf.Clamp01(duration <= 0 ? 1 : elapsed / duration)));
            if (!end) return;
            done = true;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween { }

    /// <summary>As in DOTween, a null tween is passed over quietly.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { if (t != null) t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Jumps to the end and runs OnComplete; as in DOTween, withCallbacks matters only to sequences.</summary>
        public static void Complete(this Tween t, bool withCallbacks) { if (t != null) t.Goto(true); }
    }

    public static class DOTween
    {
        /// <summary>
        /// Does nothing here; in DOTween, Init sets up its settings and its update component.
        /// </summary>
        public static void Init() { }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            return Tween.Start(new Tweener { target = target, duration = duration, setup = setup });
        }
        static Tweener Move(Transform t, int axis, float to, float duration)
        {
            return To(t, duration, () =>
            {
                float from = axis == 0 ? t.localPosition.x : t.localPosition.y;
                return k =>
                {
                    Vector3 p = t.localPosition;
                    if (axis == 0) p.x = Mathf.Lerp(from, to, k); else p.y = Mathf.Lerp(from, to, k);
                    t.localPosition = p;
                };
            });
        }
        /// <summary>
        /// snapping is ignored here; in DOTween, true rounds each tweened value to a whole number.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, 0, endValue, duration); }
        /// <summary>
        /// As with DOLocalMoveX, snapping is ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, 1, endValue, duration); }

        static Tweener Color(UnityEngine.Object target, Func<Color> get, Action<Color> set, Func<Color, Color> end, float duration)
        {
            return To(target, duration, () =>
            {
                Color from = get(), to = end(from);
                return k => set(UnityEngine.Color.Lerp(from, to, k));
            });
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) { return Color(target, () => target.color, c => target.color = c, c => endValue, duration); }
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) { return Color(target, () => target.color, c => target.color = c, c => endValue, duration); }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Color(target, () => target.color, c => target.color = c, c => new Color(c.r, c.g, c.b, endValue), duration);
        }
    }
}
