/*
 * Pulses a unit's outline between its default color and BlinkColor each frame, keeping the
 * outline's alpha. ForceStopAnimation restores the default color and restarts the cycle.
 */
using Assets.Classes.Foundation.Extensions;
using UnityEngine;

namespace Assets.Classes.Game.Units
{
	public class UnitColorBlink : MonoBehaviour
	{
		public Color BlinkColor = Color.white;
		public float BlinkPeriod = 0.3f;
		
		Unit unit;
		float blinkTime;

		Unit Unit
		{
			get
			{
				if (unit == null)
				{
					unit = GetComponent<Unit>();
				}
				
				return unit;
			}
		}

		void Update()
		{
			blinkTime += Time.deltaTime;
			
			// Scaling by 2 / BlinkPeriod gives one full there-and-back per period. With 0.3, t
			// reaches 1 at 0.15 s and returns to 0 at 0.3 s.
			float t = Mathf.PingPong(blinkTime * 2f / BlinkPeriod, 1f);
			Unit.OutlineColor = Color.Lerp(Unit.DefaultOutlineColor, BlinkColor, t).WithAlpha(Unit.OutlineColor.a);
		}

		public void ForceStopAnimation()
		{
			blinkTime = 0f;
			Unit.OutlineColor = Unit.DefaultOutlineColor;
		}
	}
}
