/*
 * Two outcomes of a state update: success or failure.
 */
namespace Assets.Classes.Game.Units.AI.States
{
    public enum AIStateUpdateResultType
    {
        Successfull,
        Failed,
    }
}
