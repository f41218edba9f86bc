/*
 * Implements the ads provider interface for device builds. Banner, interstitial, rewarded video
 * and ad-removal calls go to the Easy Mobile AdManager, while cross-promotion interstitial and
 * square-ad calls go to the TelbetorAdsController singleton. Completion callbacks for standard ads
 * are wrapped in AdManager event handlers held in two fields. Cross-promotion callbacks are stored
 * straight on the controller's properties. Setting any callback again replaces the earlier one
 * instead of adding another.
 */
using UnityEngine;
using EasyMobile;
using Assets.Classes.Core;
using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.External.Ads.Telbetor;
using Assets.Classes.Core.Events;



namespace Assets.Classes.Game.External.Ads
{
	/// <summary>
	/// Routes standard ads to Easy Mobile AdManager and cross-promotion to TelbetorAdsController.
	/// </summary>
	public class DeviceAdsProvider : IAdsProvider
	{
		/// <summary>
		/// Handlers currently subscribed to AdManager, kept so the next Set call can unsubscribe
		/// them before subscribing a replacement.
		/// </summary>
		System.Action<InterstitialAdNetwork, AdLocation> interstitialCompletedHandler;
		System.Action<RewardedAdNetwork, AdLocation> rewardedCompletedHandler;

		public void ShowBanner ()
		{
			AdManager.ShowBannerAd(BannerAdPosition.Bottom);
		}
		public void HideBanner ()
		{
			AdManager.HideBannerAd();
		}
		public void ShowInterstital ()
		{
			AdManager.ShowInterstitialAd();
		}
		public bool IsInterstitalAvailable ()
		{
			return AdManager.IsInterstitialAdReady();
		}
		public void SetInterstitalCompletedCallback(System.Action callback)
		{
			// Unsubscribing first keeps at most one handler from this provider on the event; on
			// the first call the field is null and removing null is a no-op.
			AdManager.InterstitialAdCompleted -= interstitialCompletedHandler;
			// The wrapper ignores the network and location arguments, and a null callback leaves a
			// handler that does nothing.
			interstitialCompletedHandler = delegate (InterstitialAdNetwork network, AdLocation location) {
				if (callback != null)
					callback();
			};
			AdManager.InterstitialAdCompleted += interstitialCompletedHandler;
		}

		public void ShowCrossPromotionInterstital ()
		{
			SingletonEntity<TelbetorAdsController>.Instance.RequestAndShowInterstitiel();
		}
		public void SetCrossPromotionInterstitialCompletedCallback(System.Action callback)
		{
			// Assigning overwrites any earlier callback on the controller, so only the last caller
			// is notified.
			SingletonEntity<TelbetorAdsController>.Instance.InterstitielClosedCallback = callback;
		}
		public void SetCrossPromotionLoadedCallback(System.Action callback)
		{
			SingletonEntity<TelbetorAdsController>.Instance.InterstitielLoadedCallback = callback;
		}
		public void RequestCrossPromotionSquareAd() {
			SingletonEntity<TelbetorAdsController>.Instance.RequestSquareAd();
		}
		public void ShowCrossPromotionSquareAd(float x, float y)
		{
			SingletonEntity<TelbetorAdsController>.Instance.ShowSquareAd(x,y);
		}
		public void HideCrossPromotionSquareAd()
		{
			SingletonEntity<TelbetorAdsController>.Instance.HideSquareAd();
		}
		public bool IsCrossPromotionSquareAdAvailable ()
		{
			// True only after the controller has received a loaded notification since the last
			// request or hide.
			return SingletonEntity<TelbetorAdsController>.Instance.IsSquareAdLoaded;
		}


		public void ShowRewardedVideo ()
		{
			AdManager.ShowRewardedAd();
		}
		public bool IsRewardedVideoAvailable ()
		{
			return AdManager.IsRewardedAdReady();
		}
		public void SetRewardedVideoCompletedCallback(System.Action callback)
		{
			AdManager.RewardedAdCompleted -= rewardedCompletedHandler;
			rewardedCompletedHandler = delegate (RewardedAdNetwork network, AdLocation location) {
				if (callback != null)
					callback();
			};
			AdManager.RewardedAdCompleted += rewardedCompletedHandler;
		}

		public void RemoveAds ()
		{
			AdManager.RemoveAds();
		}
		public bool IsAdsRemoved ()
		{
			return AdManager.IsAdRemoved();
		}

	}
}
