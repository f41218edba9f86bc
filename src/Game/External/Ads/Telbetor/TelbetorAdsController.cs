/*
 * Wraps cross-promotion requests for the rest of the game. Request methods call
 * TelbetorAdsNativeFunctions, and the On... methods, whose string payload is ignored, invoke the
 * matching callback property when one is set.
 */
using UnityEngine;
using Assets.Classes.Core;


namespace Assets.Classes.Game.External.Ads.Telbetor
{
	public class TelbetorAdsController : SingletonEntity<TelbetorAdsController>
	{
		public System.Action InterstitielLoadedCallback { get; set; }
		public System.Action InterstitielFailedToLoadCallback { get; set; }
		public System.Action InterstitielClosedCallback { get; set; }
		public void OnInterstitielLoaded(string payload) {
			if (InterstitielLoadedCallback != null)
				InterstitielLoadedCallback();
		}
		public void OnInterstitielFailedToLoad(string payload) {
			if (InterstitielFailedToLoadCallback != null)
				InterstitielFailedToLoadCallback();
		}
		public void OnInterstitielClosed(string payload) {
			if (InterstitielClosedCallback != null)
				InterstitielClosedCallback();
		}
		public void OnSquareAdLoaded(string payload) {
			// This is the only place the flag becomes true. RequestSquareAd and HideSquareAd clear
			// it, so availability means a load arrived after the latest request or hide.
			IsSquareAdLoaded = true;
		}
		public void RequestAndShowInterstitiel ()
		{
			TelbetorAdsNativeFunctions.RequestTelbetorPromo();
		}
		public bool IsSquareAdLoaded
		{
			get;
			private set;
		}
		public void RequestSquareAd() {
			IsSquareAdLoaded = false;
			TelbetorAdsNativeFunctions.FetchSquareAd();
		}
		public void ShowSquareAd(float x, float y) {
			TelbetorAdsNativeFunctions.ShowSquareAd(x,y);
		}
		public void HideSquareAd() {
			TelbetorAdsNativeFunctions.ResetSquareAd();
			IsSquareAdLoaded = false;
		}
	}
}
