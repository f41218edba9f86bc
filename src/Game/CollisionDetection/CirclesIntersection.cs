/*
 * Overlap tests between lines, circles and circle sequences, all in the x/y plane only.
 */
using UnityEngine;

namespace Assets.Classes.Game.CollisionDetection
{
    public static partial class CirclesIntersection
    {
        /// <summary>
        /// Solves |p1 + t·(p2 − p1) − center|² = r² as a quadratic in t and reports a hit when a
        /// real root exists; t is not restricted to any range. Example: center (0,0), r 1, p1
        /// (−2,0), p2 (2,0) give a 16, b −16, c 3 and a discriminant of 64, so true.
        /// </summary>
        public static bool IsLineIntersectsWithCircle(float cx, float cy, float radius, Vector3 point1, Vector3 point2)
        {
            float baX = point2.x - point1.x;
            float baY = point2.y - point1.y;

            float squaredLength = (baX*baX + baY*baY);

            float linearTerm = 2.0f*(baX*(point1.x - cx) + (baY*(point1.y - cy)));

            float constantTerm = (point1.x - cx) * (point1.x - cx) +
                       (point1.y - cy) * (point1.y - cy) -
                      radius * radius;

            float discriminant = linearTerm * linearTerm - 4.0f * squaredLength * constantTerm;

            // If the two points coincide, the result is false even when the point lies inside the
            // circle.
            if (squaredLength <= 0.0000001f) return false;

            if (discriminant < 0.0f) return false;
           
            return true;
        }

        public static bool IsLineIntersectsWithCircle(Circle c, float radiusMultiplier, Vector3 p1, Vector3 p2)
        {
            return IsLineIntersectsWithCircle(c.X, c.Y, c.Radius*radiusMultiplier, p1, p2);
        }

        /// <summary>
        /// Tests only indices from sequenceStartOffset up to Count − sequenceEndOffset, exclusive:
        /// with Count 10, start 1 and end 3, circles 1 to 6 are tested. The result is true at the
        /// first hit.
        /// </summary>
        public static bool IsLineIntersectsWithCircleSequence(CircleSequence s, float radiusMultiplier, int sequenceStartOffset, int sequenceEndOffset, Vector3 p1, Vector3 p2)
        {
            if (s.Count <= sequenceStartOffset)
                return false;

            for (int i = sequenceStartOffset; i < s.Count - sequenceEndOffset; i ++)
            {
                Circle c = s[i];
                if (IsLineIntersectsWithCircle(c, radiusMultiplier, p1, p2))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Forwards both circles' centers and radii to the coordinate overload, using the same out
        /// parameters.
        /// </summary>
        public static int FindCircleCircleIntersectionsPoints(Circle c1, Circle c2, out Vector2 intersection1, out Vector2 intersection2)
        {
            return FindCircleCircleIntersectionsPoints(c1.X, c1.Y, c1.Radius, c2.X, c2.Y, c2.Radius, out intersection1,
                out intersection2);
        }

        /// <summary>
        /// Compares squared distance with the squared radius sum, so touching circles count as
        /// intersecting. Example: centers 5 apart with radii 2 and 3 give 25 &lt;= 25, so true.
        /// </summary>
        public static bool IsCirclesIntersects(float x1, float y1, float r1, float x2, float y2, float r2)
        {
            // dist^2
            float difX = x1 - x2;
            float difY = y1 - y2;
            float sumR = (r1 + r2);

            if (difX * difX + difY * difY <= sumR * sumR) return true;
            return false;
        }

        public static bool IsCirclesIntersects(Circle c1, Circle c2)
        {
            return IsCirclesIntersects(c1.X, c1.Y, c1.Radius, c2.X, c2.Y, c2.Radius);
        }

        public static bool IsCirclesSequenceIntersectsWithCircle(CircleSequence s, Circle c)
        {
            return IsCirclesSequenceIntersectsWithCircle(s, c, 0, 0);
        }

        /// <summary>
        /// Uses the same index range as the line version, and an empty range returns false.
        /// </summary>
        public static bool IsCirclesSequenceIntersectsWithCircle(CircleSequence s, Circle c, int sequenceStartOffset, int sequenceEndOffset)
        {
            if (s.Count <= sequenceStartOffset)
                return false;

            for (int i = sequenceStartOffset; i < s.Count - sequenceEndOffset; i ++)
            {
                Circle ci = s[i];
                if (IsCirclesIntersects(ci, c))
                    return true;
            }

            return false;
        }
    }
}
