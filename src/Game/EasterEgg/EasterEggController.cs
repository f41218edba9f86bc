using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.EasterEgg
{
    /// <summary>
    /// Adds up the distance the player has moved.
    /// </summary>
    public class EasterEggController : SingletonEntity<EasterEggController>
    {
        public float PlayerDistance { get; private set; }

        public void ProcessPlayerMovement(Vector3 frameDelta)
        {
            PlayerDistance += frameDelta.magnitude;
        }
    }
}
