/*
 * Runs CaptureTerritoryAlgorithm2 and UnitOutlineFixer directly on cells placed by hand on the
 * scene's grid. The owners are inactive units. Each test removes its cells and destroys its owners
 * at the end, so that the shared grid holds none of them for later tests.
 */
using System.Linq;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Grid.Algorithms;
using Assets.Classes.Game.Units;
using UnityEngine;
using Xunit;

public class GridTests
{
    // The scene's grid is the one GameGrid.Instance keeps for the process. An inactive object keeps
    // the unit's Awake from running: the unit is only the cells' owner.
    static Unit CreateOwner()
    {
        ArenaScene.Build();
        GameObject go = new GameObject("Owner");
        go.SetActive(false);
        return go.AddComponent<Unit>();
    }

    static void Add(Unit owner, GridElementType type, int x, int y)
    {
        GameGrid.Instance.AddElement(new Vector3(x, y, 0), type, owner, 0f, false);
    }

    static void Clear(Unit owner)
    {
        GameGrid.Instance.RemoveElementsWithHideAnimationForVisibleElements(GameGrid.Instance.GetElemetsCreatedByUnit(owner).ToArray());
        Object.Destroy(owner.gameObject);
    }

    [Fact]
    public void CaptureTakesTheCellsInsideTerritoryAndTrailOnly()
    {
        Unit owner = CreateOwner();
        Unit other = CreateOwner();

        // Territory row y 10 from x 10 to 14, trail columns x 10 and x 14 from y 11 to 14, and
        // trail row y 14 from x 11 to 13 form a closed ring.
        for (int x = 10; x <= 14; x++)
        {
            Add(owner, GridElementType.UnitTerritory, x, 10);
        }
        for (int y = 11; y <= 14; y++)
        {
            Add(owner, GridElementType.UnitSemiTerritory, 14, y);
            Add(owner, GridElementType.UnitSemiTerritory, 10, y);
        }
        for (int x = 11; x <= 13; x++)
        {
            Add(owner, GridElementType.UnitSemiTerritory, x, 14);
        }
        // (12,12) lies inside the ring but belongs to another unit. (16,12) lies outside the ring.
        Add(other, GridElementType.UnitTerritory, 12, 12);
        Add(other, GridElementType.UnitTerritory, 16, 12);

        var captured = CaptureTerritoryAlgorithm2.GetCapturedPointsForUnit(owner);

        // The 9 cells are the 3 by 3 interior from (11,11) to (13,13). They include the other
        // unit's (12,12) cell but not the ring itself.
        Assert.Equal(9, captured.Count);
        Assert.Contains(new Vector3(12, 12, 0), captured);

        // Removing (10,12) opens the ring, so nothing counts as enclosed.
        GameGrid.Instance.RemoveElement(GameGrid.Instance.GetElementAtIndex(new Vector3(10, 12, 0)));

        Assert.Empty(CaptureTerritoryAlgorithm2.GetCapturedPointsForUnit(owner));

        Clear(owner);
        Clear(other);
    }

    [Fact]
    public void OutlineFixerClosesOnlyOpenDiagonalSteps()
    {
        Unit owner = CreateOwner();
        Add(owner, GridElementType.UnitTerritory, 32, 32);
        // The step from (30,30) to (31,31) is diagonal with no owned cell beside both. The step
        // from (32,31) to (33,32) is already joined by the territory cell at (32,32).
        Add(owner, GridElementType.UnitSemiTerritory, 30, 30);
        Add(owner, GridElementType.UnitSemiTerritory, 31, 31);
        Add(owner, GridElementType.UnitSemiTerritory, 32, 31);
        Add(owner, GridElementType.UnitSemiTerritory, 33, 32);

        UnitOutlineFixer.FixUnitOutlineIfNeeded(owner);

        IGridElement closing = Assert.Single(new[] { new Vector3(30, 31, 0), new Vector3(31, 30, 0) }
            .Select(index => GameGrid.Instance.GetElementAtIndex(index)),
            element => element != null && element.Creator == owner);
        Assert.Equal(GridElementType.UnitSemiTerritory, closing.Type);
        // The five placed cells plus one closing cell make 6, so the step that was already joined
        // gets no cell.
        Assert.Equal(6, owner.GetTerritoryElements().Count);

        Clear(owner);
    }
}
