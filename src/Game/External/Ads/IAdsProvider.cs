namespace Assets.Classes.Game.External.Ads
{
	public interface IAdsProvider
	{
		void ShowBanner();
		void HideBanner();
		void ShowInterstital();
		bool IsInterstitalAvailable();
		void SetInterstitalCompletedCallback(System.Action callback);
		void ShowCrossPromotionInterstital();
		void SetCrossPromotionInterstitialCompletedCallback(System.Action callback);
		void SetCrossPromotionLoadedCallback(System.Action callback);
		void RequestCrossPromotionSquareAd();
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
