namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// When enabled, bots move faster by HardmodeAIUnitSpeedMultiplier.
	/// </summary>
	public static class UnitHardmode
	{
		public static bool IsHardmodeEnabled { get; set; }
		
		public static float HardmodeAIUnitSpeedMultiplier = 1.25f;
	}
}
