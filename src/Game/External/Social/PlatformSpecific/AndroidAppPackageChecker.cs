using UnityEngine;

namespace Assets.Classes.Game.External.Social.PlatformSpecific
{
    public static class AndroidAppPackageChecker
    {
        /// <summary>
        /// Asks the package manager for the package's launch intent; without a current activity the
        /// answer is false.
        /// </summary>
        public static bool CheckPackageAppIsPresent(string package)
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                if (activity == null)
                    return false;

                AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
                AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", package);
                return launchIntent != null;
            }
        }
    }
}
