using Assets.Classes.Core;
using Assets.Classes.Game.External.Ads;
using UnityEngine;

namespace Assets.Classes.Game.UI.UIGameOver
{
    /// <summary>
    /// A frame for the cross-promotion square ad, which the native side draws over it once the
    /// frame is in place.
    /// </summary>
    public class UIGameOverSquareAdOffser : UIGameOverOffserBase
    {
        protected override void OnShowAnimationComplete()
        {
            Vector3 position = transform.position;
            SingletonEntity<AdsController>.Instance.Provider.ShowCrossPromotionSquareAd(position.x, position.y);
        }

        public override void HideWithoutAnimation()
        {
            SingletonEntity<AdsController>.Instance.Provider.HideCrossPromotionSquareAd();
            base.HideWithoutAnimation();
        }

        public override void OnGameOverHideAnimationStart()
        {
            SingletonEntity<AdsController>.Instance.Provider.HideCrossPromotionSquareAd();
            base.OnGameOverHideAnimationStart();
        }
    }
}
