/*
 * Empty base for the extra data that a state change hands to the entered handler.
 */
namespace Assets.Classes.Game.Units.AI.States
{
    public class AIStateDetails
    {
    }
}
