namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// Suicude is a unit that lost all its territory; the others follow GameCollisionType.
	/// </summary>
	public enum UnitDieReason
	{
		Suicude,
		UnitWithTrail,
		UnitWithUnit,
		UnitWithOwnTrail
	}
}
