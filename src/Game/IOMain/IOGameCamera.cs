using Assets.Classes.Core;
using Assets.Classes.Game.Units;
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Game.IOMain
{
    public class IOGameCamera : RoseCameraImplementation<IOGameCamera>
    {
        public float FollowSpeed = 10f;

        public Unit CurrentFollowUnit { get; private set; }

        public void SetCurrentFollowUnit(Unit unit, bool immediately)
        {
            CurrentFollowUnit = unit;

            if (immediately)
            {
                transform.position = GetFollowPosition();
                InvalidateViewport();
            }
        }

        /// <summary>
        /// A running zoom animation is replaced, so that it does not undo this size.
        /// </summary>
        public void SetZoom(float size)
        {
            Zoom(size, 0f, Ease.Linear, null);
            OrthographicSize = size;
            InvalidateViewport();
        }

        public void StartZoomAnimation(float size, float time, Ease ease)
        {
            Zoom(size, time, ease, null);
        }

        Vector3 GetFollowPosition()
        {
            Vector3 target = CurrentFollowUnit.transform.position;
            target.z = transform.position.z;

            return target;
        }

        /// <summary>
        /// After the units have moved; a destroyed unit is no longer followed.
        /// </summary>
        void LateUpdate()
        {
            if (CurrentFollowUnit != null)
            {
                transform.position = Vector3.Lerp(transform.position, GetFollowPosition(), FollowSpeed * Time.deltaTime);
            }
        }
    }
}
