/*
 * Runs collision checks on every physics step during gameplay, covering live units, their trails
 * and power-ups, and passes each result to the units involved. Units join and leave LiveUnits
 * through spawn and despawn messages subscribed in Awake. Each pass gives every unit a circle at
 * its position, using one shared radius measured from a live unit's outline sprite. The pass then
 * checks power-up pickups and self-trail hits, and for pairs checks head-to-head contact first and
 * trail crossings second. A collision where exactly one unit is invincible is rewritten so that
 * unit is the killer.
 */
using Assets.Classes.Core;
using Assets.Classes.Core.Events;
using Assets.Classes.Core.States;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Units;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Classes.Game.CollisionDetection
{
    public class GameCollisionDetection : SingletonEntity<GameCollisionDetection>
    {
        /// <summary>
        /// Added to the outline half-width only when UnitCircleRadius is first measured; later
        /// changes do not affect the stored radius.
        /// </summary>
        public float UnitCircleRadiusOffset;
        /// <summary>
        /// Stays false until a live unit exists to measure, so the measurement is retried on later
        /// passes.
        /// </summary>
        private bool isUnitCircleRadiusInitialized;

        public GameCollisionDetection()
        {
            
        }

        /// <summary>
        /// Created in Awake. This class adds and removes entries only in the spawn and despawn
        /// handlers.
        /// </summary>
        public List<Unit> LiveUnits { get; private set; }

        private void InitializeUnits()
        {
            LiveUnits = new List<Unit>();
        }

        /// <summary>
        /// Checks a planned move of u from its current position to the destination against u's own
        /// trail. The oldest circle and the three newest are skipped, and circles are enlarged by
        /// 1.25. The result is false while the trail is disabled.
        /// </summary>
        public bool IsUnitPathIntersectsWithUnitTrail(Unit u, Vector3 destanation)
        {
            if (!u.Trail.IsTrailEnabled)
                return false;

            Vector3 p1 = u.transform.position;
            Vector3 p2 = destanation;

            return CirclesIntersection.IsLineIntersectsWithCircleSequence(u.Trail.Collider.CirclesSequence, 1.25f, 1, 3, p1, p2);
        }

        private void OnUnitSpawned(Unit u)
        {
            LiveUnits.Add(u);
        }

        private void OnUnitDespawned(Unit u)
        {
            LiveUnits.Remove(u);
        }

        private void InitializeEventHandlers()
        {
            GameMessenger.AddListener<Unit>(Unit.UnitSpawnedEN, OnUnitSpawned);
            GameMessenger.AddListener<Unit>(Unit.UnitDespawnedEN, OnUnitDespawned);
        }

        public float UnitCircleRadius { get; private set; }

        /// <summary>
        /// Example: an outline extents.x of 0.4 with an offset of 0.1 gives every unit a radius of
        /// 0.5.
        /// </summary>
        private void InitialzieUnitCircleRadiusIfNeeded()
        {
            if (isUnitCircleRadiusInitialized) return;
            isUnitCircleRadiusInitialized = true;

            Unit firstUnit = LiveUnits.FirstOrDefault();
            if (firstUnit != null)
                UnitCircleRadius = firstUnit.OutlineSpriteRenderer.bounds.extents.x + UnitCircleRadiusOffset;
            else
                isUnitCircleRadiusInitialized = false;
        }

        /// <summary>
        /// Only x and y are used. Until a radius is measured, UnitCircleRadius is 0.
        /// </summary>
        public Circle GetCircleForUnit(Unit u)
        {
            return new Circle(u.transform.position.x, u.transform.position.y, UnitCircleRadius);
        }

        /// <summary>
        /// If both units or neither are invincible, the collision comes back unchanged. Otherwise
        /// the invincible unit becomes the killer, with roles swapped in a new collision when it
        /// was the victim.
        /// </summary>
        public GameCollision PostProcessGameCollision(GameCollision c)
        {
            Unit killer = c.Killer;
            Unit victim = c.Victim;

            if (killer.IsInvinceable && victim.IsInvinceable)
                return c;
            if (!killer.IsInvinceable && !victim.IsInvinceable)
                return c;

            if (killer.IsInvinceable)
                return new GameCollision(c.Type, killer, victim);
            
            if (victim.IsInvinceable)
                return new GameCollision(c.Type, victim, killer);

            Debug.Log("PostProcessGameCollision(): logic error");
            return c; //logic error
        }

        /// <summary>
        /// The first argument is the proposed killer. Both units receive the same post-processed
        /// collision, and the method always reports true.
        /// </summary>
        private bool CreateTrailIntersectsCollision(Unit u1, Unit u2)
        {
            GameCollision gc = new GameCollision(GameCollisionType.UnitWithTrail, u1, u2);

            gc = PostProcessGameCollision(gc);

            u1.OnGameCollision(gc);
            u2.OnGameCollision(gc);
            return true;
        }

        /// <summary>
        /// u2's trail is tested against u1's head first. The unit whose head touches the other's
        /// trail is proposed as killer, and at most one collision is produced per pair per pass.
        /// </summary>
        private bool CheckUnitsTrailIntersects(Unit u1, Unit u2, Circle c1, Circle c2, UnitTrail t1, UnitTrail t2)
        {
            if (u1.IsDeath || u2.IsDeath)
                return false;

            TrailCollider tc1 = t1.Collider;
            TrailCollider tc2 = t2.Collider;

            if (tc2.IsIntersectsWithCircle(c1))
                return CreateTrailIntersectsCollision(u1, u2);

            if (tc1.IsIntersectsWithCircle(c2))
                return CreateTrailIntersectsCollision(u2, u1);


            return false;
        }

        private void SolveUnitsHeadsCollisionRandomVictimKiller(Unit u1, Unit u2)
        {
            float randomValue = Random.value;

            // Random.value lies in [0, 1], and only values above 0.5 make u1 the killer, so
            // exactly 0.5 makes u2 the killer.
            Unit killer = randomValue > 0.5f ? u1 : u2;
            Unit victim = randomValue > 0.5f ? u2 : u1;

            SolveUnitsHeadsCollision(killer, victim);
        }

        private void SolveUnitsHeadsCollision(Unit k, Unit v)
        {
            GameCollision gc = new GameCollision(GameCollisionType.UnitWithUnit, k, v);

            gc = PostProcessGameCollision(gc);

            k.OnGameCollision(gc);
            v.OnGameCollision(gc);
        }

        /// <summary>
        /// Returns true once the head circles overlap and both units have a center grid element,
        /// and the caller then skips the trail check for the pair. Missing grid data returns false
        /// without resolving anything.
        /// </summary>
        private bool CheckUnitsIntersects(Unit u1, Unit u2, Circle c1, Circle c2)
        {
            if (u1 == null || u2 == null)
                return false;

            if (u1.IsDeath || u2.IsDeath)
                return false;

            if (u1 == u2) return false;
            
			if (CirclesIntersection.IsCirclesIntersects(c1, c2))
			{
                if (u1.ThisFrameGridCollisionResult == null || u2.ThisFrameGridCollisionResult == null)
                    return false;
                
                IGridElement u1el = u1.ThisFrameGridCollisionResult.GetCenterCollidedElement();
                IGridElement u2el = u2.ThisFrameGridCollisionResult.GetCenterCollidedElement();

                if (u1el == null || u2el == null)
                    return false;

                // A unit is on safe ground when the grid element under its center is territory it
                // created.
                bool u1SafeMove = u1el.Creator == u1 && u1el.Type == GridElementType.UnitTerritory;
                bool u2SafeMove = u2el.Creator == u2 && u2el.Type == GridElementType.UnitTerritory;

                // When neither unit is safe, a unit with an active speed multiplier sequence beats
                // one without, and a tie is settled at random. When both are safe the outcome is
                // random; when exactly one is safe, that unit kills.
                if (!u1SafeMove && !u2SafeMove)
                {
                    if (u1.CurrentSpeedMultiplierSequence != null && u2.CurrentSpeedMultiplierSequence != null)
                    {
                        //both speedup
                        SolveUnitsHeadsCollisionRandomVictimKiller(u1, u2);
                    }
                    else if (u1.CurrentSpeedMultiplierSequence != null)
                    {
                        //unit 1 speedup
                        SolveUnitsHeadsCollision(u1, u2);
                    }
                    else if (u2.CurrentSpeedMultiplierSequence != null)
                    {
                        //unit 2 speedup
                        SolveUnitsHeadsCollision(u2, u1);
                    }
                    else //none speedups
                    {
                        //random dice
                        SolveUnitsHeadsCollisionRandomVictimKiller(u1, u2);
                    }
                }
                else if (u1SafeMove && u2SafeMove)
                {
                    //random dice
                    SolveUnitsHeadsCollisionRandomVictimKiller(u1, u2);
                }
                else
                {
                    //some unsafe
                    Unit killer = u1SafeMove ? u1 : u2;
                    Unit victim = u1SafeMove ? u2 : u1;

                    SolveUnitsHeadsCollision(killer, victim);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the unit's head against its own trail and reports a hit as a collision with the
        /// unit as both killer and victim.
        /// </summary>
        private bool CheckUnitSuicide(Unit u, Circle c, UnitTrail t)
        {
            if (u.IsDeath || !t.IsTrailEnabled)
                return false;

            // The oldest circle lies at the trail's start, by the own ground, and the newest ones
            // that a straight run keeps under the head are skipped: circles come at least
            // sqrt(1.7) radii apart.
            float trailRadius = t.Collider.CirclesSequence.CircleRadius;
            // Example: head radius 0.5 and trail radius 0.2 give 0.7 / 0.2608 ≈ 2.68, which floors
            // to 2, plus 1 gives 3 newest circles skipped.
            int recentCircles = Mathf.FloorToInt((c.Radius + trailRadius) / (trailRadius * Mathf.Sqrt(1.7f))) + 1;

            if (!t.Collider.IsIntersectsWithCircle(c, 1, recentCircles))
                return false;

            u.OnGameCollision(new GameCollision(GameCollisionType.UnitWithOwnTrail, u, u));
            return true;
        }

        /// <summary>
        /// Reports every collectible power-up that overlaps the unit circle, so one pass can
        /// collect several.
        /// </summary>
        private void CheckCollsiionWithPowerUps(Unit u, Circle uc)
        {
            foreach (Assets.Classes.Game.PowerUps.PowerUpBase pu in GameState<Gameplay>.Instance.CurrentPowerUps)
            {
                if (pu.CanCollect && CirclesIntersection.IsCirclesIntersects(uc, pu.CollisionCircle))
                {
                    u.OnCollisionWithPowerUp(pu);
                }
            }
            
        }

        private void UpdateCollisionDetection()
        {
            if (!GameState<Gameplay>.Instance.IsEnabled)
                return;

            int liveUnitsCount = LiveUnits.Count;
            // With no live units, the pass stops before trying to measure the radius.
            if (liveUnitsCount == 0) return;

            InitialzieUnitCircleRadiusIfNeeded();
           
            for (int i = 0; i < liveUnitsCount; i ++)
            {
                 Unit u1 = LiveUnits[i];
                Circle c1 = GetCircleForUnit(u1);
                UnitTrail t1 = u1.Trail;

                CheckCollsiionWithPowerUps(u1, c1);
                // A unit that hit its own trail skips its pair checks with later units in this
                // pass.
                if (CheckUnitSuicide(u1, c1, t1)) continue    ;   

                

                // Starting at i and skipping j == i means each pair is tested once, from the lower
                // index.
                for (int j = i; j < liveUnitsCount; j ++)
                {
                    if (i == j)
                        continue;

                     Unit u2 = LiveUnits[j];
                    Circle c2 = GetCircleForUnit(u2);
                    UnitTrail t2 = u2.Trail;

                   
                    // A head-to-head result rules out the trail check for this pair.
                    if (CheckUnitsIntersects(u1, u2, c1, c2)) continue;
                    CheckUnitsTrailIntersects(u1, u2, c1, c2, t1, t2);
                }
            }
        }

        #region unity methods

        /// <summary>
        /// The list is created before subscribing, so spawn messages always find it.
        /// </summary>
        void Awake()
        {
            InitializeUnits();
            InitializeEventHandlers();
        }

        /// <summary>
        /// Collision checks run at the physics rate, not once per rendered frame.
        /// </summary>
        void FixedUpdate()
        {
            UpdateCollisionDetection();
        }

        #endregion
    }
}
