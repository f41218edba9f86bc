/*
 * The kinds of collision a unit can have: with a trail, with another unit, or with its own trail.
 */
namespace Assets.Classes.Game.CollisionDetection
{
    public enum GameCollisionType
    {
        UnitWithTrail,
        UnitWithUnit,
        UnitWithOwnTrail
    }
}
