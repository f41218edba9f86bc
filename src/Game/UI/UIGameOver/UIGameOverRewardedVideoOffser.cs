using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.GameStates;

namespace Assets.Classes.Game.UI.UIGameOver
{
    public class UIGameOverRewardedVideoOffser : UIGameOverOffserBase
    {
        private bool isCompletedCallbackSet;

        public void OnClick()
        {
            GameOver gameOver = GameState<GameOver>.Instance;
            IAdsProvider provider = SingletonEntity<AdsController>.Instance.Provider;
            if (gameOver.IsInputLocked || !provider.IsRewardedVideoAvailable())
            {
                return;
            }
            gameOver.LockInput();

            // The provider adds a handler per call, so it is set once.
            if (!isCompletedCallbackSet)
            {
                provider.SetRewardedVideoCompletedCallback(OnRewardedVideoCompleted);
                isCompletedCallbackSet = true;
            }
            provider.ShowRewardedVideo();
        }

        private void OnRewardedVideoCompleted()
        {
            // The menu deploys the player on its stored territory, then it is launched at once.
            GameState<Gameplay>.Instance.IsRevivingInThisRun = true;
            SingletonEntity<Assets.Classes.Core.States.GameStates>.Instance.EnableState<MainMenu>();
            GameState<MainMenu>.Instance.OnPlayClick();
        }
    }
}
