namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// A part of a unit's logic; its log lines are tagged with its type name.
	/// </summary>
	public abstract class UnitSubsystem
	{
	}
}
