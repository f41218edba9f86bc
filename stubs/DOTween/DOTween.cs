// Stand-in for DOTween's DG.Tweening.DOTween and DOVirtual.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Init here takes no options and returns nothing, whereas DOTween's Init takes recycling,
    /// safe-mode and logging settings and returns an object for chaining.
    /// </summary>
    public static class DOTween
    {
        // Nothing to set up: the engine's frame loop ticks the tweens.
        public static void Init()
        {
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, Lerp.Unclamped);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnComplete(callback).SetUpdate(ignoreTimeScale);
        }
    }

    // Unclamped, so that an overshooting ease (OutBack) overshoots the value too.
    internal static class Lerp
    {
        internal static float Unclamped(float from, float to, float t)
        {
            return from + (to - from) * t;
        }

        internal static Vector2 Unclamped(Vector2 from, Vector2 to, float t)
        {
            return new Vector2(Unclamped(from.x, to.x, t), Unclamped(from.y, to.y, t));
        }

        internal static Vector3 Unclamped(Vector3 from, Vector3 to, float t)
        {
            return new Vector3(Unclamped(from.x, to.x, t), Unclamped(from.y, to.y, t), Unclamped(from.z, to.z, t));
        }
    }
}
