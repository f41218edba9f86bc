/*
 * Stores the field's cells in a GridSize by GridSize array and converts between world positions
 * and cell indexes. Indexes travel as Vector3, and x and y are rounded to the nearest integer on
 * every access. Adding an element replaces whatever held the cell, and each element is also
 * registered with its creating unit, whose list the territory queries read; removal undoes both.
 * The array is allocated in Awake, so no cell method may run before it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Game.Grid.UtilClasses;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Grid
{
    /// <summary>
    /// A square field of GridSize x GridSize cells. The centre of cell (0, 0) is at the object's
    /// position, cell (x, y) is x and y cells of ElementSize to the right and up.
    /// </summary>
    public class GameGrid : SingletonEntity<GameGrid>
    {
        public int GridSize = 100;
        public float ElementSize = 0.25f;

        /// <summary>
        /// Indexed [x, y]; a null entry is an empty cell.
        /// </summary>
        GridElementData[,] elements;

        void Awake()
        {
            // The size is read once here, so changing GridSize afterwards does not resize the
            // field.
            elements = new GridElementData[GridSize, GridSize];
        }

        public bool IsIndexInside(Vector3 index)
        {
            // Rounding makes a point like (3.4, -0.4) count as cell (3, 0), which is inside.
            int x = Mathf.RoundToInt(index.x);
            int y = Mathf.RoundToInt(index.y);

            return x >= 0 && y >= 0 && x < GridSize && y < GridSize;
        }

        public IGridElement GetElementAtIndex(Vector3 index)
        {
            // Out-of-field indexes give null, the same as an empty cell, so callers cannot tell
            // the two apart by the result.
            if (!IsIndexInside(index)) return null;

            return elements[Mathf.RoundToInt(index.x), Mathf.RoundToInt(index.y)];
        }

        public GridElementData GetElementData(IGridElement element)
        {
            // A direct cast, which throws for any IGridElement that is not a GridElementData.
            return (GridElementData)element;
        }

        public IGridElement AddElement(Vector3 index, GridElementType type, Unit creator, float time, bool animated)
        {
            if (!IsIndexInside(index)) return null;

            int x = Mathf.RoundToInt(index.x);
            int y = Mathf.RoundToInt(index.y);

            // Removing the old element first also takes it out of its creator's territory list, so
            // a cell never stays counted for two units.
            if (elements[x, y] != null)
            {
                RemoveElement(elements[x, y]);
            }

            Vector3 cell = new Vector3(x, y, 0);
            GridElementData element = new GridElementData(creator, type, cell, CalculateGridElementWorldPosition(cell));

            elements[x, y] = element;
            // Registering with the creator is what makes the element appear in
            // GetElemetsCreatedByUnit.
            creator.AddTerritoryElement(element);

            return element;
        }

        public List<IGridElement> AddElements(GridElementsCollection collection, Vector3 center, Unit creator, float time, bool animated)
        {
            // Offsets are relative to center: center (10, 10) and offset (-2, 1) target cell (8,
            // 11).
            List<Vector3> indexes = collection.Offsets.Select(offset => center + offset).ToList();

            // This overload always adds UnitTerritory cells.
            return AddElements(indexes, GridElementType.UnitTerritory, creator, time, animated);
        }

        public List<IGridElement> AddElements(List<Vector3> indexes, GridElementType type, Unit creator, float time, bool animated)
        {
            List<IGridElement> added = new List<IGridElement>();

            foreach (Vector3 index in indexes)
            {
                IGridElement element = AddElement(index, type, creator, time, animated);

                // Cells outside the field are skipped, so the result may hold fewer elements than
                // there were indexes.
                if (element != null)
                {
                    added.Add(element);
                }
            }

            return added;
        }

        public void RemoveElement(IGridElement element)
        {
            int x = Mathf.RoundToInt(element.Index.x);
            int y = Mathf.RoundToInt(element.Index.y);

            // The cell is cleared only if it still holds this element; an element that has since
            // replaced it stays.
            if (elements[x, y] == element)
            {
                elements[x, y] = null;
            }

            // The creator's list is updated even when the cell was already taken over.
            element.Creator.RemoveTerritoryElement(element);
        }

        /// <summary>
        /// Cells have no objects of their own to play a hide animation on, so every element is
        /// removed at once.
        /// </summary>
        public void RemoveElementsWithHideAnimationForVisibleElements(IEnumerable<IGridElement> elementsToRemove)
        {
            foreach (IGridElement element in elementsToRemove)
            {
                RemoveElement(element);
            }
        }

        public IEnumerable<IGridElement> GetElemetsCreatedByUnit(Unit unit)
        {
            return unit.GetTerritoryElements();
        }

        public IEnumerable<IGridElement> GetElemetsCreatedByUnit(Unit unit, GridElementType type)
        {
            // Where is lazy, so the filter runs when the result is enumerated and sees the
            // territory as it is at that moment.
            return unit.GetTerritoryElements().Where(element => element.Type == type);
        }

        public IEnumerable<IGridElement> GetElemetsCreatedByUnit(Unit unit, GridElementType[] types)
        {
            return unit.GetTerritoryElements().Where(element => types.Contains(element.Type));
        }

        public Vector3 CalculateGridElementIndexByWorldPosition(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;

            // With ElementSize 0.25, a local offset of (1.1, 0.4) gives 4.4 and 1.6, which is cell
            // (4, 2). The result is not clamped and may lie outside the field.
            return new Vector3(Mathf.RoundToInt(local.x / ElementSize), Mathf.RoundToInt(local.y / ElementSize), 0);
        }

        public Vector3 CalculateGridElementWorldPosition(Vector3 index)
        {
            Vector3 origin = transform.position;

            return new Vector3(origin.x + index.x * ElementSize, origin.y + index.y * ElementSize, origin.z);
        }

        /// <summary>
        /// Keeps the position within the centres of the edge cells, so it always maps to a cell of
        /// the field.
        /// </summary>
        public void AlignTransform(Transform target)
        {
            Vector3 min = CalculateGridElementWorldPosition(Vector3.zero);
            // With GridSize 100 and ElementSize 0.25, the allowed range runs from the origin to
            // 24.75 further along each axis.
            Vector3 max = CalculateGridElementWorldPosition(new Vector3(GridSize - 1, GridSize - 1, 0));

            Vector3 position = target.position;
            position.x = Mathf.Clamp(position.x, min.x, max.x);
            position.y = Mathf.Clamp(position.y, min.y, max.y);

            target.position = position;
        }
    }
}
