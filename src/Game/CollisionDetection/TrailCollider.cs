/*
 * Represents a unit's trail as a chain of equal circles dropped along the unit's path, for use in
 * collision tests. Start copies the trail's collider radius into the sequence; circles added
 * before Start get a radius of 0. Each Update appends a circle at the unit's position once it is
 * far enough from the last one. Reset empties the chain.
 */
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.CollisionDetection
{
    public class TrailCollider
    {
        private Circle lastCircle;

        public TrailCollider(UnitTrail trail)
        {
            InitializeTrail(trail);
            InitializeCirclesSequence();
        }

        public UnitTrail Trail { get; private set; }

        private void InitializeTrail(UnitTrail trail)
        {
            Trail = trail;
        }

        public CircleSequence CirclesSequence { get; private set; }

        /// <summary>
        /// Compares squared x/y distance with 1.7 times the squared radius. With radius 0.2 the
        /// threshold is 0.068, so a new circle comes after about 0.261 units of travel.
        /// </summary>
        private bool ShouldAddNewCircle(Vector3 lastLinePoint)
        {
            if (lastCircle == null) return true;

            float sqrDistance = (lastLinePoint - new Vector3(lastCircle.X, lastCircle.Y, lastLinePoint.z)).sqrMagnitude;
            return sqrDistance > (CirclesSequence.CircleRadius * CirclesSequence.CircleRadius)*1.7f;
        }

        private void AddNewCircle(Vector3 lastLinePoint)
        {
            lastCircle = CirclesSequence.AddCircleAtPoint(lastLinePoint.x, lastLinePoint.y);
        }

        private void UpdateCirclesSequence()
        {
            Vector3 point = Trail.TargetUnit.transform.position;
            if (ShouldAddNewCircle(point))
            {
                AddNewCircle(point);
            }
        }

        private void InitializeCirclesSequence()
        {
            CirclesSequence = new CircleSequence();
        }

        /// <summary>
        /// startOffset skips the oldest circles and endOffset the newest, because new circles are
        /// appended at the end.
        /// </summary>
        public bool IsIntersectsWithCircle(Circle c, int startOffset, int endOffset)
        {
            return CirclesIntersection.IsCirclesSequenceIntersectsWithCircle(CirclesSequence, c, startOffset, endOffset);
        }

        public bool IsIntersectsWithCircle(Circle c)
        {
            return IsIntersectsWithCircle(c, 0, 0);
        }

        public void Update()
        {
            UpdateCirclesSequence();
        }

        /// <summary>
        /// Clearing lastCircle makes the next Update add a circle at once.
        /// </summary>
        public void Reset()
        {
            CirclesSequence.Clear();
            lastCircle = null;
        }

        public void Start()
        {
            CirclesSequence.CircleRadius = Trail.ColliderRadius;
        }

        public void DrawGizmos(float z)
        {
            foreach (Circle c in CirclesSequence)
            {
                c.DrawGizmos(z);
            }
        }
    }
}
