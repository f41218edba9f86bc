/*
 * A record of one grid cell's content: its creating unit, type, cell index and world position, all
 * fixed at construction, plus an IsHided flag.
 */
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Grid
{
    public class GridElementData : IGridElement
    {
        public GridElementData(Unit creator, GridElementType type, Vector3 index, Vector3 worldPosition)
        {
            Creator = creator;
            Type = type;
            Index = index;
            WorldPosition = worldPosition;
        }

        public Unit Creator { get; private set; }
        public GridElementType Type { get; private set; }
        public Vector3 Index { get; private set; }
        public Vector3 WorldPosition { get; private set; }

        public bool IsHided { get; private set; }

        public void SetHided()
        {
            IsHided = true;
        }

        /// <summary>
        /// Only clears IsHided again after SetHided raised it; nothing is animated in this class.
        /// </summary>
        public void StartAlphaFadeAnimation()
        {
            IsHided = false;
        }
    }
}
