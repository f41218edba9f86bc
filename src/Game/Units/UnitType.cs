/*
 * Tells the player's unit apart from the AI-controlled ones.
 */
namespace Assets.Classes.Game.Units
{
	public enum UnitType
	{
		Player,
		AI
	}
}
