/*
 * Clears a trail renderer's drawn trail by setting its time to zero for one frame in a coroutine
 * on the given behaviour, then restoring the saved time.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Classes.Foundation.Extensions
{
    public static class TrailRendererExtensions
    {
        public static void Reset(this TrailRenderer trail, MonoBehaviour instance)
        {
            instance.StartCoroutine(ResetTrail(trail));
        }

        private static IEnumerator ResetTrail(TrailRenderer trail)
        {
            float trailTime = trail.time;
            trail.time = 0;
            yield return new WaitForEndOfFrame();

            trail.time = trailTime;
        }
    }
}
