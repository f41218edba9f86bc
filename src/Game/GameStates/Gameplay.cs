using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Core.Events;
using Assets.Classes.Core.States;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.CollisionDetection;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Grid.UtilClasses;
using Assets.Classes.Game.IOMain;
using Assets.Classes.Game.PowerUps;
using Assets.Classes.Game.Revival;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.TerrirotyGeneration;
using Assets.Classes.Game.Units;
using Assets.Classes.Game.Utils;
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Game.GameStates
{
    /// <summary>
    /// The run: units move only while this state is enabled. It makes and removes the units and
    /// power-ups and settles what their collisions and captures mean.
    /// </summary>
    public class Gameplay : GameState<Gameplay>
    {
        public GameObject PlayerPrefab;
        public GameObject AIPrefab;
        public int BotsCount;

        public List<GameObject> PowerUpPrefabs = new List<GameObject>();
        public int PowerUpsCount = 3;

        public float CaptureZoomTime = 0.5f;

        const int PowerUpPlaceAttempts = 50;

        public List<Unit> CurrentUnits { get; private set; }
        public List<PowerUpBase> CurrentPowerUps { get; private set; }

        /// <summary>
        /// The player's share of the field in percent, kept after its death for the game over.
        /// </summary>
        public float PlayerTerritory { get; private set; }
        public int UnitsEaten { get; private set; }

        public bool Is100PerentageTerrioty
        {
            get { return PlayerTerritory >= 100f; }
        }

        public bool IsRevivingInThisRun { get; set; }
        public bool WasRevivedInThisRun { get; set; }

        public Unit CreateUnit(UnitType type)
        {
            GameObject prefab = type == UnitType.Player ? PlayerPrefab : AIPrefab;

            Unit unit = Instantiate(prefab).GetComponent<Unit>();
            unit.Type = type;
            CurrentUnits.Add(unit);

            return unit;
        }

        public void DestroyUnit(Unit unit)
        {
            CurrentUnits.Remove(unit);
            Destroy(unit.gameObject);
        }

        public float GetUnitTerritory(Unit unit)
        {
            GameGrid grid = SingletonEntity<GameGrid>.Instance;
            int cells = grid.GetElemetsCreatedByUnit(unit, GridElementType.UnitTerritory).Count();

            return cells * 100f / (grid.GridSize * grid.GridSize);
        }

        /// <summary>
        /// The power-up stays in CurrentPowerUps until it is despawned: the collision detection
        /// is walking the list.
        /// </summary>
        public void ResolveUnitPowerUpCollect(Unit unit, PowerUpBase powerUp)
        {
            powerUp.Collect(unit);
        }

        /// <summary>
        /// The victim still holds its cells here; its death removes them.
        /// </summary>
        public void ResolveUnitCollisionVictim(Unit unit, GameCollision collision)
        {
            if (unit.IsControlledByPlayer)
            {
                RevivalData.Store(unit);
            }
        }

        public void ResolveUnitCollisionKiller(Unit unit, GameCollision collision)
        {
            if (unit.IsControlledByPlayer)
            {
                UnitsEaten++;
                SingletonEntity<SkillsManager>.Instance.OnPlayerKillsAI();
            }
        }

        /// <summary>
        /// Called before the unit's semi territory replaces the element. A trail stepped on is
        /// settled by the collision detection; a cell taken from the player's ground lowers its share.
        /// </summary>
        public void ResolveUnitSemiTerritoryCapture(Unit unit, IGridElement element)
        {
            if (element != null && element.Creator == Unit.Player && element.Type == GridElementType.UnitTerritory)
            {
                GameGrid grid = SingletonEntity<GameGrid>.Instance;
                PlayerTerritory -= 100f / (grid.GridSize * grid.GridSize);
            }
        }

        /// <summary>
        /// Any capture may take cells from the player, so its share is counted again after each.
        /// </summary>
        public void ResolveUnitTerritoryCapture(Unit unit)
        {
            if (!Unit.Player.IsDeath)
            {
                PlayerTerritory = GetUnitTerritory(Unit.Player);
            }

            if (!unit.IsControlledByPlayer) return;

            RevivalData.Store(unit);
            SingletonEntity<SkillsManager>.Instance.OnPlayerCapturedTerritory();

            float zoom = SingletonEntity<IOGameCameraTerritoryZoom>.Instance.GetGameplayCameraZoom();
            RoseCameraImplementation<IOGameCamera>.ImplementationInstance.StartZoomAnimation(zoom, CaptureZoomTime, Ease.OutQuad);

            if (Is100PerentageTerrioty)
            {
                OnPlayerDeath();
            }
        }

        public UnitDieReason GetUnitDieReasonByCollision(GameCollision collision)
        {
            switch (collision.Type)
            {
                case GameCollisionType.UnitWithTrail: return UnitDieReason.UnitWithTrail;
                case GameCollisionType.UnitWithUnit: return UnitDieReason.UnitWithUnit;
                case GameCollisionType.UnitWithOwnTrail: return UnitDieReason.UnitWithOwnTrail;
            }

            return UnitDieReason.Suicude;
        }

        Unit SpawnBot()
        {
            Unit bot = CreateUnit(UnitType.AI);
            GridElementsCollection territory = SingletonEntity<PlayerTerritoryGenerator>.Instance.GenerateTerritory(bot);

            Vector3 index = GridSpawnPointAsyncSearcherOperation.SearchImmidiate();
            if (index.x > 900 || index.y > 900)
            {
                index = GridUnitUtils.GetRandomSpawnPositionForUnit(0);
            }

            bot.Positionate(index);
            bot.MakeInitialTerritory(index, territory);
            bot.IsInMovement = true;

            return bot;
        }

        void PlacePowerUp()
        {
            GameGrid grid = SingletonEntity<GameGrid>.Instance;
            Vector3 index;
            int attempts = 0;

            do
            {
                if (attempts++ == PowerUpPlaceAttempts) return;
                index = GridUnitUtils.GetRandomSpawnPositionForUnit(0);
            }
            while (grid.GetElementAtIndex(index) != null);

            PowerUpBase powerUp = Instantiate(PowerUpPrefabs.SimpleRandom()).GetComponent<PowerUpBase>();
            powerUp.transform.position = grid.CalculateGridElementWorldPosition(index);

            CurrentPowerUps.Add(powerUp);
        }

        /// <summary>
        /// A collected power-up is destroyed after the collision pass, and replaced then.
        /// </summary>
        void OnPowerUpDespawned(PowerUpBase powerUp)
        {
            CurrentPowerUps.Remove(powerUp);

            if (IsEnabled)
            {
                PlacePowerUp();
            }
        }

        void OnUnitDespawned(Unit unit)
        {
            CurrentUnits.Remove(unit);

            bool shouldReplaceBot = IsEnabled && !unit.IsControlledByPlayer && !Unit.Player.IsDeath;
            if (shouldReplaceBot)
            {
                SpawnBot();
            }
        }

        void OnUnitDeathStarted(Unit unit)
        {
            if (IsEnabled && unit.IsControlledByPlayer)
            {
                OnPlayerDeath();
            }
        }

        /// <summary>
        /// The share the player held when it died, or the whole field, is what the run scored. Its
        /// revival data was stored at its last capture or at the collision, before the death removed
        /// its cells.
        /// </summary>
        void OnPlayerDeath()
        {
            IOGameData.BestTerritory = Mathf.Max(IOGameData.BestTerritory, PlayerTerritory);
            IOGameData.GamesPlayed++;
            IOGameData.GamesPlayedInThisSession++;

            SingletonEntity<Assets.Classes.Core.States.GameStates>.Instance.EnableState<GameOver>();
        }

        public override void OnGameStateEnter(object model)
        {
            SingletonEntity<AverageFPSCounter>.Instance.StartCounter();

            if (IsRevivingInThisRun)
            {
                IsRevivingInThisRun = false;
                WasRevivedInThisRun = true;
            }
            else
            {
                UnitsEaten = 0;
                WasRevivedInThisRun = false;
                SingletonEntity<SkillsManager>.Instance.OnNewRun();
            }

            PlayerTerritory = GetUnitTerritory(Unit.Player);
            RevivalData.Store(Unit.Player);

            int bots = CurrentUnits.Count(unit => !unit.IsControlledByPlayer);
            for (int i = bots; i < BotsCount; i++)
            {
                SpawnBot();
            }

            for (int i = CurrentPowerUps.Count; i < PowerUpsCount && PowerUpPrefabs.Count > 0; i++)
            {
                PlacePowerUp();
            }
        }

        void Awake()
        {
            CurrentUnits = new List<Unit>();
            CurrentPowerUps = new List<PowerUpBase>();
            GameMessenger.AddListener<Unit>(Unit.DeathStartedEN, OnUnitDeathStarted);
            GameMessenger.AddListener<Unit>(Unit.UnitDespawnedEN, OnUnitDespawned);
            GameMessenger.AddListener<PowerUpBase>(PowerUpBase.PowerUpDespawnedEN, OnPowerUpDespawned);
        }
    }
}
