// A small replacement of DOTween (namespace DG.Tweening), not DOTween itself: the tweens this game calls,
// run on the engine's frames, linear from the value at their start to the end value.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        bool _begun;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>True once finished; a tween whose target is destroyed stops without its callback.</summary>
        internal bool Step(float deltaTime)
        {
            if (!target) return true;
            if (!_begun) begin();
            _begun = true;
            elapsed += deltaTime;
            // Progress is linear in elapsed time; DOTween itself eases with OutQuad unless told
            // otherwise, so its tweens slow toward the end where these do not.
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(t);
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Run(Object target, float duration, Action begin, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, begin = begin, apply = apply };
            TweenRunner.Add(tween);
            return tween;
        }

        static Vector3 Between(Vector3 from, Vector3 to, float t) => t >= 1 ? to : Vector3.Lerp(from, to, t);

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = default;
            return Run(target, duration, () => from = target.localScale,
                t => target.localScale = Between(from, Vector3.one * endValue, t));
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return Run(target, duration, () => from = target.position, t => target.position = Between(from, endValue, t));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return Run(target, duration, () => from = target.localPosition, t => target.localPosition = Between(from, endValue, t));
        }

        public static Tween DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Quaternion from = default, to = default;
            return Run(target, duration, () =>
            {
                from = target.rotation;
                to = Quaternion.LookRotation(towards - target.position);
            }, t =>
            {
                // Normalised linear blend, taking the short way round.
                float s = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w < 0 ? -1 : 1, u = 1 - t;
                var q = new Quaternion(u * from.x + s * t * to.x, u * from.y + s * t * to.y, u * from.z + s * t * to.z, u * from.w + s * t * to.w);
                float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                target.rotation = t >= 1 ? to : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
            });
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return Run(target, duration, () => from = target.alpha,
                t => target.alpha = t >= 1 ? endValue : Mathf.Lerp(from, endValue, t));
        }
    }

    /// <summary>The hidden behaviour that runs the tweens each frame.</summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner _instance;
        readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            // Unlike DOTween, which marks its [DOTween] object DontDestroyOnLoad, this one is a
            // plain scene object.
            if (!_instance) _instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            _instance._tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in _tweens.ToArray())
                if (tween.Step(Time.deltaTime)) _tweens.Remove(tween);
        }
    }
}
