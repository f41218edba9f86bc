/*
 * Builds the offsets of a unit's starting territory around its centre. Radius also sets the square
 * that the spawn search keeps free.
 */
using Assets.Classes.Core;
using Assets.Classes.Game.Grid.UtilClasses;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.TerrirotyGeneration
{
    public class PlayerTerritoryGenerator : SingletonEntity<PlayerTerritoryGenerator>
    {
        public int Radius = 2;

        /// <summary>
        /// A disc of cells: with radius 2, the 5x5 square without its corners.
        /// </summary>
        public GridElementsCollection GenerateTerritory(Unit unit)
        {
            GridElementsCollection territory = new GridElementsCollection();

            for (int x = -Radius; x <= Radius; x++)
            {
                for (int y = -Radius; y <= Radius; y++)
                {
                    // The bound R*R + R lets in cells slightly past the circle. With Radius 2 the
                    // limit is 6, so (2, 1) at 5 stays, the corners at 8 drop, and 21 cells
                    // remain.
                    if (x * x + y * y <= Radius * Radius + Radius)
                    {
                        territory.Offsets.Add(new Vector3(x, y, 0));
                    }
                }
            }

            return territory;
        }
    }
}
