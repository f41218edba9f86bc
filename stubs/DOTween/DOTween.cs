// Stand-in for DOTween's DG.Tweening.DOTween and DOVirtual: tween factories (generic To for float,
// Vector3 and Color, Sequence, DelayedCall) over the tweens of this stand-in. No test hooks.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        // The stand-in needs no set-up: tweens are ticked by the engine's frame loop.
        public static void Init()
        {
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, Lerp.Unclamped);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Lerp.Unclamped);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color>(getter, setter, endValue, duration, Lerp.Unclamped);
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

    // Unclamped interpolation, so that overshooting eases (Back, Elastic) overshoot the values too.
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

        internal static Color Unclamped(Color from, Color to, float t)
        {
            return new Color(Unclamped(from.r, to.r, t), Unclamped(from.g, to.g, t), Unclamped(from.b, to.b, t), Unclamped(from.a, to.a, t));
        }
    }
}
