/*
 * Skills the player can unlock; SkillsManager is queried about them.
 */
namespace Assets.Classes.Game.Skills
{
    public enum SkillType
    {
        IncreaseSpeed,
        IncreaseInvTime,
        DoubleGems
    }
}
