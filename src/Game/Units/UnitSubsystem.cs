namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// A part of a unit's logic; its log lines are tagged with its type name.
	/// </summary>
	public abstract class UnitSubsystem
	{
		protected UnitSubsystem(Unit unit)
		{
			Unit = unit;
		}

		public Unit Unit { get; private set; }
	}
}
