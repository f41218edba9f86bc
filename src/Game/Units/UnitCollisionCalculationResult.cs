using Assets.Classes.Game.Grid;

namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// Where a unit stands on the grid at one fixed step.
	/// </summary>
	public class UnitCollisionCalculationResult
	{
		public UnitCollisionCalculationResult(Unit unit)
		{
			Unit = unit;
		}

		public Unit Unit { get; private set; }
		
		public GridCollisionProbe Center { get; set; }

		public IGridElement GetCenterCollidedElement()
		{
			return GameGrid.Instance.GetElementAtIndex(Center.GridPoint);
		}
	}
}
