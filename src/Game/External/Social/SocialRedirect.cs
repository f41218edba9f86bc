/*
 * Opens social and store pages. RedirectData describes a target as a browser URL, platform app
 * URLs and an Android package to check. SocialRedirect picks a platform URL runner in Awake and
 * runs the chosen redirect as a coroutine on it. Application pauses are forwarded to the runner,
 * which lets the iOS runner tell whether an app opened.
 */
using UnityEngine;
using Assets.Classes.Core;
using Assets.Classes.Game.External.Analytics;
using Assets.Classes.Game.External.Social.PlatformSpecific;


namespace Assets.Classes.Game.External.Social
{
    [System.Serializable]
    public class RedirectData
    {
        public enum RedirectType
        {
            Browser,
            App,
            AppAndBrowser
        }

        /// <summary>
        /// Defaults to the combined mode, where the runner tries the app and falls back to the
        /// browser.
        /// </summary>
        public RedirectType Type= RedirectType.AppAndBrowser;
        public string BrowserURL, AppIOSURL, AppAndroidURL, AppAndroidCheckPackage;
    }

    public class SocialRedirect : SingletonEntity<SocialRedirect>
    {

        public RedirectData FacebookRedirerect;
        public RedirectData TwitterRedirect;
        public RedirectData RatingPageRedirect;
		public RedirectData InstagramPageredirect;

        public IURLRunner UrlRunner
        {
            get;private set;
        }

        public string GetAppStoreUrlForCurrentPlatform()
        {
            // Returns the same fixed store address on every platform.
            return @"https://play.google.com/store/apps/details?id=com.telbetor.clashio";
        }

        public RedirectData GetRedirectDataByRedirectType (SocialRedirectType t)
        {
            switch (t)
            {
                case SocialRedirectType.Facebook:
                    return FacebookRedirerect;
                case SocialRedirectType.Twitter:
                    return TwitterRedirect;
                case SocialRedirectType.RatingPage:
                    return RatingPageRedirect;
            }
            // Types without a case here yield null, which Redirect(SocialRedirectType) logs as an
            // error instead of running.
            return null;
        }
       
        public void Redirect(RedirectData d)
        {
            StartCoroutine(UrlRunner.RunURL(d));
        }
		public void Redirect (SocialRedirectType type)
		{
			RedirectData d = GetRedirectDataByRedirectType(type);
			if (d != null)
                StartCoroutine(UrlRunner.RunURL(d));
			else
                Debug.LogError("Redirect->" + type + ": data not found!");
		}

        void Awake()
        {
            // Checked in order, editor first and then iPhone; any other platform gets the Android
            // runner.
            if (Application.isEditor)
                UrlRunner = new EditorURLRunner();
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                UrlRunner = new IOSURLRunner();
            else
                UrlRunner = new AndroidURLRunner();
        }
        void OnApplicationPause()
        {
            // Only the iOS runner acts on this; the other runners ignore it.
            UrlRunner.OnAppPaused();
        }
    }

}
