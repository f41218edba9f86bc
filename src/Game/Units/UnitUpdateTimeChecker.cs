/*
 * Limits a caller to one update per Interval seconds of game time; the first check always passes
 * because the last time starts at negative infinity.
 */
using UnityEngine;

namespace Assets.Classes.Game.Units
{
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
