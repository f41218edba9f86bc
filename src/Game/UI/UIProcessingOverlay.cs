/*
 * Activates and deactivates the assigned overlay object on request; repeated calls are not
 * counted.
 */
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.UI
{
    public class UIProcessingOverlay : SingletonEntity<UIProcessingOverlay>
    {
        public GameObject Overlay;

        public void Show()
        {
            Overlay.SetActive(true);
        }

        public void Hide()
        {
            Overlay.SetActive(false);
        }
    }
}
