/*
 * Turns its sprite each frame to face the parent unit's movement direction. The unit's alpha fade
 * sets the sprite's alpha, and the fade start and end notices need no action here.
 */
using UnityEngine;
using Assets.Classes.Foundation.Extensions;

namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// A child sprite turned along the unit's movement direction (the sprite points up).
	/// </summary>
	public class UnitDirectionIndicator : MonoBehaviour, IUnitAlphaHandler
	{
		Unit unit;
		SpriteRenderer spriteRenderer;

		void Awake()
		{
			unit = GetComponentInParent<Unit>();
			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		void Update()
		{
			Vector3 direction = unit.CurrentMovementDirection;
			// Atan2 measures from +x, and the 90-degree offset aligns the up-pointing sprite. For
			// example, direction (1,0) gives a rotation of -90 degrees.
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
			
			transform.rotation = Quaternion.Euler(0f, 0f, angle - 90f);
		}

		public void SetAlpha(float a)
		{
			spriteRenderer.color = spriteRenderer.color.WithAlpha(a);
		}

		public void OnAlphaAnimationStarted()
		{
		}

		public void OnAlphaAnimationCompleted()
		{
		}
	}
}
