/*
 * Gives the gameplay state a bot prefab and a bot count, so it needs GameplayState from
 * BuildArena.
 */
using Assets.Classes.Game.Units.AI;

public static partial class ExampleScene
{
    static partial void BuildBots()
    {
        GameplayState.AIPrefab = CreateUnitPrefab("Bot", typeof(AIUnitController));
        GameplayState.BotsCount = 4;
    }
}
