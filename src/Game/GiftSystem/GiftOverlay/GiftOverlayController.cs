/*
 * Holds the gift overlay object and can switch it off. DisableIfNeeded deactivates it only when it
 * is active itself, so calling it again has no further effect.
 */
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.GiftSystem.GiftOverlay
{
    public class GiftOverlayController : SingletonEntity<GiftOverlayController>
    {
        public GameObject Overlay;

        public void DisableIfNeeded()
        {
            if (Overlay.activeSelf)
            {
                Overlay.SetActive(false);
            }
        }
    }
}
