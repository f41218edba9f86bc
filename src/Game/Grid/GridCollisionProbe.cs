/*
 * Converts a world position into a grid cell index once, at creation, through the shared GameGrid;
 * the point is not clamped to the field.
 */
using UnityEngine;

namespace Assets.Classes.Game.Grid
{
    public class GridCollisionProbe
    {
        public Vector3 GridPoint { get; private set; }

        public static GridCollisionProbe Create(Vector3 worldPosition)
        {
            GridCollisionProbe probe = new GridCollisionProbe();
            probe.GridPoint = GameGrid.Instance.CalculateGridElementIndexByWorldPosition(worldPosition);

            return probe;
        }
    }
}
