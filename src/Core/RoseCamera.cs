/*
 * Wraps a Unity camera as a scene-wide singleton and converts between world Y positions and
 * offsets from the top or bottom edge of the orthographic view.
 * CameraExtensions.OrthographicBounds derives the visible rectangle from the orthographic size and
 * the screen aspect. Update only flags the cached Viewport as stale when the camera moves or
 * zooms, and the Viewport getter recomputes it lazily on the next read. Zoom tweens the
 * orthographic size with DOTween and replaces any running zoom tween, while IsZooming reports
 * whether one is active. RoseCameraImplementation lets a subclass read the shared instance typed
 * as itself.
 */
using System;
using Assets.Classes.Core;
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Core
{
    public class RoseCamera : SingletonEntity<RoseCamera>
    {
        public Camera Camera;

        public Vector3 GetPositionFromTopOfScreen(float x, float yOffsetFromTopOfScreen, float z)
        {
            Bounds cameraBounds = Camera.OrthographicBounds();

            // The top edge is center.y + extents.y. For example, with the camera at y=0 and
            // orthographicSize 5, the top is 5, so an offset of -1 gives y=4.
            return new Vector3(x, (cameraBounds.center.y + cameraBounds.extents.y) + yOffsetFromTopOfScreen, z);
        }

        public float GetOffsetFromBottomOfScreen(float worldYPosition)
        {
            Bounds cameraBounds = Camera.OrthographicBounds();
            // The bottom edge is center.y - extents.y. With the camera at y=2 and size 5 the
            // bottom is -3, so a world y of 1 returns 4.
            float bottomWorldY = (cameraBounds.center.y - cameraBounds.extents.y);
            return worldYPosition - bottomWorldY;
        }

        public Vector3 GetPositionFromBottomOfScreen(float x, float yOffsetFromBottomOfScreen, float z)
        {
            Bounds cameraBounds = Camera.OrthographicBounds();

            return new Vector3(x, (cameraBounds.center.y - cameraBounds.extents.y) + yOffsetFromBottomOfScreen, z);
        }

        public float GetYPositionFromBottomOfScreen(float yOffsetFromBottomOfScreen)
        {
            return GetPositionFromBottomOfScreen(0, yOffsetFromBottomOfScreen, 0).y;
        }

        public Color GetBackgroundColor()
        {
            return Camera.backgroundColor;
        }

        public void SetBackgroundColor(Color color)
        {
            Camera.backgroundColor = color;
        }

        private Bounds lastViewport;
        private bool isViewportChanged;

        public Bounds Viewport
        {
            get
            {
                // The bounds are recomputed only when Update has flagged a move or zoom since the
                // last read; otherwise the cached value is returned.
                if (isViewportChanged)
                {
                    InvalidateViewport();
                }

                return lastViewport;
            }
        }

        /// <summary>
        /// Recomputes the bounds immediately and clears the flag. A caller that moves the camera
        /// can use this to get correct bounds before the next Update notices the change.
        /// </summary>
        public void InvalidateViewport()
        {
            lastViewport = Camera.OrthographicBounds();
            isViewportChanged = false;
        }

        public float OrthographicSize
        {
            get { return Camera.orthographicSize; }
            set { Camera.orthographicSize = value; }
        }

        public bool IsZooming { get; private set; }

        private Tweener currentZoomingTweener;

        public void Zoom(float newOrthographicSize, float time, Ease ease, Action onComplete)
        {
            // Killing the previous tween keeps two tweens from writing the size at once. By
            // default Kill does not complete the tween, so the earlier onComplete callback is
            // dropped.
            if (currentZoomingTweener != null)
            {
                currentZoomingTweener.Kill();
                currentZoomingTweener = null;
            }

            IsZooming = true;

            // The tween reads and writes through OrthographicSize, so every step lands on
            // Camera.orthographicSize.
            currentZoomingTweener = DOTween
                .To(() => OrthographicSize, value => OrthographicSize = value, newOrthographicSize, time)
                .SetEase(ease)
                .OnComplete(() =>
                {
                    IsZooming = false;
                    currentZoomingTweener = null;
                    if (onComplete != null) onComplete();
                });
        }
        public Vector3 LastFramePosition { get; private set; }
        public float LastFrameZoom { get; private set; }

        protected virtual void Update()
        {
            if (LastFramePosition != transform.position)
            {
                LastFramePosition = transform.position;
                isViewportChanged = true;
            }

            // Zoom drift of 0.1 or less is ignored. Going from 5.0 to 5.05 sets no flag; reaching
            // 5.12 flags the viewport and stores 5.12 as the new reference.
            if (Math.Abs(LastFrameZoom - Camera.orthographicSize) > 0.1f)
            {
                LastFrameZoom = Camera.orthographicSize;
                isViewportChanged = true;
            }
        }

        protected virtual void Awake()
        {
            // When no camera is assigned in the inspector, this falls back to the scene's main
            // camera.
            if (Camera == null)
            {
                Camera = Camera.main;
            }

            LastFramePosition = transform.position;
            LastFrameZoom = Camera.orthographicSize;

            // Priming the cache makes Viewport valid before the first Update runs.
            InvalidateViewport();
        }
    }

    public abstract class RoseCameraImplementation<T> : RoseCamera where T : RoseCamera
    {
        /// <summary>
        /// The cache is static per closed generic type, so each T keeps its own.
        /// </summary>
        private static T implementationInstance;

        protected RoseCameraImplementation()
        {
        }

        public static T ImplementationInstance
        {
            get
            {
                T result = implementationInstance;
                if (ReferenceEquals(result, null))
                {
                    // If the singleton is not a T, the cast yields null. That null is stored but
                    // fails the check again, so the lookup repeats on the next read.
                    result = SingletonEntity<RoseCamera>.Instance as T;
                    implementationInstance = result;
                }

                return result;
            }
        }
    }

    public static class CameraExtensions
    {
        public static Bounds OrthographicBounds(this Camera camera)
        {
            // The width is the height times the screen aspect. At 1920x1080 with size 5, the
            // height is 10 and the width is about 17.78; the depth is 0.
            float screenAspect = (float)Screen.width / (float)Screen.height;
            float cameraHeight = camera.orthographicSize * 2;
            Bounds bounds = new Bounds(
                camera.transform.position,
                new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
            return bounds;
        }
    }
}
