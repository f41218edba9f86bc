/*
 * Turns an assigned UI Image overlay on and off through StartMB and StopMB; nothing is animated
 * here.
 */
using Assets.Classes.Core;
using UnityEngine.UI;

namespace Assets.Classes.Game.Gfx
{
    public class InvincebleMotionBlur : SingletonEntity<InvincebleMotionBlur>
    {
        public Image Overlay;

        public void StartMB()
        {
            Overlay.enabled = true;
        }

        public void StopMB()
        {
            Overlay.enabled = false;
        }
    }
}
