using System.Collections;
using UnityEngine;

namespace Assets.Classes.Game.Utils
{
    public static class CoroutineUtil
    {
        /// <summary>
        /// Waits on the real clock, so it ends while Time.timeScale is 0.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float time)
        {
            float end = Time.realtimeSinceStartup + time;
            while (Time.realtimeSinceStartup < end)
            {
                yield return null;
            }
        }
    }
}
