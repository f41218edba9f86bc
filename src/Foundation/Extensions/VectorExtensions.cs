/*
 * Conversion, clamping, distance and byte-size helpers for Unity vectors.
 */
using Assets.Classes.Foundation.Classes;
using System.Resources;
using UnityEngine;

namespace Assets.Classes.Foundation.Extensions
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Maps x and z, not y, to the point and truncates toward zero: (2.7, 5, -1.9) becomes (2,
        /// -1).
        /// </summary>
        public static Point2 ToPoint2(this Vector3 v)
        {
            return new Point2((int)v.x, (int)v.z);
        }

        /// <summary>
        /// Clamps each component on its own. If a min component exceeds its max, the max wins
        /// because it is applied second.
        /// </summary>
        public static Vector3 Clamp(this Vector3 vector, Vector3 min, Vector3 max)
        {
            float x = vector.x;
            x = (x < min.x) ? min.x : x;
            x = (x > max.x) ? max.x : x;
 
            float y = vector.y;
            y = (y < min.y) ? min.y : y;
            y = (y > max.y) ? max.y : y;
 
            float z = vector.z;
            z = (z < min.z) ? min.z : z;
            z = (z > max.z) ? max.z : z;

            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Compares distances without a square root: (0,0,0) and (3,4,0) give 25.
        /// </summary>
        public static float DistanceSquared(this Vector3 vector1, Vector3 vector2)
        {
    
            float diffX = vector1.x - vector2.x;
            float diffY = vector1.y - vector2.y;
            float diffZ = vector1.z - vector2.z;
    
            return diffX * diffX + diffY * diffY + diffZ * diffZ;
        }

        /// <summary>
        /// The receiving vector is ignored; the result takes x and y from vector2 and z is 0.
        /// </summary>
        public static Vector3 FromVector2(this Vector3 vector, Vector2 vector2)
        {
            return new Vector3(vector2.x, vector2.y);
        }

        /// <summary>
        /// The size depends only on the type, never on the value: 12 bytes here, 8 for Vector2 and
        /// 16 for Vector4.
        /// </summary>
        public static int SizeInBytes(this Vector3 v)
        {
            return 3 * sizeof(float);
        }

        public static int SizeInBytes(this Vector2 v)
        {
            return 2 * sizeof(float);
        }

        public static int SizeInBytes(this Vector4 v)
        {
            return 4 * sizeof(float);
        }
    }
}
