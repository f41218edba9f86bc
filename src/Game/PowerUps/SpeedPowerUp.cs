/*
 * A pickup that gives the collecting unit a temporary speed boost: Multiplier is reached over
 * InTime, held for Duration and released over OutTime.
 */
using Assets.Classes.Game.Units;

namespace Assets.Classes.Game.PowerUps
{
    public class SpeedPowerUp : PowerUpBase
    {
        public float Multiplier = 1.5f;
        public float InTime = 0.2f;
        public float Duration = 3f;
        public float OutTime = 0.5f;

        public override void Collect(Unit unit)
        {
            base.Collect(unit);
            unit.StartSpeedMultiplier(Multiplier, InTime, Duration, OutTime);
        }
    }
}
