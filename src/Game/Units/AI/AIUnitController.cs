/*
 * Each frame, while gameplay runs and the unit lives, it first moves the waypoint index along the
 * route given by StartMovement and reports reached waypoints to the current handler, then runs
 * that handler and switches state by its result. A result can be held for a delay, and during that
 * time no handler is current. The handlers are built once in Awake, one per AIState.
 * CurrentDirection points at the current waypoint. IsPointVisible and IsPathClearOfOwnTrail are
 * checks open to anyone holding the controller.
 */
using System.Collections.Generic;
using Assets.Classes.Core.States;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Units.AI.States;
using UnityEngine;

namespace Assets.Classes.Game.Units.AI
{
    /// <summary>
    /// Steers a bot along the waypoints its current state handler sets, and moves between the
    /// handlers by their update results. Runs only while Gameplay is enabled and the unit lives.
    /// </summary>
    public class AIUnitController : UnitController
    {
        /// <summary>
        /// IsPointVisible scales this by a factor, so 2.5 with factor 2 sees points up to 5 units
        /// away in the XY plane.
        /// </summary>
        public float SightRadius = 2.5f;
        /// <summary>
        /// Lower bound of the reach distance in UpdateWaypoints, so a unit that barely moved still
        /// reaches a waypoint within 0.02 units.
        /// </summary>
        public float WaypointReachDistance = 0.02f;
        /// <summary>
        /// Minimum distance that a trail point ahead must keep from the straight path in
        /// IsPathClearOfOwnTrail.
        /// </summary>
        public float TrailClearance = 0.3f;

        Dictionary<AIState, AIStateHandler> handlers;
        AIStateHandler currentHandler;

        /// <summary>
        /// A state change waiting out its delay. While it is set, no handler runs, and
        /// pendingResultTime holds the Time.time at which the change is made.
        /// </summary>
        AIStateUpdateResult pendingResult;
        float pendingResultTime;

        /// <summary>
        /// Copy of the route; currentWaypoint indexes the next point and equals Count once the
        /// route is done or empty.
        /// </summary>
        List<Vector3> waypoints = new List<Vector3>();
        int currentWaypoint;
        /// <summary>
        /// Keeps CurrentDirection stable when no waypoint is left or the unit stands on one; it
        /// starts pointing up.
        /// </summary>
        Vector2 lastDirection = Vector2.up;
        Vector3 lastPosition;

        public Unit TargetUnit { get; private set; }

        public AIState CurrentState
        {
            // During a delayed switch the handler is cleared, so this reads None until the new
            // state is entered.
            get { return this.currentHandler != null ? this.currentHandler.State : AIState.None; }
        }

        public override Vector2 CurrentDirection
        {
            get
            {
                if (this.currentWaypoint < this.waypoints.Count)
                {
                    // The Vector3 difference converts to Vector2 and drops z. A waypoint exactly
                    // under the unit keeps the previous direction instead of a zero vector.
                    Vector2 toWaypoint = this.waypoints[this.currentWaypoint] - transform.position;
                    if (toWaypoint != Vector2.zero)
                    {
                        this.lastDirection = toWaypoint.normalized;
                    }
                }

                return this.lastDirection;
            }
        }

        public bool IsPointVisible(Vector3 point, float distanceFactor)
        {
            float radius = this.SightRadius * distanceFactor;

            // Compares squared lengths, so no square root is needed. Example: radius 2.5 and a
            // point offset by (2, 1.5) give 6.25 <= 6.25, so the point is visible.
            return ((Vector2)(point - transform.position)).sqrMagnitude <= radius * radius;
        }

        /// <summary>
        /// Whether the straight way to the destination keeps clear of the own open trail. Only
        /// the points ahead count: those beside or behind the head are moved away from. The
        /// oldest point, by the own ground, is left out as the collision detection does.
        /// </summary>
        public bool IsPathClearOfOwnTrail(Vector3 destination)
        {
            var trail = this.TargetUnit.Trail;
            if (!trail.IsTrailEnabled)
                return true;

            Vector2 head = transform.position;
            Vector2 path = (Vector2)destination - head;
            // A zero-length path crosses nothing.
            if (path == Vector2.zero)
                return true;

            for (int i = 1; i < trail.Points.Count; i++)
            {
                Vector2 toPoint = (Vector2)trail.Points[i] - head;
                float dot = Vector2.Dot(toPoint, path);

                // Counts only points whose angle from the path has a cosine above 0.1, about 84
                // degrees or less. A point at the head itself gives dot 0 and is skipped.
                if (dot <= 0.1f * toPoint.magnitude * path.magnitude)
                    continue;

                // dot / |path|² is the point's fraction along the path, capped at 1 so points
                // beyond the destination are measured to the destination. Example: path (4,0),
                // point offset (2,0.2): dot 8, fraction 0.5, nearest (2,0), distance 0.2 < 0.3, so
                // the path is blocked.
                Vector2 nearest = head + path * Mathf.Min(1f, dot / path.sqrMagnitude);
                if ((nearest - (Vector2)trail.Points[i]).magnitude < this.TrailClearance)
                    return false;
            }

            return true;
        }

        public void StartMovement(List<Vector3> waypoints)
        {
            // The list is copied, so later changes by the caller do not affect the route.
            // Resetting lastPosition makes the first step measure only motion from here.
            this.waypoints = new List<Vector3>(waypoints);
            this.currentWaypoint = 0;
            this.lastPosition = transform.position;
        }

        void Awake()
        {
            this.TargetUnit = GetComponent<Unit>();

            // Only these two states have handlers, and EnterState ignores any other state.
            this.handlers = new Dictionary<AIState, AIStateHandler>();
            AddHandler(new AICaptureTerritoryStateHandler(this));
            AddHandler(new AIKillUnitStateHandler(this));
        }

        void AddHandler(AIStateHandler handler)
        {
            // A later handler with the same State replaces the earlier one.
            this.handlers[handler.State] = handler;
        }

        void Update()
        {
            // A dead unit or disabled gameplay neither advances waypoints nor changes state.
            if (!GameState<Gameplay>.Instance.IsEnabled || this.TargetUnit.IsDeath)
                return;

            // Waypoints go first, so a handler gets this frame's arrival callbacks before its
            // OnStateUpdate.
            UpdateWaypoints();
            UpdateState();
        }

        /// <summary>
        /// A waypoint counts as reached within the last frame's step, so the unit does not
        /// overshoot it and turn back.
        /// </summary>
        void UpdateWaypoints()
        {
            Vector3 position = transform.position;
            // The reach distance is this frame's travel, but at least WaypointReachDistance.
            // Example: a move of 0.05 reaches a waypoint within 0.05, and standing still uses
            // 0.02.
            float step = Mathf.Max(((Vector2)(position - this.lastPosition)).magnitude, this.WaypointReachDistance);
            // Updated before any early return, so the step is always one frame's motion.
            this.lastPosition = position;

            if (this.currentWaypoint >= this.waypoints.Count)
                return;

            Vector3 waypoint = this.waypoints[this.currentWaypoint];
            if (((Vector2)(waypoint - position)).magnitude > step)
                return;

            // Advanced before the callbacks, so inside them the index and CurrentDirection already
            // look past the reached waypoint.
            this.currentWaypoint++;

            // With no handler, as during a delayed switch, waypoints still advance but no handler
            // is told.
            if (this.currentHandler == null)
                return;

            this.currentHandler.OnMovementWaypointReached(waypoint);

            // The last waypoint triggers both callbacks, the waypoint callback first and then the
            // destination callback.
            if (this.currentWaypoint == this.waypoints.Count)
            {
                this.currentHandler.OnMovementDestanationReached(waypoint);
            }
        }

        void UpdateState()
        {
            // Entry point: CaptureTerritory is entered on the first running frame, and again after
            // any switch that found no handler.
            if (this.currentHandler == null && this.pendingResult == null)
            {
                EnterState(AIState.CaptureTerritory, null);
                return;
            }

            if (this.pendingResult != null)
            {
                // Example: Delay 1.5 at Time.time 10 enters the new state on the first frame at or
                // after 11.5.
                if (Time.time >= this.pendingResultTime)
                {
                    var result = this.pendingResult;
                    this.pendingResult = null;
                    EnterState(result.NewState, result.NewStateDetails);
                }

                return;
            }

            // A null result keeps the current state.
            var updateResult = this.currentHandler.OnStateUpdate();
            if (updateResult == null)
                return;

            // The old handler always exits first. A result naming the same state resets that
            // handler and enters it anew.
            this.currentHandler.OnStateExit();
            this.currentHandler = null;

            if (updateResult.Delay > 0)
            {
                this.pendingResult = updateResult;
                this.pendingResultTime = Time.time + updateResult.Delay;
            }
            else
            {
                EnterState(updateResult.NewState, updateResult.NewStateDetails);
            }
        }

        void EnterState(AIState state, AIStateDetails details)
        {
            AIStateHandler handler;
            // An unknown state, None included, leaves currentHandler null, so the next UpdateState
            // falls back to CaptureTerritory.
            if (!this.handlers.TryGetValue(state, out handler))
                return;

            // The handler is reset from any earlier visit, then given the details (which may be
            // null), then entered, and only then made current.
            handler.ResetState();
            handler.ProcessStateDetails(details);
            handler.OnStateEnter();

            this.currentHandler = handler;
        }
    }
}
