/*
 * Read-only view of a grid cell's content, shared between the grid and units.
 */
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Grid
{
    public interface IGridElement
    {
        Unit Creator { get; }
        GridElementType Type { get; }
        Vector3 Index { get; }
        Vector3 WorldPosition { get; }
    }
}
