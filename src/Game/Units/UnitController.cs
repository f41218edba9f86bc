using UnityEngine;

namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// The direction a unit is steered in; Unit reads it every frame it moves.
	/// </summary>
	public class UnitController : MonoBehaviour
	{
		public virtual Vector2 CurrentDirection { get; protected set; }
	}
}
