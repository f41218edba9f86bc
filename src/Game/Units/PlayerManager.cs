/*
 * Handles the player's unit across a run. It rebuilds and places the unit, gives it its first name
 * and shows or hides it in the main menu. DeployPlayer removes any old player with its territory
 * and creates a fresh unit. It places the unit either at a searched spawn point with new territory
 * or, when reviving, at stored revival data, and it also records the unit's default scale.
 * HideAllVisualElements then hides the on-screen territory. LaunchPlayer later fades that
 * territory back in, restores the scale, applies any start bonus and zooms the camera out. The
 * scale saved in DeployPlayer is reused by LaunchPlayer and ShowPlayerInMainMenu, so those are
 * meant to run after a deploy.
 */
using System.Collections.Generic;
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.Customization.Names;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Grid.FastRenderer;
using Assets.Classes.Game.Grid.UtilClasses;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.Revival;
using Assets.Classes.Game.TerrirotyGeneration;
using Assets.Classes.Game.UI;
using Assets.Classes.Game.UI.GameplayUI;
using DG.Tweening;
using EasyMobile;
using UnityEngine;

namespace Assets.Classes.Game.Units
{
    public class PlayerManager : SingletonEntity<PlayerManager>
    {
        /// <summary>
        /// Player unit.
        /// </summary>
        public static Unit Player
        {
            get { return Unit.Player; }
        }

        Vector3 defaultPlayerScale;

        Tween currentPlayerScaleTween;

        public void CheckPlayerDefaultName()
        {

            // Runs only before the first game has been played.
            if (IOGameData.GamesPlayed == 0)
            {

                if (GameServiceManager.LocalUser != null || Application.isEditor)
                {

                    if (Player != null)
                    {
                        // The outer check needs a local user or the editor, so the default name is
                        // used only when running in the editor.
                        var playerName = (Application.isEditor || GameServiceManager.LocalUser == null)
                            ? GameNames.Instance.DefaultPlayerName
                            : GameServiceManager.LocalUser.userName;

                        GameNames.Instance.PlayerName = playerName;
                        Player.UpdateName();
                    }
                }
            }
        }

        public void DeployPlayer()
        {
            if (Unit.Player != null)
            {
                // The territory is copied into a new list, so the loop walks a fixed snapshot
                // while each element is taken off the grid.
                var playerTerritoryElements = new List<IGridElement>(Unit.Player.GetTerritoryElements());

                foreach (var e in playerTerritoryElements)
                {
                    SingletonEntity<GameGrid>.Instance.RemoveElement(e);
                }
                GameState<Gameplay>.Instance.DestroyUnit(Unit.Player);
            }

            // This is read before the new unit is created, and it picks between fresh placement
            // and revival placement.
            var isRevivingInThisRun = GameState<Gameplay>.Instance.IsRevivingInThisRun;

            var player = GameState<Gameplay>.Instance.CreateUnit(UnitType.Player);

            // Saved so LaunchPlayer and ShowPlayerInMainMenu can restore the scale after the main
            // menu shrinks the unit.
            defaultPlayerScale = player.transform.localScale;

            if (!isRevivingInThisRun)
            {
                var playerTerritory = SingletonEntity<PlayerTerritoryGenerator>.Instance.GenerateTerritory(player);

                var spawPointResult = GridSpawnPointAsyncSearcherOperation.SearchImmidiate();
                var pos = spawPointResult;
                // If either coordinate of the search result is above 900, the result is dropped
                // and a random spawn position is used instead.
                if (spawPointResult.x > 900 || spawPointResult.y > 900)
                {
                    pos = GridUnitUtils.GetRandomSpawnPositionForUnit(0);
                }


                player.Positionate(pos);
                RoseCameraImplementation<IOGameCamera>.ImplementationInstance.SetCurrentFollowUnit(player, true);

                RoseCameraImplementation<IOGameCamera>.ImplementationInstance.SetZoom(GameState<MainMenu>.Instance.CameraZoom);

                // Fresh placement builds the territory from the generated shape at the chosen
                // position. A revival instead reuses the raw territory stored in the revival data.
                player.MakeInitialTerritory(pos, playerTerritory);
            }

            else
            {

                Vector2 pos = RevivalData.StoredData.GetPlayerRandomPostion();


                player.Positionate(pos);
                RoseCameraImplementation<IOGameCamera>.ImplementationInstance.SetCurrentFollowUnit(player, true);

                RoseCameraImplementation<IOGameCamera>.ImplementationInstance.SetZoom(GameState<MainMenu>.Instance.CameraZoom);

                player.MakeInitialTerritory(RevivalData.StoredData.PlayerTerritory.RawTerriotory);
            }


            player.IsInMovement = false;
            player.MinimazeName();

            // The viewport is invalidated after placement and camera follow, so the next view
            // update uses the new position.
            SingletonEntity<RoseCamera>.Instance.InvalidateViewport();

            this.HideAllVisualElements();
        }

        public void HideAllVisualElements()
        {
            var renderer = SingletonEntity<GridFastRenderer>.Instance;
            // The AABB is recalculated first, so the visibility test below matches the camera's
            // current view.
            renderer.CalculateAABB();

            var units = GameState<Gameplay>.Instance.CurrentUnits;
            foreach (var u in units)
            {
                var elements = u.GetTerritoryElements();

                foreach (var element in elements)
                {
                    var data = SingletonEntity<GameGrid>.Instance.GetElementData(element);

                    if (renderer.IsGridElementVisible(data))
                    {
                        // Only elements that are visible right now are hidden; LaunchPlayer later
                        // fades these same on-screen elements back in.
                        data.SetHided();
                    }

                }
            }
        }

        public void LaunchPlayer()
        {
            Unit.Player.IsInMovement = true;

            var grid = SingletonEntity<GameGrid>.Instance;

            // Stops any menu show tween still running, so it cannot overwrite the scale reset on
            // the next line.
            if (this.currentPlayerScaleTween != null)
            {
                this.currentPlayerScaleTween.Kill();
                this.currentPlayerScaleTween = null;
            }

            Unit.Player.transform.localScale = this.defaultPlayerScale;

            var renderer = SingletonEntity<GridFastRenderer>.Instance;
            var units = GameState<Gameplay>.Instance.CurrentUnits;
            foreach (var u in units)
            {
                var elements = u.GetTerritoryElements();

                foreach (var element in elements)
                {
                    var data = grid.GetElementData(element);

                    if (renderer.IsGridElementVisible(data))
                    {
                        data.StartAlphaFadeAnimation();
                    }

                }
            }

            Unit.Player.MaximizeNameAnimated(0.3f);

            // With the start bonus, the player is invincible and the power-up timer bar animates,
            // both with a duration of 8.
            if (SingletonEntity<UIStartBonus>.Instance.IsBonusApplied)
            {
                Unit.Player.StartInvinceable(8);
                SingletonEntity<UIPowerUpTimer>.Instance.StartLineXScaleAnimation(8);
            }

            // Zooms from the menu zoom to the gameplay zoom, using the main menu's zoom-out time
            // and easing.
            RoseCameraImplementation<IOGameCamera>.ImplementationInstance.StartZoomAnimation(SingletonEntity<IOGameCameraTerritoryZoom>.Instance.GetGameplayCameraZoom(), GameState<MainMenu>.Instance.CameraZoomOutTime, GameState<MainMenu>.Instance.CameraZoomOutEase);
        }

        #region Main Menu

        public void HidePlayerInMainMenu()
        {
            if (Player == null)
                return;

            // Shrinks the unit to zero instead of disabling it; ShowPlayerInMainMenu grows it back
            // from here.
            Player.transform.localScale = Vector3.zero;
        }

        public void ShowPlayerInMainMenu()
        {
            if (Player == null)
                return;

            if (currentPlayerScaleTween != null)
            {
                currentPlayerScaleTween.Kill();
                currentPlayerScaleTween = null;
            }

            // Grows the unit back to the scale saved in DeployPlayer over 0.3 with an overshoot
            // ease. The tween reference is cleared on completion, so a later call only kills a
            // tween that is still running.
            this.currentPlayerScaleTween = Player.transform.DOScale(this.defaultPlayerScale, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                this.currentPlayerScaleTween = null;
            });
        }
        #endregion

    }
}
