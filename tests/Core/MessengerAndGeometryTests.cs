/*
 * Exercises the string-keyed GameMessenger with typed and untyped listeners, and the geometry in
 * CirclesIntersection: how many points two circles share and where they are, and line or circle
 * tests against chosen ranges of a CircleSequence.
 */
using System;
using Assets.Classes.Core.Events;
using Assets.Classes.Game.CollisionDetection;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    public class MessengerAndGeometryTests
    {
        [Fact]
        public void TypedBroadcastReachesListenerUntilRemoved()
        {
            int received = 0;
            int plain = 0;
            Action<int> onScore = value => received += value;
            Action onPing = () => plain++;
            GameMessenger.AddListener("TestScore", onScore);
            GameMessenger.AddListener("TestPing", onPing);

            GameMessenger.Broadcast("TestScore", 5);
            GameMessenger.Broadcast("TestPing");
            // After removal the broadcast of 7 reaches no listener, so received stays at 5.
            GameMessenger.RemoveListener("TestScore", onScore);
            GameMessenger.Broadcast("TestScore", 7);

            Assert.Equal(5, received);
            Assert.Equal(1, plain);
            // The test expects the messenger to have placed a MessengerHelper in the scene.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MessengerHelper>());
        }

        [Fact]
        public void CircleIntersectionPoints()
        {
            Vector2 a;
            Vector2 b;

            // Unit circles centred at x 0 and x 1 meet at x 0.5 and y ±sqrt(1 - 0.25) ≈ ±0.866,
            // and the two points mirror each other in y.
            Assert.Equal(2, CirclesIntersection.FindCircleCircleIntersectionsPoints(new Circle(0, 0, 1), new Circle(1, 0, 1), out a, out b));
            Assert.Equal(0.5f, a.x, 4);
            Assert.Equal(Mathf.Sqrt(0.75f), Math.Abs(a.y), 4);
            Assert.Equal(-a.y, b.y, 4);

            // Centres 2 apart with radii 1 touch at the single point (1, 0), which is returned in
            // both outputs.
            Assert.Equal(1, CirclesIntersection.FindCircleCircleIntersectionsPoints(0, 0, 1, 2, 0, 1, out a, out b));
            Assert.Equal(new Vector2(1, 0), a);
            Assert.Equal(a, b);

            // Centres 3 apart exceed the radius sum of 2, so there is no shared point.
            Assert.Equal(0, CirclesIntersection.FindCircleCircleIntersectionsPoints(0, 0, 1, 3, 0, 1, out a, out b));
        }

        [Fact]
        public void SequenceIntersectionsSkipTheOffsetCircles()
        {
            // Three radius-1 circles centred at (0, 2), (0, 1) and (0, 4), kept in the order they
            // are added.
            CircleSequence trail = new CircleSequence { CircleRadius = 1 };
            trail.AddCircleAtPoint(0, 2);
            trail.AddCircleAtPoint(0, 1);
            trail.AddCircleAtPoint(0, 4);
            // The head reaches (0, 4) at distance 3 ≤ 1 + 2, but not (0, 2) at about 3.6 or (0, 1)
            // at about 4.24.
            Circle head = new Circle(3, 4, 2);

            // The x axis touches only the middle circle, the head only the last one.
            Assert.True(CirclesIntersection.IsLineIntersectsWithCircleSequence(trail, 1, 1, 1, Vector3.zero, Vector3.right));
            Assert.False(CirclesIntersection.IsLineIntersectsWithCircleSequence(trail, 1, 0, 2, Vector3.zero, Vector3.right));
            // A zero-length direction counts as no intersection, even when it starts at the
            // circle's centre.
            Assert.False(CirclesIntersection.IsLineIntersectsWithCircle(0, 0, 1, Vector3.zero, Vector3.zero));
            Assert.True(CirclesIntersection.IsCirclesSequenceIntersectsWithCircle(trail, head, 2, 0));
            Assert.False(CirclesIntersection.IsCirclesSequenceIntersectsWithCircle(trail, head, 0, 1));
        }
    }
}
