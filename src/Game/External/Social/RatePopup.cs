/*
 * Shows the native rating request and handles the player's answer. ShowIfNeeded freezes the game
 * by setting the time scale to zero, covers the screen with an opaque image and asks Easy Mobile
 * for the dialog. ProcessRatingCallback is passed in as the dialog's callback: it restores the
 * stored time scale, logs the answer to analytics, acts on it and fades the cover out. Dialog
 * texts are filled from I2 Localization terms once, in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using EasyMobile;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Classes.Core.Events;
using Assets.Classes.Core;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.External.Analytics;
using Assets.Classes.Game.IOMain;



namespace Assets.Classes.Game.External.Social
{
    public class RatePopup : SingletonEntity<RatePopup>
    {

        /// <summary>
        /// Tells the caller whether the latest ShowIfNeeded actually requested the dialog; it is
        /// reset to false at the start of each call.
        /// </summary>
        public bool WasShowedInPreviousCall
        {
            get;
            private set;
        }
		public bool ShouldShowRatePopup
		{
			get
			{
				// Becomes false after a Refuse or Rate answer calls DisableRatingRequest.
				return !MobileNativeRatingRequest.IsRatingRequestDisabled();
			}
		}
		void SetupPopupLocalization()
        {
            // Every Android and iOS dialog string on the rating settings is set from its
            // translated term. The terms are read once, so they follow the language active when
            // Start runs.
            EasyMobile.RatingRequestSettings sett = EM_Settings.RatingRequest;

            sett.AndroidRatingDialogContent.cancelButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.CancelButton");

            sett.AndroidRatingDialogContent.feedbackButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.Feedback");

            sett.AndroidRatingDialogContent.highRatingMessage = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.HighRating");

            sett.AndroidRatingDialogContent.lowRatingMessage = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.LowRating");

            sett.AndroidRatingDialogContent.postponeButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.Postpone");

            sett.AndroidRatingDialogContent.rateButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.RateButton");

            sett.AndroidRatingDialogContent.refuseButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.RefuseButton");

            sett.AndroidRatingDialogContent.startMessage = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.StartMessage");

            sett.AndroidRatingDialogContent.title = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.Android.Title");


            sett.IosRatingDialogContent.message = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.iOS.Message");

            sett.IosRatingDialogContent.postponeButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.iOS.Postpone");

            sett.IosRatingDialogContent.rateButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.iOS.RateButton");

            sett.IosRatingDialogContent.refuseButtonText = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.iOS.RefuseButton");

            sett.IosRatingDialogContent.title = I2.Loc.LocalizationManager.GetTermTranslation("RetentionUtils.RatingRequest.iOS.Title");



        }

		float storedTimeScale;
        public Image BlackScreen;

        public void ProcessRatingCallback(MobileNativeRatingRequest.UserAction action)
        {
			// Restored before any branch, so every answer unfreezes the game.
			Time.timeScale = storedTimeScale;

            AnalyticsController.SendEvent("RatingCallback", new KeyValuePair<string, object>("Action", action));

            switch (action)
            {
                // Refuse and Rate disable further requests; Postpone leaves them enabled, so a
                // later ShowIfNeeded can ask again.
                case MobileNativeRatingRequest.UserAction.Refuse:
                    {
                        MobileNativeRatingRequest.DisableRatingRequest();
                        break;
                    }
                case MobileNativeRatingRequest.UserAction.Postpone:
                    {
                        break;
                    }
                case MobileNativeRatingRequest.UserAction.Feedback:
                    {
                        Application.OpenURL("mailto:" + EasyMobile.EM_Settings.RatingRequest.SupportEmail);
                        break;
                    }
                case MobileNativeRatingRequest.UserAction.Rate:
                    {

                        // On platforms other than iPhone and Android no store page opens, but the
                        // request is still disabled.
                        if (Application.platform == RuntimePlatform.IPhonePlayer)
                        Application.OpenURL("https://itunes.apple.com/app/clash-io/id1253027907");
                        
                        else if (Application.platform==RuntimePlatform.Android)
                        Application.OpenURL("market://details?id=com.telbetor.clashio");

                        MobileNativeRatingRequest.DisableRatingRequest();
                        break;
                    }
            }
            // SetUpdate(true) makes the 0.3 s fade run on unscaled time, so it plays even while
            // the time scale is zero. The image is disabled once it is fully transparent.
            BlackScreen.DOFade(0, 0.3f).OnComplete(() => { BlackScreen.enabled = false; }).SetUpdate(true);
        }
        public void ShowIfNeeded()
        {
            WasShowedInPreviousCall = false;
            // Nothing is requested in the editor, and the time scale is left untouched when
            // returning early.
            if (!ShouldShowRatePopup || Application.isEditor)
                return;

            WasShowedInPreviousCall = true;

			storedTimeScale = Time.timeScale;
			// Time stays frozen while the dialog is up; the matching restore is in
			// ProcessRatingCallback.
			Time.timeScale = 0;
            MobileNativeRatingRequest.RequestRating(ProcessRatingCallback);
            BlackScreen.enabled = true;
            BlackScreen.color = BlackScreen.color.WithAlpha(1);
        }
        void Start()
        {
            SetupPopupLocalization();
        }
    }
}
