using UnityEngine;

namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// Lets an update through once Interval seconds have passed since the last registered one.
	/// </summary>
	public class UnitUpdateTimeChecker : MonoBehaviour
	{
		public float Interval = 0.05f;
		
		float lastUpdateTime = float.NegativeInfinity;

		public bool ShouldUpdate()
		{
			return Time.time - lastUpdateTime >= Interval;
		}

		public void RegisterUpdate()
		{
			lastUpdateTime = Time.time;
		}
	}
}
