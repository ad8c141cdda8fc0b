// Stand-in for the DOTween tweening library (namespace DG.Tweening), written for this project: the
// shortcut extensions that src calls. A tween takes its start value on its first frame, moves the
// value each frame by Time.deltaTime over its duration with its ease, ends exactly on the end value
// and then calls OnComplete. A hidden runner object in the scene drives the tweens (made again when
// a scene reset has removed it); tweens whose target was destroyed are dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InBack, OutBack }

    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        // Returns true when the tween has reached its end value.
        internal bool Step(float deltaTime)
        {
            apply ??= begin();
            elapsed += deltaTime;
            float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(p >= 1f ? 1f : Eased(p));
            return p >= 1f;
        }

        float Eased(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                default: return -t * (t - 2f);
            }
        }

        // Exact at both ends, unclamped in between (the Back eases overshoot).
        internal static float Lerp(float a, float b, float t) => a * (1f - t) + b * t;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }

    sealed class TweenRunner : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            if (UnityEngine.Object.FindObjectOfType<TweenRunner>() == null)
            {
                tweens.Clear();
                new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            Tweener t = new Tweener(target, duration, begin);
            tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                }
                else if (t.Step(Time.deltaTime))
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            TweenRunner.Add(target, duration, () => { Vector3 from = target.position; return p => target.position = Tween.Lerp(from, endValue, p); });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            TweenRunner.Add(target, duration, () => { Vector3 from = target.localPosition; return p => target.localPosition = Tween.Lerp(from, endValue, p); });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            TweenRunner.Add(target, duration, () => { Vector3 from = target.localScale; return p => target.localScale = Tween.Lerp(from, endValue, p); });

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) => DORotate(target, endValue, duration, RotateMode.Fast);

        // Fast: to the end angles the shortest way round. LocalAxisAdd: adds the angles about the
        // object's own axes, full turns included.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            TweenRunner.Add(target, duration, () =>
            {
                Quaternion from = target.rotation;
                if (mode == RotateMode.LocalAxisAdd)
                {
                    return p => target.rotation = from * Quaternion.Euler(endValue * p);
                }
                Vector3 a = from.eulerAngles;
                Vector3 turn = new Vector3(Delta(a.x, endValue.x), Delta(a.y, endValue.y), Delta(a.z, endValue.z));
                return p => target.rotation = Quaternion.Euler(p >= 1f ? endValue : a + turn * p);
            });

        static float Delta(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            TweenRunner.Add(target, duration, () =>
            {
                float from = target.color.a;
                return p => { Color c = target.color; c.a = Tween.Lerp(from, endValue, p); target.color = c; };
            });

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            TweenRunner.Add(target, duration, () => { float from = target.fillAmount; return p => target.fillAmount = Tween.Lerp(from, endValue, p); });

        // Types the end text in, character by character.
        public static Tweener DOText(this Text target, string endValue, float duration) =>
            TweenRunner.Add(target, duration, () => p => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * Math.Clamp(p, 0f, 1f))));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
