/*
 * Averages frames per second between StartCounter and StopCounterAndGetAverageFPS using unscaled
 * time, so the time scale does not skew the result. Stopping before any time is counted returns 0.
 */
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.Utils
{
    public class AverageFPSCounter : SingletonEntity<AverageFPSCounter>
    {
        private bool isCounting;
        private int frames;
        private float time;

        public void StartCounter()
        {
            isCounting = true;
            frames = 0;
            time = 0f;
        }

        public int StopCounterAndGetAverageFPS()
        {
            isCounting = false;
            if (time <= 0f)
            {
                return 0;
            }
            // Example: 90 frames over 1.5 s give 60.
            return Mathf.RoundToInt(frames / time);
        }

        private void Update()
        {
            if (!isCounting)
            {
                return;
            }
            frames++;
            time += Time.unscaledDeltaTime;
        }
    }
}
