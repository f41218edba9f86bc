/*
 * Picks and times the behaviour of an AI unit's current state, and decides which other unit that
 * AI unit should go after. AIStateHandler is the base for state handlers. A handler receives
 * details through ProcessStateDetails, is stamped on OnStateEnter, is polled with OnStateUpdate
 * and hears movement callbacks from its AIUnitController. The attack logic is throttled to one
 * scan every 0.7–0.9 seconds. A scan first checks visibility, which trail length and invincibility
 * can change, and then makes weighted random rolls. AIStateUpdateResult tells the controller which
 * state comes next; a null result means the current state keeps running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Core.States;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Grid;
using UnityEngine;

namespace Assets.Classes.Game.Units.AI.States
{
    public class AIStateHandler
    {
        /// <summary>
        /// Random wait drawn for the current throttle window; it is re-rolled on every scan.
        /// </summary>
        float currentAttackUnitCheckInterval;

        /// <summary>
        /// Negative until the first scan, so the first call to ProcessAttackUnitLogic always scans.
        /// </summary>
        float lastAttackUnitCheckTime = -1;

        float attackUnitMinCheckInterval = 0.7f;
        float attackUnitMaxCheckInterval = 0.9f;

        /// <summary>
        /// A player-controlled unit whose trail collider holds more circles than this gets the
        /// widest visibility range and its own extra attack roll.
        /// </summary>
        int crazyPlayerTrailLenght = 34;

        /// <summary>
        /// Each probability p is used as "Random.value &gt; 1 - p", which passes about p of the
        /// time. For example, 0.75 passes when the value is above 0.25.
        /// </summary>
        float attackCrazyPlayerProbability = 0.75f;
        float attackInvisibleAiUnitProbability = 0.2f;
        float attackInvisiblePlayerUnitProbability = 0.08f;

        float attackPlayerUnitProbability = 0.6f;
        float attackAiUnitProbability = 0.33f;
        float attackUnitNearMyTerritoryProbability = 0.6f;


        public AIStateHandler(AIUnitController controller)
        {
            this.AIContoller = controller;
        }

        public AIUnitController AIContoller { get; private set; }

        /// <summary>
        /// Subclasses override this to report which AIState they handle.
        /// </summary>
        public virtual AIState State { get { return AIState.None; } }
        public float StateEnterTime { get; protected set; }

        public AIStateDetails StateDetails { get; private set; }

        public float CurrentStateDuration
        {
            // Uses unscaled real time, so changing the time scale does not change how long a state
            // appears to have run.
            get { return (Time.realtimeSinceStartup - this.StateEnterTime); }
        }

        /// <summary>
        /// Resets the state to default.
        /// </summary>
        public virtual void ResetState()
        {
        }

        /// <summary>
        /// Processes the state details before the state enter.
        /// </summary>
        public virtual void ProcessStateDetails(AIStateDetails details)
        {
            this.StateDetails = details;
        }

        /// <summary>
        /// Raises the state enter event.
        /// </summary>
        public virtual void OnStateEnter()
        {
            // If an override skips this base call, StateEnterTime and CurrentMovementStage keep
            // their values from the previous entry.
            this.StateEnterTime = Time.realtimeSinceStartup;

            this.CurrentMovementStage = AIMovementStateStage.MovingToDestanation;
        }
        /// <summary>
        /// Raises the state update event.
        /// </summary>
        public virtual AIStateUpdateResult OnStateUpdate()
        {
            // Processing is null, so the base handler never asks for a transition.
            return AIStateUpdateResult.Processing;
        }

        /// <summary>
        /// Raises the state exit event.
        /// </summary>
        public virtual void OnStateExit()
        {
        }


        public float GetUnitAttackProbability(Unit u)
        {
            return u.IsControlledByPlayer ? this.attackPlayerUnitProbability : this.attackAiUnitProbability;
        }

        public bool CanSeeAnyOtherUnitHead
        {
            get
            {
                // Only head positions are tested here, and the controller's own TargetUnit is
                // skipped.
                var units = GameState<Gameplay>.Instance.CurrentUnits;
                foreach (var u in units)
                {
                    if (u == this.AIContoller.TargetUnit)
                        continue;

                    if (CanSeeUnit(u, true))
                        return true;
                }

                return false;
            }
        }


        bool UnitInivisibleFactor(Unit u)
        {
            // A unit that is not invincible is always attackable once seen.
            if (!u.IsInvinceable)
                return true;

            if (u.IsControlledByPlayer)
                return false;


            // An invincible unit that is not player-controlled still passes about 20% of the time.
            // An invincible player-controlled unit never passes.
            return UnityEngine.Random.value > 1f - this.attackInvisibleAiUnitProbability;

        }

        bool CanSeeUnit(Unit u, bool onlyHead = false)
        {
            // This multiplier goes to IsPointVisible. A player-controlled unit with a long trail
            // is seen from farther away.
            float unitAdvancedVisibilityEffectDistance = 1.0f;

            if (u.IsControlledByPlayer)
            {
                if (u.Trail.IsTrailEnabled && u.Trail.Collider.CirclesSequence.Count > 20)
                {
                    unitAdvancedVisibilityEffectDistance = 1.8f;
                }
            }

            if (u.IsControlledByPlayer)
            {
                // This check runs after the 20-circle one and overrides it. A trail of 30 circles
                // gives 1.8, and a trail of 40 gives 2.3.
                if (u.Trail.IsTrailEnabled && u.Trail.Collider.CirclesSequence.Count > this.crazyPlayerTrailLenght)
                {
                    unitAdvancedVisibilityEffectDistance = 2.3f;
                }
            }

            var isHeadVisible = this.AIContoller.IsPointVisible(u.transform.position, unitAdvancedVisibilityEffectDistance);

            if (isHeadVisible)
                return UnitInivisibleFactor(u);

            if (onlyHead)
                return false;

            // If the head cannot be seen, the unit still counts as seen when any point of its
            // enabled trail is visible. The same invincibility roll then applies.
            if (u.Trail.IsTrailEnabled)
            {
                foreach (var v in u.Trail.Points)
                {
                    if (this.AIContoller.IsPointVisible(v, unitAdvancedVisibilityEffectDistance))
                        return UnitInivisibleFactor(u);
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance is unit near our territory.
        /// </summary>
        bool IsUnitNearMyTerritory(Unit u)
        {
            // The territory checked belongs to the controller's TargetUnit, the same unit that
            // attack scans leave out of their candidates.
            var elements = SingletonEntity<GameGrid>.Instance.GetElemetsCreatedByUnit(this.AIContoller.TargetUnit, GridElementType.UnitTerritory);

            var unitPos = SingletonEntity<GameGrid>.Instance.CalculateGridElementIndexByWorldPosition(u.transform.position);

            foreach (var e in elements)
            {
                // 1.69 is 1.3 squared. An element one cell away on a grid axis (squared distance
                // 1) counts as near, but a diagonal neighbour (squared distance 2) does not.
                if ((e.Index - unitPos).sqrMagnitude < 1.69f)
                {
                    return true;
                }
            }

            return false;
        }


        public virtual Unit ProcessAttackUnitLogic(params Unit[] blacklist)
        {
            // Between scans this returns null straight away. A scan happens only when the random
            // interval has passed since the last one.
            if (this.lastAttackUnitCheckTime < 0 || (Time.realtimeSinceStartup - this.lastAttackUnitCheckTime) > this.currentAttackUnitCheckInterval)
            {
                this.currentAttackUnitCheckInterval = UnityEngine.Random.Range(this.attackUnitMinCheckInterval, this.attackUnitMaxCheckInterval);
                this.lastAttackUnitCheckTime = Time.realtimeSinceStartup;

                // Units are tested in CurrentUnits order, and the first one that passes every roll
                // is returned. Units in the blacklist and the controller's TargetUnit are never
                // chosen.
                foreach (var u in GameState<Gameplay>.Instance.CurrentUnits.Where(unit => unit != AIContoller.TargetUnit && !blacklist.Contains(unit)))
                {
                    if (CanSeeUnit(u))
                    {
                        if (u == null)
                            continue;

                        // A seen unit whose trail is off is never chosen.
                        if(!u.Trail.IsTrailEnabled)
                            continue;

                        var unitAttackProbability = GetUnitAttackProbability(u);


                        if (u.IsControlledByPlayer)
                        {
                            // A player unit with a long trail gets a 0.75 roll first. If that roll
                            // fails, it falls through to the ordinary rolls below.
                            if (u.Trail.IsTrailEnabled && u.Trail.Collider.CirclesSequence.Count > this.crazyPlayerTrailLenght)
                            {
                                if (UnityEngine.Random.value > 1f - this.attackCrazyPlayerProbability)
                                    return u;
                            }
                        }


                        // Ordinary roll: 0.6 for a player-controlled unit, 0.33 for any other.
                        if (UnityEngine.Random.value > 1f - unitAttackProbability)
                        {
                            return u;
                        }
                        else
                        {
                            // After a failed ordinary roll, a unit next to this AI's territory
                            // gets one more 0.6 roll.
                            if (IsUnitNearMyTerritory(u))
                            {
                                if (UnityEngine.Random.value > 1f - this.attackUnitNearMyTerritoryProbability)
                                {
                                    return u;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }



        protected virtual AIStateUpdateResult StartAttackUnitState(Unit u)
        {
            // Reports the current state as Failed and names KillUnit, with the chosen unit, as the
            // next state.
            return AIStateUpdateResult.Failed(AIState.KillUnit, new AIKillUnitStateDetails(u));
        }


        public AIMovementStateStage CurrentMovementStage { get; protected set; }

        public virtual void OnMovementDestanationReached(Vector3 waypointPosition)
        {
            // The base handler moves CurrentMovementStage from MovingToDestanation, which
            // OnStateEnter sets, to MovementComplete here.
            this.CurrentMovementStage = AIMovementStateStage.MovementComplete;
        }


        public virtual void OnMovementWaypointReached(Vector3 waypointPosition)
        { }


        protected virtual void StartMovementByPath(Vector3 waypoint)
        {
            this.AIContoller.StartMovement(new List<Vector3> { waypoint });
        }

        protected virtual void StartMovementByGridPath(List<Vector3> gridWaypoints)
        {
            var list = new List<Vector3>();

            foreach (var p in gridWaypoints)
            {
                // Each grid coordinate is turned into a world position before it is handed to the
                // controller.
                list.Add(SingletonEntity<GameGrid>.Instance.CalculateGridElementWorldPosition(p));
            }

            this.StartMovementByPath(list);
        }

        protected virtual void StartMovementByPath(List<Vector3> waypoints)
        {
            this.AIContoller.StartMovement(waypoints);
        }


        public enum AIMovementStateStage
        {
            MovingToDestanation,
            MovementComplete,
        }

    }


    public class AIStateUpdateResult
    {
        public AIStateUpdateResult() { }
        public AIStateUpdateResult(AIStateUpdateResultType type, AIState newState, AIStateDetails details, float delay = 0)
        {
            this.Type = type;
            this.NewState = newState;
            this.NewStateDetails = details;

            this.Delay = delay;
        }

        /// <summary>
        /// Returns null rather than an object. Callers must treat a null result as "keep running
        /// the current state".
        /// </summary>
        public static AIStateUpdateResult Processing { get { return null; } }
        public static AIStateUpdateResult Successfull(AIState nextState, AIStateDetails details, float delay = 0)
        {
            return new AIStateUpdateResult(AIStateUpdateResultType.Successfull, nextState, details, delay);
        }

        public static AIStateUpdateResult Failed(AIState nextState, AIStateDetails details, float delay = 0)
        {
            return new AIStateUpdateResult(AIStateUpdateResultType.Failed, nextState, details, delay);
        }


        public AIStateUpdateResultType Type { get; set; }

        public AIState NewState { get; set; }
        public AIStateDetails NewStateDetails { get; set; }

        public float Delay { get; set; }
    }
}
