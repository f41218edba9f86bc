/*
 * State details that carry one Unit, fixed at construction and read-only afterwards.
 */
namespace Assets.Classes.Game.Units.AI.States
{
    public class AIKillUnitStateDetails : AIStateDetails
    {
        public AIKillUnitStateDetails(Unit targetUnit)
        {
            this.TargetUnit = targetUnit;
        }

        public Unit TargetUnit { get; private set; }
    }
}
