using System.IO;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.PowerUps;
using Assets.Classes.Game.TerrirotyGeneration;
using Assets.Classes.Game.Units;
using UnityEngine;

/// <summary>
/// The example's scene, built once per test process (GameState keeps its first instance), with
/// fresh stored data and without bots or power-ups of its own: each test places what it needs.
/// </summary>
public static class ArenaScene
{
    static bool built;

    public static Gameplay Gameplay
    {
        get
        {
            Build();
            return ExampleScene.GameplayState;
        }
    }

    public static void Build()
    {
        if (built) return;
        built = true;

        EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "arena-tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        ExampleScene.Build();
        ExampleScene.GameplayState.BotsCount = 0;
        ExampleScene.GameplayState.PowerUpsCount = 0;
        EngineHost.RunFrames(2);
    }

    /// <summary>
    /// Back to the menu, which deploys a new player; the units and power-ups left by another test
    /// are removed.
    /// </summary>
    public static Unit ToMainMenu()
    {
        Build();
        SingletonEntity<GameStates>.Instance.EnableState<MainMenu>();

        foreach (Unit unit in Gameplay.CurrentUnits.Where(unit => !unit.IsControlledByPlayer).ToArray())
        {
            GameGrid.Instance.RemoveElementsWithHideAnimationForVisibleElements(unit.GetTerritoryElements().ToArray());
            Gameplay.DestroyUnit(unit);
        }

        foreach (PowerUpBase powerUp in Gameplay.CurrentPowerUps)
        {
            Object.Destroy(powerUp.gameObject);
        }

        EngineHost.RunFrame();
        return Unit.Player;
    }

    public static Unit StartRun()
    {
        Unit player = ToMainMenu();
        ExampleScene.MainMenuState.OnPlayClick();
        return player;
    }

    public static Vector3 CellOf(Unit unit)
    {
        return GameGrid.Instance.CalculateGridElementIndexByWorldPosition(unit.transform.position);
    }

    /// <summary>
    /// A bot without its controller, standing at the cell; its territory is made around
    /// territoryCenter.
    /// </summary>
    public static Unit CreateStillBot(Vector3 cell, Vector3 territoryCenter)
    {
        Unit bot = Gameplay.CreateUnit(UnitType.AI);
        bot.Controller.enabled = false;
        bot.MakeInitialTerritory(territoryCenter, PlayerTerritoryGenerator.Instance.GenerateTerritory(bot));
        bot.Positionate(cell);
        bot.IsInMovement = false;
        return bot;
    }

    public static T PlacePowerUp<T>(Vector3 position) where T : PowerUpBase
    {
        T powerUp = Object.Instantiate(Gameplay.PowerUpPrefabs.First(p => p.GetComponent<T>() != null)).GetComponent<T>();
        powerUp.transform.position = position;
        Gameplay.CurrentPowerUps.Add(powerUp);
        return powerUp;
    }

    /// <summary>
    /// The arrow key towards the field's middle along x, or along y.
    /// </summary>
    public static KeyCode Inwards(Unit unit, bool alongX)
    {
        Vector3 cell = CellOf(unit);
        bool low = (alongX ? cell.x : cell.y) < GameGrid.Instance.GridSize / 2;

        if (alongX) return low ? KeyCode.RightArrow : KeyCode.LeftArrow;
        return low ? KeyCode.UpArrow : KeyCode.DownArrow;
    }

    public static void Hold(KeyCode key, int frames)
    {
        EngineHost.PressKey(key);
        EngineHost.RunFrames(frames);
        EngineHost.ReleaseKey(key);
    }
}
