// Stand-in for DOTween's shortcut tweens on Unity objects (ShortcutExtensions, DOTweenModuleUI); each one
// kills itself quietly once its object is destroyed.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(() => target.localScale, value => target.localScale = value, endValue, duration, Lerp.Unclamped, target);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new TweenerCore<float>(() => target.localScale.y, value =>
            {
                Vector3 scale = target.localScale;
                scale.y = value;
                target.localScale = scale;
            }, endValue, duration, Lerp.Unclamped, target);
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>
        /// DOTween's DOAnchorPos also takes an optional snapping flag that rounds the values to
        /// integers; this one has none.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(() => target.anchoredPosition, value => target.anchoredPosition = value, endValue, duration, Lerp.Unclamped, target);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new TweenerCore<float>(() => target.color.a, value =>
            {
                Color color = target.color;
                color.a = value;
                target.color = color;
            }, endValue, duration, Lerp.Unclamped, target);
        }
    }

}
