/*
 * Owns the ads provider and reports which ad placements the game-over screen may use. Awake picks
 * an editor or a device provider, routes both interstitial completions to one broadcast event, and
 * listens for successful in-app purchases. Buying No Ads then removes ads through the provider and
 * records the transaction in analytics.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.Events;
using Assets.Classes.Game.External.Analytics;
using Assets.Classes.Game.External.InApp;
using EasyMobile;
using UnityEngine;

namespace Assets.Classes.Game.External.Ads
{
	public class AdsController : SingletonEntity<AdsController>
	{
		public const string InterstitalCompletedEN = @"InterstitalCompleted";
		public const string NoAdsProductName = @"NoAds";

		/// <summary>
		/// Null until Awake has run, so callers must not use it earlier.
		/// </summary>
		public IAdsProvider Provider
		{
			get;
			private set;
		}

		/// <summary>
		/// Once ads are removed every check is skipped and the scheme gets None. Otherwise each
		/// available placement adds its flag: interstitial and square ad give 1 | 4 = 5.
		/// </summary>
		public GameOverAdsScheme ProcessGameOverEnter()
		{
			AdUnit units = AdUnit.None;
			if (!Provider.IsAdsRemoved())
			{
				if (Provider.IsInterstitalAvailable())
					units |= AdUnit.Interstitial;
				if (Provider.IsRewardedVideoAvailable())
					units |= AdUnit.Rewarded;
				if (Provider.IsCrossPromotionSquareAdAvailable())
					units |= AdUnit.SquareAd;
			}
			return new GameOverAdsScheme(units);
		}

		public void ShowInterstital()
		{
			Provider.ShowInterstital();
		}

		void OnInterstitalCompleted()
		{
			GameMessenger.Broadcast(InterstitalCompletedEN);
		}

		/// <summary>
		/// A restore re-raises the purchase of each owned product, so restored No Ads comes here too.
		/// </summary>
		void OnPurchaseSuccessfull(IAPProduct product)
		{
			// Only the NoAds product name triggers removal; other purchases pass through.
			if (product.Name == NoAdsProductName)
				RemoveAds();
		}

		void RemoveAds()
		{
			Provider.RemoveAds();
			AnalyticsController.RegisterNoAdsTransaction();
		}

		void Awake()
		{
			if (Application.isEditor)
				Provider = new EditorAdsProvider();
			else
				Provider = new DeviceAdsProvider();

			// Both interstitial kinds end in the same broadcast, so listeners cannot tell them
			// apart.
			Provider.SetInterstitalCompletedCallback(OnInterstitalCompleted);
			Provider.SetCrossPromotionInterstitialCompletedCallback(OnInterstitalCompleted);

			GameMessenger.AddListener<IAPProduct>(InAppController.IAPSuccessfullEN, OnPurchaseSuccessfull);
		}
	}
}
