/*
 * Bridges cross-promotion requests to native code; the promotion interstitial is shown by calling
 * a static method on an Android Java helper class.
 */
using UnityEngine;

internal class TelbetorPromotionAndroid
{

	public static void Show()
	{
		using (var cls = new AndroidJavaClass("com.telbetor.promotion.Unity3d.Unity3dHelper"))
		{
			cls.CallStatic("showPromotion");
		}
	}
}
namespace Assets.Classes.Game.External.Ads.Telbetor
{	
	public static class TelbetorAdsNativeFunctions
	{
		/// <summary>
		/// Static, so it lives for the whole process: RequestTelbetorPromo shows the promotion at
		/// most once per run, and later calls return immediately.
		/// </summary>
		static int showCount = 0;
		public static void FetchSquareAd ()
		{
		}
		public static void ShowSquareAd (double x, double y)
		{
			
		}
		public static void ResetSquareAd() {
		}
		public static void RequestTelbetorPromo ()
		{
			if (showCount != 0)
				return;

			showCount++;
			TelbetorPromotionAndroid.Show();
		}
	}
}
