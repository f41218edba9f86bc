/*
 * Checks RoseCamera's screen-edge helpers, its tweened zoom that ends with a callback and a larger
 * viewport, and its cached viewport that holds through a small size change until invalidated.
 */
using Assets.Classes.Core;
using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Core.Tests
{
    public class CameraTests
    {
        private static RoseCamera CreateCamera()
        {
            GameObject go = new GameObject("Camera");
            // The object stays inactive until both components are wired, so RoseCamera's
            // activation-time setup already sees its Camera assigned.
            go.SetActive(false);
            Camera camera = go.AddComponent<Camera>();
            camera.orthographicSize = 5;
            RoseCamera rose = go.AddComponent<RoseCamera>();
            rose.Camera = camera;
            go.SetActive(true);
            return rose;
        }

        [Fact]
        public void EdgesFollowTheZoom()
        {
            RoseCamera rose = CreateCamera();
            bool completed = false;

            // With orthographic size 5 the top edge is y 5, so -1 from it gives 4; the bottom edge
            // is -5, and y -3 lies 2 above it.
            Assert.Equal(4, rose.GetPositionFromTopOfScreen(0, -1, 0).y, 4);
            Assert.Equal(2, rose.GetOffsetFromBottomOfScreen(-3), 4);

            rose.Zoom(10, 0.5f, Ease.Linear, () => completed = true);
            EngineHost.RunFrames(5);
            Assert.True(rose.IsZooming);
            Assert.InRange(rose.OrthographicSize, 5.01f, 9.99f);

            EngineHost.RunFrames(60);
            Assert.True(completed);
            Assert.False(rose.IsZooming);
            // At size 10 the bottom edge is y -10 and the viewport height is twice the size, 20.
            Assert.Equal(-10, rose.GetYPositionFromBottomOfScreen(0), 4);
            Assert.Equal(20, rose.Viewport.size.y, 4);
            Object.Destroy(rose.gameObject);
        }

        [Fact]
        public void SmallZoomKeepsCachedViewport()
        {
            RoseCamera rose = CreateCamera();
            EngineHost.RunFrame();

            rose.OrthographicSize = 5.05f;
            EngineHost.RunFrame();
            // A 0.05 change keeps the cached height of 10; only InvalidateViewport recomputes it
            // as 2 × 5.05 = 10.1.
            Assert.Equal(10, rose.Viewport.size.y, 4);

            rose.InvalidateViewport();
            Assert.Equal(10.1f, rose.Viewport.size.y, 4);
            Object.Destroy(rose.gameObject);
        }
    }
}
