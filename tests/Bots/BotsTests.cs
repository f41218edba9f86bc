/*
 * Tests bot AI on the full example scene. Frames run through EngineHost, and AIStateHandler target
 * scans are called directly after seeding Random so that picks repeat. Every test shares one run
 * and xUnit fixes no test order, so each test restores the sight radius, player trail and
 * invincibility it changes.
 */
using System.IO;
using System.Linq;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Units;
using Assets.Classes.Game.Units.AI;
using Assets.Classes.Game.Units.AI.States;
using UnityEngine;
using Xunit;

/// <summary>
/// One run for the process (the game states keep their first instances): the player and one bot,
/// the player still on its own ground, without its start bonus, so that only what a test sets up
/// happens to it.
/// </summary>
public class BotsTests
{
    /// <summary>
    /// Random is reseeded with this value before every scan or run of frames that the tests
    /// compare, so the same choices recur.
    /// </summary>
    const int Seed = 3;

    static Gameplay Gameplay
    {
        get { return ExampleScene.GameplayState; }
    }

    static BotsTests()
    {
        // Prefs go to a file in the temp folder, which is emptied so that counters saved by an
        // earlier process do not carry over.
        EngineHost.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "bots-tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        ExampleScene.Build();
        Gameplay.BotsCount = 1;
        // One bot and no power-ups keep the field down to the two units.
        Gameplay.PowerUpsCount = 0;
        EngineHost.RunFrames(2);
        ExampleScene.MainMenuState.OnPlayClick();
        Unit.Player.IsInMovement = false;
        Unit.Player.StopInvinceable();
        EngineHost.RunFrames(5);
    }

    /// <summary>
    /// A bot killed by another test is replaced once it has despawned.
    /// </summary>
    static AIUnitController LiveBot()
    {
        Unit bot;
        // This loop runs frames with no upper limit until a live unit exists that the player does
        // not control.
        while ((bot = Gameplay.CurrentUnits.FirstOrDefault(u => !u.IsControlledByPlayer && !u.IsDeath)) == null)
        {
            EngineHost.RunFrame();
        }

        return bot.GetComponent<AIUnitController>();
    }

    static int Territory(Unit unit)
    {
        // Only owned cells are counted, not trail cells.
        return unit.GetTerritoryElements().Count(e => e.Type == GridElementType.UnitTerritory);
    }

    /// <summary>
    /// A first scan by a new handler of the bot, with the whole field in its sight.
    /// </summary>
    static Unit Scan(AIUnitController bot, params Unit[] blacklist)
    {
        bot.SightRadius = 100f;
        Random.InitState(Seed);
        Unit chosen = new AIStateHandler(bot).ProcessAttackUnitLogic(blacklist);
        // The radius goes back to 2.5 so that later frames see the normal sight.
        bot.SightRadius = 2.5f;
        return chosen;
    }

    static void WithPlayerTrail(System.Action test)
    {
        Unit.Player.Trail.StartTrail(Unit.Player.transform.position);
        try
        {
            test();
        }
        finally
        {
            Unit.Player.Trail.StopTrail(true);
            Unit.Player.StopInvinceable();
        }
    }

    [Fact]
    public void BotEndsTheFramesWithMoreTerritory()
    {
        AIUnitController bot = LiveBot();
        int before = Territory(bot.TargetUnit);

        Random.InitState(Seed);
        // Territory is counted before and after 600 frames, and the bot must gain cells without
        // dying.
        EngineHost.RunFrames(600);

        Assert.False(bot.TargetUnit.IsDeath);
        Assert.True(Territory(bot.TargetUnit) > before);
    }

    [Fact]
    public void BlacklistedInvincibleOrTraillessUnitsAreNotChosen()
    {
        AIUnitController bot = LiveBot();
        WithPlayerTrail(() =>
        {
            // The player is picked only while it has a trail, is not blacklisted and is not
            // invincible. Once the trail has stopped, nothing is picked.
            Assert.Same(Unit.Player, Scan(bot));
            Assert.Null(Scan(bot, Unit.Player));
            Unit.Player.StartInvinceable(5f);
            Assert.Null(Scan(bot));
        });

        Assert.Null(Scan(bot));
    }

    [Fact]
    public void UnitsAreScannedOncePerInterval()
    {
        AIUnitController bot = LiveBot();
        bot.TargetUnit.IsInMovement = false;
        bot.SightRadius = 100f;
        var handler = new AIStateHandler(bot);

        WithPlayerTrail(() =>
        {
            Random.InitState(Seed);
            Assert.Same(Unit.Player, handler.ProcessAttackUnitLogic());
            Random.InitState(Seed);
            // A second scan by the same handler right after the first returns null. After 60
            // frames the player is picked again.
            Assert.Null(handler.ProcessAttackUnitLogic());

            EngineHost.RunFrames(60);
            Random.InitState(Seed);
            Assert.Same(Unit.Player, handler.ProcessAttackUnitLogic());
        });

        bot.SightRadius = 2.5f;
        bot.TargetUnit.IsInMovement = true;
    }

    [Fact]
    public void BotChasesATrailAndGivesUpWhenItCloses()
    {
        AIUnitController bot = LiveBot();
        bot.SightRadius = 100f;

        WithPlayerTrail(() =>
        {
            Random.InitState(Seed);
            // The bot must switch to KillUnit within 120 frames while the player's trail is out.
            for (int i = 0; i < 120 && bot.CurrentState != AIState.KillUnit; i++)
            {
                EngineHost.RunFrame();
            }

            Assert.Equal(AIState.KillUnit, bot.CurrentState);
        });
        // One frame after the trail stops, the bot must be back in CaptureTerritory.
        EngineHost.RunFrame();

        Assert.Equal(AIState.CaptureTerritory, bot.CurrentState);
        bot.SightRadius = 2.5f;
    }
}
