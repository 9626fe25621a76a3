// Stand-in for DOTween (DG.Tweening), so that the game's tweens run here: written from what src/ calls,
// not from DOTween's source. Engine.cs steps the tweens once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutCubic, InOutCubic, OutBack }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool isIndependentUpdate;
        internal Action onComplete;
        internal abstract void Apply(float progress);
    }

    public class Tweener<T> : Tween
    {
        internal T startValue, endValue;
        internal Action<T> setter;
        internal Func<T, T, float, T> lerp;

        internal override void Apply(float progress) => setter(lerp(startValue, endValue, progress));

        public Tweener<T> From(T fromValue)
        {
            startValue = fromValue;
            setter(fromValue);
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new();

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) => tweens.Any(t => t.target == targetOrId);

        internal static Tweener<T> To<T>(object target, T startValue, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var tween = new Tweener<T> { target = target, startValue = startValue, setter = setter, endValue = endValue, duration = duration, lerp = lerp };
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target) => tweens.RemoveAll(t => t.target == target);

        // A tween whose target was destroyed ends without its callback.
        internal static void Update()
        {
            foreach (var tween in tweens.ToList())
            {
                if (!tweens.Contains(tween)) continue;
                if (tween.target is UnityEngine.Object target && !target)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                float progress = tween.duration > 0f ? Math.Min(1f, tween.elapsed / tween.duration) : 1f;
                tween.Apply(Evaluate(tween.ease, progress));
                if (progress < 1f) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }

        static float Evaluate(Ease ease, float t)
        {
            float r = 1f - t;
            return ease switch
            {
                Ease.OutCubic => 1f - r * r * r,
                Ease.InOutCubic => t < 0.5f ? 4f * t * t * t : 1f - 4f * r * r * r,
                Ease.OutBack => 1f - 2.70158f * r * r * r + 1.70158f * r * r,
                _ => 1f - r * r,
            };
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, target.localScale, v => target.localScale = v, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener<Color> DOColor(this Image target, Color endValue, float duration) =>
            DOTween.To(target, target.color, c => target.color = c, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener<float> DOFade(this Image target, float endValue, float duration) =>
            DOTween.To(target, target.color.a, alpha => target.color = new Color(target.color.r, target.color.g, target.color.b, alpha),
                endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener<float> DOValue(this Slider target, float endValue, float duration) =>
            DOTween.To(target, target.value, v => target.value = v, endValue, duration, (a, b, t) => a + (b - a) * t);

        // Stops the target's tweens; with complete false their callbacks are not called.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.isIndependentUpdate = isIndependentUpdate;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
