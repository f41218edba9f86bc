/*
 * Entry game state for the main menu. Entering it deploys the player and prepares its name and
 * menu display through PlayerManager. The Play button launches the player and switches to the
 * Gameplay state.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.Units;
using DG.Tweening;

namespace Assets.Classes.Game.GameStates
{
    [EntryState]
    public class MainMenu : GameState<MainMenu>
    {
        public float CameraZoom = 3f;
        public float CameraZoomOutTime = 0.6f;
        public Ease CameraZoomOutEase = Ease.OutQuad;

        public override void OnGameStateEnter(object model)
        {
            PlayerManager playerManager = SingletonEntity<PlayerManager>.Instance;

            // These four calls run in this order on every entry, with deployment first.
            playerManager.DeployPlayer();
            playerManager.CheckPlayerDefaultName();
            playerManager.HidePlayerInMainMenu();
            playerManager.ShowPlayerInMainMenu();
        }

        public void OnPlayClick()
        {
            // Also called directly by the rewarded-video revive, right after this state is
            // enabled.
            SingletonEntity<PlayerManager>.Instance.LaunchPlayer();
            SingletonEntity<Assets.Classes.Core.States.GameStates>.Instance.EnableState<Gameplay>();
        }
    }
}
