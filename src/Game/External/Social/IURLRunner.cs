/*
 * Runs a social redirect as an enumerator and is told when the app pauses.
 */
using System.Collections;

namespace Assets.Classes.Game.External.Social
{
    public interface IURLRunner
    {
        IEnumerator RunURL(RedirectData rd);
        void OnAppPaused();
    }
}
