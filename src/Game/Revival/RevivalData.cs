using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Revival
{
    public class RevivalData
    {
        public static RevivalData StoredData { get; private set; }

        public PlayerTerritory PlayerTerritory { get; private set; }

        /// <summary>
        /// Keeps the cells of the unit's full territory; call it before the unit's death removes
        /// them from the grid.
        /// </summary>
        public static void Store(Unit unit)
        {
            List<Vector3> cells = GameGrid.Instance
                .GetElemetsCreatedByUnit(unit, GridElementType.UnitTerritory)
                .Select(element => element.Index)
                .ToList();

            StoredData = new RevivalData();
            StoredData.PlayerTerritory = new PlayerTerritory(cells);
        }

        public Vector3 GetPlayerRandomPostion()
        {
            return PlayerTerritory.RawTerriotory.SimpleRandom();
        }
    }
}
