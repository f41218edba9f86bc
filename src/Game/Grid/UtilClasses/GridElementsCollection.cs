using System.Collections.Generic;
using UnityEngine;

namespace Assets.Classes.Game.Grid.UtilClasses
{
    /// <summary>
    /// Cells of a territory as offsets from its centre cell.
    /// </summary>
    public class GridElementsCollection
    {
        public List<Vector3> Offsets = new List<Vector3>();
    }
}
