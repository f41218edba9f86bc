/*
 * Shares a screenshot of the current frame using Easy Mobile's native share. The localized message
 * includes the score, the game name and the store link.
 */
using System.Collections;
using UnityEngine;
using EasyMobile;
using Assets.Classes.Core;
using I2.Loc;
using Assets.Classes.Game.External.Analytics;


namespace Assets.Classes.Game.External.Social
{
    public class SocialShareController : SingletonEntity<SocialShareController>
    {
        public string ShareMessageLocalizationKey="#ShareMessage";

        public void ShareScoreAndThisFrameScreenshot(float score)
        {
            Debug.Log("ShareScoreAndThisFrameScreenshot");
            StartCoroutine(ShareScoreAndThisFrameScreenshotInternal(score));
        }
        IEnumerator ShareScoreAndThisFrameScreenshotInternal(float score)
        {
            // Waiting for the end of the frame lets the screenshot capture the fully rendered
            // frame.
            yield return new WaitForEndOfFrame();

            // Floors to two decimals rather than rounding: 12.349 becomes 1234.9, is floored to
            // 1234, and ends as 12.34.
            double roundedScore = System.Math.Floor(score * 100) / 100;
            string gameName = LocalizationManager.GetTermTranslation("#GameName");
            string link = SingletonEntity<SocialRedirect>.Instance.GetAppStoreUrlForCurrentPlatform();
            Texture2D texture = MobileNativeShare.CaptureScreenshot();
            // The message term is looked up with the rounded score, game name and store link
            // passed as extra arguments.
            string message = LocalizationManager.GetTermTranslation(ShareMessageLocalizationKey, roundedScore, gameName, link);
            MobileNativeShare.ShareTexture2D(texture, "screenshot", message); 
        }
    }

}
