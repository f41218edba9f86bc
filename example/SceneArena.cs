/*
 * Builds the arena: an orthographic camera, a 60 by 60 grid with its renderer and territory
 * generator, the main menu and gameplay states, and the player and power-up prefabs handed to the
 * gameplay state, then the unit services. The camera, grid and both states are kept in static
 * properties so the other parts of ExampleScene can reach them. BuildBots reads GameplayState, so
 * BuildArena has to run before it.
 */
using System.Collections.Generic;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Grid.FastRenderer;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.PowerUps;
using Assets.Classes.Game.TerrirotyGeneration;
using Assets.Classes.Game.Units;
using UnityEngine;

/// <summary>
/// The game camera, the field, the menu and gameplay states with the player and power-up
/// prefabs, and the unit services.
/// </summary>
public static partial class ExampleScene
{
    public static IOGameCamera GameCamera { get; private set; }
    public static GameGrid Grid { get; private set; }
    public static MainMenu MainMenuState { get; private set; }
    public static Gameplay GameplayState { get; private set; }

    static partial void BuildArena()
    {
        GameObject cameraObject = Create("Main Camera");
        // At z -10 the camera sits in front of objects at z 0, since a Unity camera looks along
        // +z.
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        GameCamera = cameraObject.AddComponent<IOGameCamera>();
        GameCamera.Camera = camera;

        // 60 x 60 cells of 0.25: a 15 x 15 field, the player about two cells wide.
        GameObject gridObject = Create("GameGrid");
        Grid = gridObject.AddComponent<GameGrid>();
        Grid.GridSize = 60;
        Grid.ElementSize = 0.25f;
        gridObject.AddComponent<GridFastRenderer>();
        gridObject.AddComponent<PlayerTerritoryGenerator>();

        Create("IOGameCameraTerritoryZoom").AddComponent<IOGameCameraTerritoryZoom>();

        MainMenuState = Create("MainMenu", States).AddComponent<MainMenu>();
        GameplayState = Create("Gameplay", States).AddComponent<Gameplay>();

        GameObject player = CreateUnitPrefab("Player", typeof(UserInputUnitController));
        player.GetComponent<Unit>().MovementSpeed = 2f;
        GameplayState.PlayerPrefab = player;
        GameplayState.PowerUpPrefabs = new List<GameObject>
        {
            CreatePowerUpPrefab("SpeedPowerUp", typeof(SpeedPowerUp)),
            CreatePowerUpPrefab("InvinceablePowerUp", typeof(InvinceablePowerUp)),
            CreatePowerUpPrefab("GemPowerUp", typeof(GemPowerUp))
        };

        // Runs last, after the prefabs exist, to add the colour, name, emoji, effect, UI, skill,
        // player manager and collision objects.
        BuildUnitServices();
    }
}
