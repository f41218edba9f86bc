/*
 * An ads provider whose show, hide and callback-setter methods do nothing and whose availability
 * checks all return false, so callers see no ads and get no callbacks. Only ad removal reaches
 * AdManager, and the removed state is read from AdManager only when running in the editor.
 */
using UnityEngine;
using Assets.Classes.Core;
using EasyMobile;
using Assets.Classes.Core.Events;



namespace Assets.Classes.Game.External.Ads
{
	public class EditorAdsProvider : IAdsProvider
	{
        public void ShowBanner ()
		{

		}
		public void HideBanner ()
		{

		}
		public void ShowInterstital ()
		{
			
		}
		public bool IsInterstitalAvailable ()
		{
			return false;
		}
		public void SetInterstitalCompletedCallback(System.Action callback)
		{
			
		}

		public void ShowCrossPromotionInterstital()
		{
		
		}
		public void SetCrossPromotionInterstitialCompletedCallback(System.Action callback)
		{
			
		}
		public void SetCrossPromotionLoadedCallback(System.Action callback)
		{
			
		}
		public void RequestCrossPromotionSquareAd()
		{
			
		}
		public void ShowCrossPromotionSquareAd(float x, float y)
		{
			
		}
		public bool IsCrossPromotionSquareAdAvailable ()
		{
			return false;
		}
		public void HideCrossPromotionSquareAd()
		{
			
		}
		public void ShowRewardedVideo ()
		{
			
		}
		public bool IsRewardedVideoAvailable ()
		{
			return false;
		}
		public void SetRewardedVideoCompletedCallback(System.Action callback)
		{
			
		}
		public void RemoveAds () {
			AdManager.RemoveAds();
		}
		public bool IsAdsRemoved()
		{
			// Outside the editor this provider always reports ads as removed.
			if (!Application.isEditor)
			return true;

			return AdManager.IsAdRemoved();
		}
	}
}
