using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.EasterEgg
{
    public class EasterEggController : SingletonEntity<EasterEggController>
    {
        public float PlayerDistance { get; private set; }

        public void ProcessPlayerMovement(Vector3 frameDelta)
        {
            PlayerDistance += frameDelta.magnitude;
        }
    }
}
