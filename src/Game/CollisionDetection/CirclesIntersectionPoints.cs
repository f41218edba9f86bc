using UnityEngine;

namespace Assets.Classes.Game.CollisionDetection
{
    public static partial class CirclesIntersection
    {
        /// <summary>
        /// Returns 0 when the circles are apart, one lies inside the other or they coincide (both
        /// points zero), 1 when they touch (both points the touching point), 2 when they cross.
        /// </summary>
        public static int FindCircleCircleIntersectionsPoints(float x1, float y1, float r1, float x2, float y2, float r2, out Vector2 intersection1, out Vector2 intersection2)
        {
            intersection1 = Vector2.zero;
            intersection2 = Vector2.zero;

            float difX = x2 - x1;
            float difY = y2 - y1;
            float distance = Mathf.Sqrt(difX * difX + difY * difY);

            if (distance > r1 + r2 || distance < Mathf.Abs(r1 - r2) || distance == 0) return 0;

            // a: distance from the first centre to the chord, h: half the chord.
            float a = (r1 * r1 - r2 * r2 + distance * distance) / (2 * distance);
            float hSquared = r1 * r1 - a * a;

            float chordX = x1 + difX * a / distance;
            float chordY = y1 + difY * a / distance;

            if (hSquared <= 0)
            {
                intersection1 = new Vector2(chordX, chordY);
                intersection2 = intersection1;
                return 1;
            }

            float h = Mathf.Sqrt(hSquared);
            intersection1 = new Vector2(chordX + h * difY / distance, chordY - h * difX / distance);
            intersection2 = new Vector2(chordX - h * difY / distance, chordY + h * difX / distance);
            return 2;
        }
    }
}
