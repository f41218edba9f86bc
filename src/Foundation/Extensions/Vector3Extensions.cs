/*
 * Drops the z component of a Vector3 to get a Vector2.
 */
using UnityEngine;

namespace Assets.Classes.Foundation.Extensions
{
    public static class Vector3Extensions
    {
        public static Vector2 ToVector2(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }
}
