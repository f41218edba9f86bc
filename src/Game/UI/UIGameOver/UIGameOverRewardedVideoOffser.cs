/*
 * A game-over offer that plays a rewarded video and, once it completes, revives the player into a
 * new run.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.External.Ads;
using Assets.Classes.Game.GameStates;

namespace Assets.Classes.Game.UI.UIGameOver
{
    public class UIGameOverRewardedVideoOffser : UIGameOverOffserBase
    {
        public void OnClick()
        {
            GameOver gameOver = GameState<GameOver>.Instance;
            IAdsProvider provider = SingletonEntity<AdsController>.Instance.Provider;
            // A tap does nothing when input is locked or no video is ready.
            if (gameOver.IsInputLocked || !provider.IsRewardedVideoAvailable())
            {
                return;
            }
            // Input is locked before the video is shown, so further taps are ignored while it
            // plays.
            gameOver.LockInput();
            // The completion callback is set on each click, right before the video is shown.
            provider.SetRewardedVideoCompletedCallback(OnRewardedVideoCompleted);
            provider.ShowRewardedVideo();
        }

        private void OnRewardedVideoCompleted()
        {
            // The menu deploys the player on its stored territory, then it is launched at once.
            GameState<Gameplay>.Instance.IsRevivingInThisRun = true;
            // The revive flag is set before the state changes, so it is already in place when
            // MainMenu and then Gameplay are entered.
            SingletonEntity<Assets.Classes.Core.States.GameStates>.Instance.EnableState<MainMenu>();
            GameState<MainMenu>.Instance.OnPlayClick();
        }
    }
}
