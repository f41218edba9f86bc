/*
 * Ad placements as bit flags, so several can be combined in one value.
 */
namespace Assets.Classes.Game.External.Ads
{
	[System.Flags]
	public enum AdUnit
	{
		None = 0,
		Interstitial = 1,
		Rewarded = 2,
		SquareAd = 4
	}
}
