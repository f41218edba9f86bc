/*
 * Opens a redirect on Android, choosing the app or browser URL according to the redirect type.
 */
using System.Collections;
using UnityEngine;


namespace Assets.Classes.Game.External.Social.PlatformSpecific
{
    public class AndroidURLRunner : IURLRunner
    {
        public IEnumerator RunURL(RedirectData rd)
        {
            
            
            if (rd.Type == RedirectData.RedirectType.Browser)
            {
                Application.OpenURL(rd.BrowserURL);
                yield break;
            }


            if (rd.Type == RedirectData.RedirectType.App)
            {
                Application.OpenURL(rd.AppAndroidURL);
                yield break;
            }

            // For AppAndBrowser the installed-package check picks the target up front, so no pause
            // tracking is needed and OnAppPaused does nothing.
            if (AndroidAppPackageChecker.CheckPackageAppIsPresent(rd.AppAndroidCheckPackage))
            {
                Application.OpenURL(rd.AppAndroidURL);
            }
            else
            {
                Application.OpenURL(rd.BrowserURL);
            }
        }
        public void OnAppPaused()
        {

        }
    }
}
