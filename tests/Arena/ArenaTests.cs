/*
 * Drives the game through ArenaScene helpers and frames simulated by EngineHost, then checks the
 * menu-to-play flow, camera zoom, loop capture, winning by taking the whole field, collisions,
 * power-ups and skill unlocks. Each test starts from ArenaScene.ToMainMenu or ArenaScene.StartRun.
 * Time moves only when frames are run or keys are held, so frame counts decide how far units have
 * moved. Territory is read as a percentage of the 60 by 60 field of 3600 cells. IOGameData
 * counters and GemPowerUp.StoredGems persist between tests, so a test reads its own baseline
 * before acting and compares against it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.CollisionDetection;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Gfx;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.PowerUps;
using Assets.Classes.Game.Revival;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.Sound;
using Assets.Classes.Game.UI.GameplayUI;
using Assets.Classes.Game.Units;
using UnityEngine;
using Xunit;

public class ArenaTests
{
    static Gameplay Gameplay
    {
        get { return ArenaScene.Gameplay; }
    }

    /// <summary>
    /// Gives the grid indices of the unit's elements of one type. The tests use UnitTerritory for
    /// owned cells and UnitSemiTerritory for the trail.
    /// </summary>
    static List<Vector3> Cells(Unit unit, GridElementType type)
    {
        return unit.GetTerritoryElements().Where(e => e.Type == type).Select(e => e.Index).ToList();
    }

    [Fact]
    public void MenuDeploysThePlayerAndPlayStartsTheRun()
    {
        Unit player = ArenaScene.ToMainMenu();
        // Thirty frames give the menu time to deploy the player before its state is read.
        EngineHost.RunFrames(30);

        Assert.IsType<MainMenu>(SingletonEntity<GameStates>.Instance.CurrentState);
        // The start territory has 21 cells, and the player's own cell is one of them.
        Assert.Equal(21, Cells(player, GridElementType.UnitTerritory).Count);
        Assert.Contains(ArenaScene.CellOf(player), Cells(player, GridElementType.UnitTerritory));
        Assert.Equal("Player", player.Name);
        Assert.Equal(99, player.Id);
        Assert.Equal(Vector3.one, player.transform.localScale);
        Vector3 before = player.transform.position;
        Assert.False(player.IsInMovement);

        // The start bonus is clicked both before and after OnPlayClick, and the run must still
        // reach Gameplay.
        UIStartBonus.Instance.OnClick();
        ExampleScene.MainMenuState.OnPlayClick();
        UIStartBonus.Instance.OnClick();
        EngineHost.RunFrames(10);

        Assert.IsType<Gameplay>(SingletonEntity<GameStates>.Instance.CurrentState);
        Assert.True(player.IsInMovement && player.IsInvinceable);
        Assert.NotEqual(before, player.transform.position);
        // 21 cells of 3600 is 21 * 100 / 3600 ≈ 0.583 percent, compared to three decimals.
        Assert.Equal(21 * 100f / 3600, Gameplay.PlayerTerritory, 3);
    }

    [Fact]
    public void CameraFollowsThePlayerAtTheMenuZoomThenZoomsOutByTerritory()
    {
        Unit player = ArenaScene.ToMainMenu();
        Camera camera = ExampleScene.GameCamera.Camera;

        Assert.Equal(ExampleScene.MainMenuState.CameraZoom, camera.orthographicSize);
        // The casts to Vector2 drop z, so only the camera's x and y must match the player.
        Assert.Equal((Vector2)player.transform.position, (Vector2)camera.transform.position);

        ExampleScene.MainMenuState.OnPlayClick();
        EngineHost.RunFrames(60);

        // After 60 frames of play, the orthographic size must have moved from the menu zoom to the
        // larger territory zoom. The camera must also stay within 0.5 units of the player.
        float zoom = IOGameCameraTerritoryZoom.Instance.GetGameplayCameraZoom();
        Assert.True(zoom > ExampleScene.MainMenuState.CameraZoom);
        Assert.Equal(zoom, camera.orthographicSize, 3);
        Assert.True(Vector2.Distance(player.transform.position, camera.transform.position) < 0.5f);
    }

    [Fact]
    public void ClosingALoopCapturesTheEnclosedCellsAndTheTrail()
    {
        Unit player = ArenaScene.StartRun();
        List<Vector3> start = Cells(player, GridElementType.UnitTerritory);
        KeyCode x = ArenaScene.Inwards(player, true);
        KeyCode y = ArenaScene.Inwards(player, false);
        // Inwards gives a horizontal arrow when its flag is true and a vertical one otherwise, as
        // these opposite keys show.
        KeyCode backX = x == KeyCode.RightArrow ? KeyCode.LeftArrow : KeyCode.RightArrow;
        KeyCode backY = y == KeyCode.UpArrow ? KeyCode.DownArrow : KeyCode.UpArrow;

        // Three legs of 40 frames draw three sides of a box. The fourth key is then held until the
        // trail turns off or 60 frames pass.
        ArenaScene.Hold(x, 40);
        ArenaScene.Hold(y, 40);
        ArenaScene.Hold(backX, 40);
        List<Vector3> trail = Cells(player, GridElementType.UnitSemiTerritory);
        EngineHost.PressKey(backY);
        for (int i = 0; i < 60 && player.Trail.IsTrailEnabled; i++)
        {
            // Trail cells are collected every frame because the capture empties UnitSemiTerritory,
            // so reading the trail only at the end would find nothing.
            trail = trail.Union(Cells(player, GridElementType.UnitSemiTerritory)).ToList();
            EngineHost.RunFrame();
        }
        EngineHost.ReleaseKey(backY);

        // The box spanned by the trail is enclosed by the trail and the start territory.
        int minX = (int)trail.Min(c => c.x), minY = (int)trail.Min(c => c.y);
        IEnumerable<Vector3> box = Enumerable.Range(minX, (int)trail.Max(c => c.x) - minX + 1)
            .SelectMany(cx => Enumerable.Range(minY, (int)trail.Max(c => c.y) - minY + 1).Select(cy => new Vector3(cx, cy, 0)));
        List<Vector3> captured = Cells(player, GridElementType.UnitTerritory);

        Assert.False(player.Trail.IsTrailEnabled);
        Assert.Empty(Cells(player, GridElementType.UnitSemiTerritory));
        // Both lists are sorted by x and then y, so the check is exact set equality and does not
        // depend on order.
        Assert.Equal(start.Union(box).OrderBy(c => c.x).ThenBy(c => c.y), captured.OrderBy(c => c.x).ThenBy(c => c.y));
        // The capture text shows a plus sign and the number of newly owned cells.
        Assert.Equal("+" + (captured.Count - start.Count), UICaptureAmount.Instance.AmountText.text);
        Assert.Equal(captured.Count * 100f / 3600, Gameplay.PlayerTerritory, 3);
    }

    [Fact]
    public void TakingTheWholeFieldEndsTheRunWithTheWinEffect()
    {
        Unit player = ArenaScene.StartRun();
        int games = IOGameData.GamesPlayed;
        KeyCode key = ArenaScene.Inwards(player, false);
        EngineHost.PressKey(key);
        // Indices i % 60 and i / 60 give every cell from (0,0) to (59,59), so the player owns the
        // whole field.
        player.MakeInitialTerritory(Enumerable.Range(0, 3600).Select(i => new Vector3(i % 60, i / 60, 0)).ToList());

        // With no free cell, a collected power-up is not replaced.
        ArenaScene.PlacePowerUp<GemPowerUp>(player.transform.position);
        EngineHost.RunFrames(5);
        Assert.Empty(Gameplay.CurrentPowerUps);

        // One cell three steps along the held vertical direction is removed. This leaves the
        // player a single free cell to cross, and the loop then runs until GameOver or until 60
        // frames pass.
        Vector3 gap = ArenaScene.CellOf(player) + (key == KeyCode.UpArrow ? Vector3.up : Vector3.down) * 3;
        GameGrid.Instance.RemoveElement(GameGrid.Instance.GetElementAtIndex(gap));
        for (int i = 0; i < 60 && !(SingletonEntity<GameStates>.Instance.CurrentState is GameOver); i++)
        {
            EngineHost.RunFrame();
        }
        EngineHost.ReleaseKey(key);

        Assert.IsType<GameOver>(SingletonEntity<GameStates>.Instance.CurrentState);
        // Owning every cell again records 100 percent as the best territory. GamesPlayed also
        // rises by exactly one.
        Assert.Equal(100f, IOGameData.BestTerritory);
        Assert.Equal(games + 1, IOGameData.GamesPlayed);
        // The test takes sound channel 3 playing as the win effect.
        Assert.True(SoundManager.Instance.SfxSourceChanell3.isPlaying);
    }
}

public class CollisionTests
{
    static Gameplay Gameplay
    {
        get { return ArenaScene.Gameplay; }
    }

    [Fact]
    public void AHeadOnATrailKillsTheTrailsOwner()
    {
        Unit player = ArenaScene.StartRun();
        int games = IOGameData.GamesPlayed;
        // The best territory is reset to 0 so that the record after death must equal this run's
        // territory.
        IOGameData.BestTerritory = 0f;
        ArenaScene.Hold(ArenaScene.Inwards(player, true), 40);
        IGridElement trailCell = player.GetTerritoryElements().First(e => e.Type == GridElementType.UnitSemiTerritory);
        // The player is stopped after a 40-frame leg, so its trail stays in place for the bot to
        // touch.
        player.IsInMovement = false;

        // The bot is placed with its head on the player's trail cell. Its update is suspended so
        // that it cannot move away.
        Unit bot = ArenaScene.CreateStillBot(trailCell.Index, ArenaScene.CellOf(player) + new Vector3(0, 8, 0));
        bot.IsUpdateSuspended = true;
        EngineHost.RunFrames(3);

        Assert.True(player.IsDeath);
        Assert.False(bot.IsDeath);
        Assert.Empty(player.GetTerritoryElements());
        Assert.False(player.Trail.IsTrailEnabled);
        // Revival stores only the 21 start cells. The trail cells are not kept.
        Assert.Equal(21, RevivalData.StoredData.PlayerTerritory.RawTerriotory.Count);
        Assert.Equal(games + 1, IOGameData.GamesPlayed);
        Assert.Equal(Gameplay.PlayerTerritory, IOGameData.BestTerritory, 3);

        EngineHost.RunFrames(30);
        // Thirty frames later the dead unit is destroyed, so Unity-style equality with null holds
        // and it has left CurrentUnits.
        Assert.True(player == null);
        Assert.DoesNotContain(player, Gameplay.CurrentUnits);
    }

    [Fact]
    public void CrossingTheOwnTrailKillsTheUnit()
    {
        Unit player = ArenaScene.StartRun();
        KeyCode x = ArenaScene.Inwards(player, true);
        KeyCode y = ArenaScene.Inwards(player, false);

        // The legs go 60 frames along x, 30 along y and 30 back along x. The final 45 frames back
        // along y outrun the 30 frames up, so the head crosses the first leg's trail.
        ArenaScene.Hold(x, 60);
        ArenaScene.Hold(y, 30);
        ArenaScene.Hold(x == KeyCode.RightArrow ? KeyCode.LeftArrow : KeyCode.RightArrow, 30);
        Assert.False(player.IsDeath);
        ArenaScene.Hold(y == KeyCode.UpArrow ? KeyCode.DownArrow : KeyCode.UpArrow, 45);

        Assert.True(player.IsDeath);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AHeadOnHeadIsWonOnTheOwnGroundUnlessTheOtherIsInvincible(bool invincibleBot)
    {
        Unit player = ArenaScene.StartRun();
        player.IsInMovement = false;
        int kills = Gameplay.UnitsEaten;

        // The bot starts one cell right of the player, inside the player's start territory.
        Unit bot = ArenaScene.CreateStillBot(ArenaScene.CellOf(player) + Vector3.right, ArenaScene.CellOf(player) + new Vector3(0, 8, 0));
        if (invincibleBot) bot.StartInvinceable(5f);
        EngineHost.RunFrames(10);

        Assert.Equal(invincibleBot, player.IsDeath);
        Assert.Equal(!invincibleBot, bot.IsDeath);
        // UnitsEaten rises by one only when the player wins.
        Assert.Equal(invincibleBot ? kills : kills + 1, Gameplay.UnitsEaten);
    }

    [Fact]
    public void AUnitThatLostAllItsTerritoryDies()
    {
        Unit player = ArenaScene.StartRun();
        player.IsInMovement = false;
        // The bot's cell lies 8 cells from the player in the vertical direction that Inwards
        // picks, which is +8 for UpArrow and -8 otherwise.
        Vector3 cell = ArenaScene.CellOf(player) + (ArenaScene.Inwards(player, false) == KeyCode.UpArrow ? 8 : -8) * Vector3.up;
        Unit bot = ArenaScene.CreateStillBot(cell, cell);
        EngineHost.RunFrames(5);
        Assert.False(bot.IsDeath);

        // It steps onto a new cell in the same update that finds its territory gone.
        GameGrid.Instance.RemoveElementsWithHideAnimationForVisibleElements(bot.GetTerritoryElements().ToArray());
        bot.transform.position = GameGrid.Instance.CalculateGridElementWorldPosition(cell + Vector3.right);
        EngineHost.RunFrames(5);

        Assert.True(bot.IsDeath);
        // Once the bot has died, no grid element created by it may remain.
        Assert.Empty(GameGrid.Instance.GetElemetsCreatedByUnit(bot));
        Assert.False(player.IsDeath);
    }

    [Fact]
    public void APowerUpIsCollectedByTheHeadAndReplaced()
    {
        Unit player = ArenaScene.StartRun();
        player.IsInMovement = false;
        SpeedPowerUp speed = ArenaScene.PlacePowerUp<SpeedPowerUp>(player.transform.position);
        EngineHost.RunFrames(20);

        // The head collects the speed power-up within 20 frames, which destroys it and raises the
        // speed multiplier above 1. Exactly one replacement appears, on a cell without a grid
        // element.
        Assert.True(speed == null);
        Assert.True(player.MovementSpeedMultiplier > 1f);
        PowerUpBase replacement = Assert.Single(Gameplay.CurrentPowerUps);
        Assert.Null(GameGrid.Instance.GetElementAtIndex(GameGrid.Instance.CalculateGridElementIndexByWorldPosition(replacement.transform.position)));
    }
}

public class SkillsTests
{
    [Fact]
    public void SkillsUnlockAt99Games20PercentAnd10Kills()
    {
        Gameplay gameplay = ArenaScene.Gameplay;
        SkillsManager skills = SkillsManager.Instance;
        // GamesPlayed is set before each StartRun: DoubleGems stays locked at 98 and unlocks at
        // 99.
        IOGameData.GamesPlayed = 98;
        ArenaScene.StartRun();
        Assert.False(skills.IsSkillUnlocked(SkillType.DoubleGems));

        IOGameData.GamesPlayed = 99;
        Unit player = ArenaScene.StartRun();
        player.IsInMovement = false;
        Assert.True(skills.IsSkillUnlocked(SkillType.DoubleGems));
        int gems = GemPowerUp.StoredGems;
        ArenaScene.PlacePowerUp<GemPowerUp>(player.transform.position);
        EngineHost.RunFrames(5);
        // With DoubleGems unlocked, one gem adds 2 to the stored gems.
        Assert.Equal(gems + 2, GemPowerUp.StoredGems);

        // 720 cells are 12 full rows of 60, which is 720 / 3600 = 20 percent. The rows start at y
        // 40 when the player is below row 30 and at y 0 otherwise.
        int row = ArenaScene.CellOf(player).y < 30 ? 40 : 0;
        player.MakeInitialTerritory(Enumerable.Range(0, 720).Select(i => new Vector3(i % 60, row + i / 60, 0)).ToList());
        // ResolveUnitTerritoryCapture is called directly so that the new cells count at once.
        gameplay.ResolveUnitTerritoryCapture(player);
        Assert.True(gameplay.PlayerTerritory >= 20f);
        Assert.True(skills.IsSkillUnlocked(SkillType.IncreaseSpeed));
        Assert.True(RoseGame.Instance.Database.ContainsKey("Skill_IncreaseSpeed"));
        Assert.True(UIGameplayStats.Instance.SkillUnlockedText.enabled);

        player.IsInMovement = true;
        KeyCode key = ArenaScene.Inwards(player, true);
        // The first 5 frames come before the measurement. The next 30 frames must cover 2 * 1.2 *
        // 30 / 60 = 1.2 units, to two decimals.
        ArenaScene.Hold(key, 5);
        Vector3 from = player.transform.position;
        ArenaScene.Hold(key, 30);
        Assert.Equal(2f * 1.2f * 30 / 60, Vector3.Distance(from, player.transform.position), 2);

        for (int i = 0; i < 10; i++)
        {
            Assert.False(skills.IsSkillUnlocked(SkillType.IncreaseInvTime));
            // Each call counts as one kill with a null victim. IncreaseInvTime must stay locked
            // before each of the ten calls.
            gameplay.ResolveUnitCollisionKiller(player, new GameCollision(GameCollisionType.UnitWithUnit, player, null));
        }
        Assert.Equal(10, gameplay.UnitsEaten);

        // The invincibility lasts its 5 s and the skill's 5 s more, with music and name shadow.
        player.IsInMovement = false;
        ArenaScene.PlacePowerUp<InvinceablePowerUp>(player.transform.position);
        // After 9 s the unit is still invincible, which is past the power-up's own 5 s. After 11 s
        // it is not, because 5 + 5 = 10 s have passed.
        EngineHost.RunFrames(9 * 60);
        Assert.True(player.IsInvinceable && player.UINameShadowEnabled && InvincebleMotionBlur.Instance.Overlay.enabled);
        Assert.True(PowerUpMusicManager.Instance.Source.isPlaying);
        EngineHost.RunFrames(2 * 60);
        Assert.False(player.IsInvinceable || player.UINameShadowEnabled || InvincebleMotionBlur.Instance.Overlay.enabled);
    }
}
