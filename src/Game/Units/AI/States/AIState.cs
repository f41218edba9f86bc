/*
 * States a bot can be in; CurrentState reports None when no handler is active.
 */
namespace Assets.Classes.Game.Units.AI.States
{
    public enum AIState
    {
        None,
        CaptureTerritory,
        KillUnit,
    }
}
