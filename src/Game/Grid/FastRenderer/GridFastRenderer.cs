using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.Grid.FastRenderer
{
    public class GridFastRenderer : SingletonEntity<GridFastRenderer>
    {
        Vector3 aabbMin;
        Vector3 aabbMax;

        /// <summary>
        /// The camera's viewport grown by half a cell, so that a partly seen cell counts as visible.
        /// </summary>
        public void CalculateAABB()
        {
            Bounds viewport = SingletonEntity<RoseCamera>.Instance.Viewport;
            float halfElement = SingletonEntity<GameGrid>.Instance.ElementSize / 2f;
            Vector3 margin = new Vector3(halfElement, halfElement, 0);

            aabbMin = viewport.min - margin;
            aabbMax = viewport.max + margin;
        }

        public bool IsGridElementVisible(GridElementData data)
        {
            Vector3 p = data.WorldPosition;

            return p.x >= aabbMin.x && p.x <= aabbMax.x && p.y >= aabbMin.y && p.y <= aabbMax.y;
        }
    }
}
