/*
 * Turns the arrow or WASD keys into the unit's direction, starting facing up. With no key held, or
 * with opposite keys cancelling, the last direction is kept.
 */
using UnityEngine;

namespace Assets.Classes.Game.Units
{
	public class UserInputUnitController : UnitController
	{
		void Awake()
		{
			CurrentDirection = Vector2.up;
		}

		static float GetAxis(KeyCode negative, KeyCode negativeAlt, KeyCode positive, KeyCode positiveAlt)
		{
			float value = 0f;
			
			if (Input.GetKey(negative) || Input.GetKey(negativeAlt)) value -= 1f;
			if (Input.GetKey(positive) || Input.GetKey(positiveAlt)) value += 1f;
			
			return value;
		}

		void Update()
		{
			Vector2 direction = new Vector2(
				GetAxis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D),
				GetAxis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W));
			
			if (direction != Vector2.zero)
			{
				// Normalized so diagonals match straight moves in length: (1,1) becomes about
				// (0.71, 0.71).
				CurrentDirection = direction.normalized;
			}
		}
	}
}
