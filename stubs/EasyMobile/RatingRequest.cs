// Stand-in for EasyMobile's rating request (EM_Settings.RatingRequest and MobileNativeRatingRequest): there
// is no native rating dialog here, so a request is logged and its callback kept until the user's answer comes
// in; DisableRatingRequest is kept in PlayerPrefs.
// Host or test hook: MobileNativeRatingRequest.AnswerRatingDialog(UserAction).
using System;
using UnityEngine;

namespace EasyMobile
{
    public static class EM_Settings
    {
        public static RatingRequestSettings RatingRequest { get; } = new RatingRequestSettings();
    }

    public class RatingRequestSettings
    {
        public RatingDialogContent AndroidRatingDialogContent { get; } = new RatingDialogContent();

        public IosRatingDialogContent IosRatingDialogContent { get; } = new IosRatingDialogContent();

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

        public static void AnswerRatingDialog(UserAction action)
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
            Debug.Log("MobileNativeRatingRequest: rating request disabled");
        }

        public static bool IsRatingRequestDisabled()
        {
            return PlayerPrefs.GetInt(DisabledKey) == 1;
        }
    }
}
