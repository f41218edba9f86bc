// Stand-in for EasyMobile's AdManager: no ad is ready unless the host or a test says so; a shown ad completes
// on the next frame. Removed ads are kept in PlayerPrefs. Banners are only logged.
// Test hooks: AdManager.SetInterstitialAdReady(bool), AdManager.SetRewardedAdReady(bool).
using System;
using DG.Tweening;
using UnityEngine;

namespace EasyMobile
{
    /// <summary>
    /// Each ad network enum here has only None, and BannerAdPosition only Bottom, where EasyMobile
    /// lists the real networks and several banner positions.
    /// </summary>
    public enum InterstitialAdNetwork
    {
        None
    }

    public enum RewardedAdNetwork
    {
        None
    }

    public enum BannerAdPosition
    {
        Bottom
    }

    public sealed class AdLocation
    {
        /// <summary>
        /// Only Default exists here; EasyMobile's AdLocation also offers named locations.
        /// </summary>
        public static readonly AdLocation Default = new AdLocation();

        AdLocation()
        {
        }
    }

    public static class AdManager
    {
        const string AdRemovedKey = "EM_REMOVE_ADS";

        static bool interstitialAdReady;
        static bool rewardedAdReady;

        public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;
        public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;

        public static void SetInterstitialAdReady(bool ready)
        {
            interstitialAdReady = ready;
        }

        public static void SetRewardedAdReady(bool ready)
        {
            rewardedAdReady = ready;
        }

        public static void ShowBannerAd(BannerAdPosition position)
        {
            if (IsAdRemoved())
            {
                Debug.Log("AdManager: banner ad not shown, ads were removed");
                return;
            }
            Debug.Log("AdManager: banner ad shown at " + position);
        }

        public static void HideBannerAd()
        {
            Debug.Log("AdManager: banner ad hidden");
        }

        public static bool IsInterstitialAdReady()
        {
            return interstitialAdReady && !IsAdRemoved();
        }

        public static void ShowInterstitialAd()
        {
            if (!IsInterstitialAdReady())
            {
                Debug.Log("AdManager: interstitial ad not shown, none is ready");
                return;
            }
            interstitialAdReady = false;
            Debug.Log("AdManager: interstitial ad shown");
            DOVirtual.DelayedCall(0, () =>
            {
                if (InterstitialAdCompleted != null)
                {
                    InterstitialAdCompleted(InterstitialAdNetwork.None, AdLocation.Default);
                }
            });
        }

        public static bool IsRewardedAdReady()
        {
            return rewardedAdReady;
        }

        public static void ShowRewardedAd()
        {
            if (!IsRewardedAdReady())
            {
                Debug.Log("AdManager: rewarded ad not shown, none is ready");
                return;
            }
            rewardedAdReady = false;
            Debug.Log("AdManager: rewarded ad shown");
            // A shown rewarded ad always completes here; EasyMobile can also report it skipped,
            // through RewardedAdSkipped, which this class lacks.
            DOVirtual.DelayedCall(0, () =>
            {
                if (RewardedAdCompleted != null)
                {
                    RewardedAdCompleted(RewardedAdNetwork.None, AdLocation.Default);
                }
            });
        }

        public static void RemoveAds()
        {
            PlayerPrefs.SetInt(AdRemovedKey, 1);
            Debug.Log("AdManager: ads removed");
            HideBannerAd();
        }

        public static bool IsAdRemoved()
        {
            return PlayerPrefs.GetInt(AdRemovedKey) == 1;
        }
    }
}
