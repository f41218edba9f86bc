/*
 * Opens a redirect on iOS. For the combined type it tries the app URL first and falls back to the
 * browser if no pause shows that the app took focus.
 */
using UnityEngine;
using System.Collections;


namespace Assets.Classes.Game.External.Social.PlatformSpecific
{

    public class IOSURLRunner : IURLRunner
    {
        bool leftApp;

        public IEnumerator RunURL(RedirectData rd)
        {
            if (rd.Type == RedirectData.RedirectType.Browser)
            {
                Application.OpenURL(rd.BrowserURL);
                yield break;
            }

            if (rd.Type == RedirectData.RedirectType.App)
            {
                Application.OpenURL(rd.AppIOSURL);
                yield break;
            }

            leftApp = false;
            Application.OpenURL(rd.AppIOSURL);
            // The wait uses scaled time. If a pause reported through OnAppPaused arrives within
            // 0.8 s, the browser is skipped.
            yield return new WaitForSeconds(0.8f);
            if (leftApp)
            {
                leftApp = false;
            }
            else
            {
                Application.OpenURL(rd.BrowserURL);
            }
        }
        public void OnAppPaused()
        {
            leftApp = true;
        }
    }
}
