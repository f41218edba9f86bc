/*
 * Small Transform helpers: set the y scale, read the world z, and view a Transform as a
 * RectTransform.
 */
using UnityEngine;

namespace Assets.Classes.Foundation.Extensions
{
    public static class TransformExtensions
    {
        public static void SetScaleY(this Transform transform, float y)
        {
            // localScale is a struct, so it is copied, changed and written back.
            Vector3 scale = transform.localScale;
            scale.y = y;
            transform.localScale = scale;
        }

        public static float GetPositionZ(this Transform transform)
        {
            return transform.position.z;
        }

        public static RectTransform rectTransform(this Transform transform)
        {
            // Returns null when the Transform is not a RectTransform.
            return transform as RectTransform;
        }
    }
}
