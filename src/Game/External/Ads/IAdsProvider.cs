/*
 * The contract an ad backend fulfils: showing ads and checking availability for interstitials,
 * rewarded videos and the cross-promotion square ad, completion callbacks, and the No Ads state.
 */
namespace Assets.Classes.Game.External.Ads
{
	public interface IAdsProvider
	{
		void ShowInterstital();
		bool IsInterstitalAvailable();
		void SetInterstitalCompletedCallback(System.Action callback);
		void SetCrossPromotionInterstitialCompletedCallback(System.Action callback);
		void ShowCrossPromotionSquareAd(float x, float y);
		bool IsCrossPromotionSquareAdAvailable();
		void HideCrossPromotionSquareAd();
		void ShowRewardedVideo();
		bool IsRewardedVideoAvailable();
		void SetRewardedVideoCompletedCallback(System.Action callback);
		void RemoveAds();
		bool IsAdsRemoved();
	}
}
