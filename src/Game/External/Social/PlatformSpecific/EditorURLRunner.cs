/*
 * In the editor every redirect opens the browser URL, whatever its type, and then waits until the
 * end of the frame.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Classes.Game.External.Social.PlatformSpecific
{
    public class EditorURLRunner : IURLRunner
    {
        public IEnumerator RunURL(RedirectData rd)
        {
            Application.OpenURL(rd.BrowserURL);
            yield return new WaitForEndOfFrame();
        }
        public void OnAppPaused()
        {

        }
    }
}
