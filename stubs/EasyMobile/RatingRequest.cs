// Stand-in for EasyMobile's rating request (EM_Settings.RatingRequest with its dialog texts, and
// MobileNativeRatingRequest): there is no native rating dialog here. A request is logged and its callback
// kept until the user answers; DisableRatingRequest is kept in PlayerPrefs and stops later requests.
// Test hooks: MobileNativeRatingRequest.AnswerRatingRequest(UserAction) (the user answers the pending
// dialog), MobileNativeRatingRequest.IsRatingRequestDisabled().
using System;
using UnityEngine;

namespace EasyMobile
{
    public static class EM_Settings
    {
        static readonly RatingRequestSettings ratingRequest = new RatingRequestSettings();

        public static RatingRequestSettings RatingRequest
        {
            get { return ratingRequest; }
        }
    }

    public class RatingRequestSettings
    {
        readonly RatingDialogContent androidRatingDialogContent = new RatingDialogContent();
        readonly IosRatingDialogContent iosRatingDialogContent = new IosRatingDialogContent();

        public RatingDialogContent AndroidRatingDialogContent
        {
            get { return androidRatingDialogContent; }
        }

        public IosRatingDialogContent IosRatingDialogContent
        {
            get { return iosRatingDialogContent; }
        }

        public string SupportEmail = string.Empty;
    }

    public class RatingDialogContent
    {
        public string title;
        public string startMessage;
        public string highRatingMessage;
        public string lowRatingMessage;
        public string postponeButtonText;
        public string refuseButtonText;
        public string rateButtonText;
        public string cancelButtonText;
        public string feedbackButtonText;
    }

    public class IosRatingDialogContent
    {
        public string title;
        public string message;
        public string postponeButtonText;
        public string refuseButtonText;
        public string rateButtonText;
    }

    public static class MobileNativeRatingRequest
    {
        public enum UserAction
        {
            Refuse,
            Postpone,
            Feedback,
            Rate
        }

        const string DisabledKey = "EM_RATING_REQUEST_DISABLED";

        static Action<UserAction> pendingCallback;

        public static void RequestRating(Action<UserAction> callback = null)
        {
            if (IsRatingRequestDisabled())
            {
                Debug.Log("MobileNativeRatingRequest: rating request disabled, no dialog");
                return;
            }
            Debug.Log("MobileNativeRatingRequest: rating dialog requested");
            pendingCallback = callback;
        }

        public static void AnswerRatingRequest(UserAction action)
        {
            Action<UserAction> callback = pendingCallback;
            pendingCallback = null;
            Debug.Log("MobileNativeRatingRequest: user answered " + action);
            if (callback != null)
            {
                callback(action);
            }
        }

        public static void DisableRatingRequest()
        {
            PlayerPrefs.SetInt(DisabledKey, 1);
            PlayerPrefs.Save();
            Debug.Log("MobileNativeRatingRequest: rating request disabled");
        }

        public static bool IsRatingRequestDisabled()
        {
            return PlayerPrefs.GetInt(DisabledKey, 0) == 1;
        }
    }
}
