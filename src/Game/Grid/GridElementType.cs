/*
 * Kinds of content a grid cell can hold.
 */
namespace Assets.Classes.Game.Grid
{
    public enum GridElementType
    {
        UnitTerritory,
        UnitSemiTerritory,
        Blocker
    }
}
