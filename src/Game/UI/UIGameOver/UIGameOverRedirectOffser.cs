/*
 * A game-over offer that sends the player to a social target through SocialRedirect when clicked.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.External.Social;
using Assets.Classes.Game.GameStates;

namespace Assets.Classes.Game.UI.UIGameOver
{
    public class UIGameOverRedirectOffser : UIGameOverOffserBase
    {
        public SocialRedirectType RedirectType;

        public void OnClick()
        {
            // Clicks are ignored while the GameOver state has input locked.
            if (GameState<GameOver>.Instance.IsInputLocked)
            {
                return;
            }
            SingletonEntity<SocialRedirect>.Instance.Redirect(RedirectType);
        }
    }
}
