/*
 * An ordered list of circles that share one radius. Changing CircleRadius affects only circles
 * added after the change.
 */
using System.Collections.Generic;

namespace Assets.Classes.Game.CollisionDetection
{
    public class CircleSequence : List<Circle>
    {
        public CircleSequence()
        {
            
        }

        public float CircleRadius { get; set; }

        public Circle AddCircleAtPoint(float x, float y)
        {
            Circle circle = new Circle(x, y, CircleRadius);
            Add(circle);
            return circle;
        }
    }
}
