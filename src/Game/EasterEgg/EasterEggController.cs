/*
 * A shared singleton that receives the player's per-frame movement delta through
 * ProcessPlayerMovement.
 */
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.EasterEgg
{
    public class EasterEggController : SingletonEntity<EasterEggController>
    {
        public void ProcessPlayerMovement(Vector3 frameDelta)
        {
        }
    }
}
