/*
 * Finds a spawn centre for a new unit within the calling frame, by sampling up to Attempts random
 * cells. GridUnitUtils keeps each sample at least Radius cells from the border, and IsAreaFree
 * checks the cells around it in GameGrid.
 */
using Assets.Classes.Core;
using Assets.Classes.Game.TerrirotyGeneration;
using UnityEngine;

namespace Assets.Classes.Game.Grid.UtilClasses
{
    public static class GridSpawnPointAsyncSearcherOperation
    {
        const int Attempts = 50;

        /// <summary>
        /// Callers must compare against this point; 999 lies far outside a 100-cell field.
        /// </summary>
        static readonly Vector3 notFound = new Vector3(999, 999, 0);

        /// <summary>
        /// Tries random cells whose square of the initial territory's radius lies in the field and
        /// holds no element; the notFound point (over 900) when every attempt fails.
        /// </summary>
        public static Vector3 SearchImmidiate()
        {
            int radius = SingletonEntity<PlayerTerritoryGenerator>.Instance.Radius;

            for (int i = 0; i < Attempts; i++)
            {
                // With GridSize 100 and radius 2, centres fall in 2..97, so the checked square
                // spans 0..99 and stays inside the field.
                Vector3 center = GridUnitUtils.GetRandomSpawnPositionForUnit(radius);

                if (IsAreaFree(center, radius))
                {
                    return center;
                }
            }

            return notFound;
        }

        static bool IsAreaFree(Vector3 center, int radius)
        {
            GameGrid grid = SingletonEntity<GameGrid>.Instance;

            // With radius 2 this checks a 5 x 5 square of 25 cells, and the first occupied or
            // outside cell ends the check early.
            for (int x = -radius; x <= radius; x++)
            {
                for (int y = -radius; y <= radius; y++)
                {
                    Vector3 index = center + new Vector3(x, y, 0);

                    if (!grid.IsIndexInside(index) || grid.GetElementAtIndex(index) != null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
