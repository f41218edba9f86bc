/*
 * A pickup that plays the collect scale on any unit but adds to the saved gem total only for the
 * player.
 */
using Assets.Classes.Core;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.Units;

namespace Assets.Classes.Game.PowerUps
{
    public class GemPowerUp : PowerUpBase
    {
        private const string GemsKey = "Gems";

        public int Gems = 1;

        public static int StoredGems
        {
            get { return RoseGame.Instance.Database.GetInt(GemsKey); }
            set { RoseGame.Instance.Database.SetInt(GemsKey, value); }
        }

        public override void Collect(Unit unit)
        {
            base.Collect(unit);
            unit.StartDiamondCollectScale();

            if (unit.IsControlledByPlayer)
            {
                bool doubled = SingletonEntity<SkillsManager>.Instance.IsSkillUnlocked(SkillType.DoubleGems);
                // With Gems at 1 and the DoubleGems skill unlocked, 2 gems are stored; otherwise
                // 1.
                StoredGems += doubled ? Gems * 2 : Gems;
            }
        }
    }
}
