using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.IOMain
{
    /// <summary>
    /// The gameplay zoom widens with the player's share of the field, from MinZoom at none to
    /// MaxZoom at MaxZoomTerritory percent and above.
    /// </summary>
    public class IOGameCameraTerritoryZoom : SingletonEntity<IOGameCameraTerritoryZoom>
    {
        public float MinZoom = 4f;
        public float MaxZoom = 8f;
        public float MaxZoomTerritory = 40f;

        public float GetGameplayCameraZoom()
        {
            float territory = GameState<Gameplay>.Instance.GetUnitTerritory(Unit.Player);

            return Mathf.Lerp(MinZoom, MaxZoom, territory / MaxZoomTerritory);
        }
    }
}
