/*
 * Shows a localized notification for ShowTime seconds, looking up the term id through I2
 * Localization.
 */
using Assets.Classes.Core;
using I2.Loc;
using UnityEngine.UI;

namespace Assets.Classes.Game.UI.Notifications
{
    public class NotificationController : SingletonEntity<NotificationController>
    {
        public Text Text;
        public float ShowTime = 2f;

        public void ShowPredefinedNotification(string id)
        {
            Text.text = LocalizationManager.GetTermTranslation(id);
            Text.gameObject.SetActive(true);

            // Cancelling first means a new notification resets the timer instead of being hidden
            // by the previous one's pending call.
            CancelInvoke("HideNotification");
            Invoke("HideNotification", ShowTime);
        }

        void HideNotification()
        {
            Text.gameObject.SetActive(false);
        }
    }
}
