using Assets.Classes.Core;
using UnityEngine.UI;

namespace Assets.Classes.Game.Gfx
{
    /// <summary>
    /// Shows the blur overlay while the player is invincible.
    /// </summary>
    public class InvincebleMotionBlur : SingletonEntity<InvincebleMotionBlur>
    {
        public Image Overlay;

        public bool IsActive { get; private set; }

        public void StartMB()
        {
            IsActive = true;
            Overlay.enabled = true;
        }

        public void StopMB()
        {
            IsActive = false;
            Overlay.enabled = false;
        }
    }
}
