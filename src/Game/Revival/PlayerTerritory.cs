/*
 * Wraps a list of territory points. The constructor keeps the given list itself, so later changes
 * to that list show through.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Classes.Game.Revival
{
    public class PlayerTerritory
    {
        public PlayerTerritory(List<Vector3> rawTerriotory)
        {
            RawTerriotory = rawTerriotory;
        }

        public List<Vector3> RawTerriotory { get; private set; }
    }
}
