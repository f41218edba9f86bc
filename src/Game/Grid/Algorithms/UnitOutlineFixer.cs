using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Grid.Algorithms
{
    public static class UnitOutlineFixer
    {
        /// <summary>
        /// The trail's cells are in the order the unit entered them, from the cell it left its
        /// ground at to the cell it came back on. Where two consecutive cells touch only at a
        /// corner, one of the two cells beside both is added to the trail, an empty one if there is.
        /// </summary>
        public static void FixUnitOutlineIfNeeded(Unit unit)
        {
            GameGrid grid = GameGrid.Instance;

            List<Vector3> path = new List<Vector3>();

            if (unit.CurrentTrailStartElement != null)
            {
                path.Add(unit.CurrentTrailStartElement.Index);
            }

            path.AddRange(grid.GetElemetsCreatedByUnit(unit, GridElementType.UnitSemiTerritory).Select(element => element.Index));

            if (unit.CurrentTrailEndElement != null)
            {
                path.Add(unit.CurrentTrailEndElement.Index);
            }

            for (int i = 1; i < path.Count; i++)
            {
                Vector3 from = path[i - 1];
                Vector3 to = path[i];

                bool isDiagonalStep = Mathf.Abs(to.x - from.x) == 1 && Mathf.Abs(to.y - from.y) == 1;

                if (!isDiagonalStep) continue;

                Vector3 first = new Vector3(from.x, to.y, 0);
                Vector3 second = new Vector3(to.x, from.y, 0);

                if (IsUnitCell(grid, unit, first) || IsUnitCell(grid, unit, second)) continue;

                Vector3 closing = grid.GetElementAtIndex(first) == null ? first : second;
                grid.AddElement(closing, GridElementType.UnitSemiTerritory, unit, Time.realtimeSinceStartup, true);
            }
        }

        static bool IsUnitCell(GameGrid grid, Unit unit, Vector3 index)
        {
            IGridElement element = grid.GetElementAtIndex(index);

            return element != null && element.Creator == unit;
        }
    }
}
