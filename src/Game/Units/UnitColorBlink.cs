using UnityEngine;

namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// While enabled, swings the unit's outline between its default colour and BlinkColor, one
	/// swing per BlinkPeriod.
	/// </summary>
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
			
			float t = Mathf.PingPong(blinkTime * 2f / BlinkPeriod, 1f);
			Color color = Color.Lerp(Unit.DefaultOutlineColor, BlinkColor, t);
			color.a = Unit.OutlineColor.a;
			
			Unit.OutlineColor = color;
		}

		public void ForceStopAnimation()
		{
			blinkTime = 0f;
			Unit.OutlineColor = Unit.DefaultOutlineColor;
		}
	}
}
