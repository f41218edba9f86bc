/*
 * A pickup that makes the collecting unit invincible for Duration plus the skill bonus, and starts
 * the on-screen timer bar for the player.
 */
using Assets.Classes.Core;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.UI.GameplayUI;
using Assets.Classes.Game.Units;

namespace Assets.Classes.Game.PowerUps
{
    public class InvinceablePowerUp : PowerUpBase
    {
        public float Duration = 5f;

        public override void Collect(Unit unit)
        {
            base.Collect(unit);

            // For example, Duration 5 and an extra time of 2 give 7 seconds for both the unit and
            // the bar.
            float duration = Duration + SingletonEntity<SkillsManager>.Instance.GetInviclebleExtraTime();
            unit.StartInvinceable(duration);

            if (unit.IsControlledByPlayer)
            {
                SingletonEntity<UIPowerUpTimer>.Instance.StartLineXScaleAnimation(duration);
            }
        }
    }
}
