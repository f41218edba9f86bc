/*
 * A circle with center X, Y and a radius, used as the basic shape in collision tests. The
 * parameterless constructor leaves all three at zero.
 */
using Assets.Classes.Foundation.Classes;
using UnityEngine;

namespace Assets.Classes.Game.CollisionDetection
{
    public class Circle
    {
        public Circle()
        {
            
        }

        public Circle(float x, float y, float radius)
        {
            X = x;
            Y = y;
            Radius = radius;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Radius { get; set; }

       
        public void DrawGizmos(float z)
        {
            
        }
    }
}
