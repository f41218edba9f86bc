/*
 * Decides when to plan return-reminder notifications, keeping a registered flag in IOGameData's
 * database. Start replans on every launch once the flag is set.
 * ProcessInitialNotificationPlanningIfNeeded does the first planning once enough games have been
 * played.
 */
using System.Collections;
using Assets.Classes.Core;
using Assets.Classes.Game.IOMain;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Classes.Game.External.Social
{
    public class BringBackNotifications : SingletonEntity<BringBackNotifications>
    {
        public Image BlackScreen;
        public int DaysDelay=7;
        public int RegisterGameNumber=5;

        public bool IsNotificationRegistered
        {
            get
            {
                // A missing key is written as false, so the first read also creates the entry.
                if (!IOGameData.Database.ContainsKey("BringBackNotifications"))
                {
                    IsNotificationRegistered = false;
                    return false;
                }
                    
                return IOGameData.Database.GetBool("BringBackNotifications");
            }
            set
            {
                IOGameData.Database.SetBool("BringBackNotifications", value);
            }

        }

        public void ProcessNotificationPlanning()
        {
            StartCoroutine(ProcessNotificationPlanningInternal());
        }
        IEnumerator ProcessNotificationPlanningInternal()
        {
            yield return null;
        }
        public bool ProcessInitialNotificationPlanningIfNeeded()
        {

            if (Application.platform == RuntimePlatform.Android)
            return false;

            // With the default threshold of 5, having 5 games played, not yet registered and one
            // game this session, it plans and returns true. A launch with no game played this
            // session returns false. This method does not set the registered flag itself.
            if (IOGameData.GamesPlayed >= RegisterGameNumber &&
                !IsNotificationRegistered && IOGameData.GamesPlayedInThisSession!=0
            )
            {
                ProcessNotificationPlanning();
                return true;
            }
            return false;
        }

        void Start()
        {
            if (IsNotificationRegistered)
            {
                ProcessNotificationPlanning();
            }
        }
    }
}
