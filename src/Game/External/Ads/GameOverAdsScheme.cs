/*
 * Turns a set of ad unit flags into the game-over decisions: whether to show an interstitial, and
 * which single video-style offer to present.
 */
using UnityEngine;

namespace Assets.Classes.Game.External.Ads
{
	public class GameOverAdsScheme
	{
		public enum GameOverVideoAdsMode
		{
			None,
			ShowRewadedVideoOffer,
			ShowCrossPromotionBox
		}
		public AdUnit Units
		{
			get;
			private set;
		}
		public GameOverVideoAdsMode VideoAds
		{
			get;
			private set;
		}
		public bool ShouldShowInterstital
		{
			get;
			private set;
		}
		public GameOverAdsScheme(AdUnit units)
		{

			ShouldShowInterstital = (units & AdUnit.Interstitial) == AdUnit.Interstitial;

			// Rewarded takes priority, so with Rewarded and SquareAd both set the mode is the
			// rewarded offer; Interstitial is decided independently, so Interstitial plus SquareAd
			// gives an interstitial and the cross-promotion box.
			if ((units & AdUnit.Rewarded) == AdUnit.Rewarded)
				VideoAds = GameOverVideoAdsMode.ShowRewadedVideoOffer;
			else if ((units & AdUnit.SquareAd) == AdUnit.SquareAd)
				VideoAds = GameOverVideoAdsMode.ShowCrossPromotionBox;
			else VideoAds = GameOverVideoAdsMode.None;

			Units = units;
		}
	}
}
