using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.Grid;
using UnityEngine;

namespace Assets.Classes.Game.Units.AI.States
{
    /// <summary>
    /// Walks a rectangle out of the own territory and back, so the trail closes on it and the cells
    /// inside are captured. Away from the territory it first heads home by a way clear of its trail.
    /// </summary>
    public class AICaptureTerritoryStateHandler : AIStateHandler
    {
        static readonly Vector3[] directions = { Vector3.up, Vector3.right, Vector3.down, Vector3.left };

        public int MinLoopOutLength = 2;
        public int MaxLoopOutLength = 6;
        public int MinLoopWidth = 2;
        public int MaxLoopWidth = 6;

        Unit[] blacklist = new Unit[0];

        public AICaptureTerritoryStateHandler(AIUnitController controller) : base(controller)
        {
        }

        public override AIState State { get { return AIState.CaptureTerritory; } }

        /// <summary>
        /// A chase given up on hands its target over, and that unit is not chased again during
        /// this loop.
        /// </summary>
        public override void ProcessStateDetails(AIStateDetails details)
        {
            base.ProcessStateDetails(details);

            var killDetails = details as AIKillUnitStateDetails;
            this.blacklist = killDetails != null ? new[] { killDetails.TargetUnit } : new Unit[0];
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            var grid = SingletonEntity<GameGrid>.Instance;
            var index = grid.CalculateGridElementIndexByWorldPosition(this.AIContoller.TargetUnit.transform.position);

            if (IsOwnTerritory(index))
            {
                StartMovementByGridPath(CreateLoop(index));
            }
            else
            {
                StartMovementByPath(FindWayHome());
            }
        }

        public override AIStateUpdateResult OnStateUpdate()
        {
            var target = ProcessAttackUnitLogic(this.blacklist);
            if (target != null)
                return StartAttackUnitState(target);

            if (this.CurrentMovementStage == AIMovementStateStage.MovementComplete)
                return AIStateUpdateResult.Successfull(AIState.CaptureTerritory, null);

            return AIStateUpdateResult.Processing;
        }

        bool IsOwnTerritory(Vector3 index)
        {
            var e = SingletonEntity<GameGrid>.Instance.GetElementAtIndex(index);

            return e != null && e.Creator == this.AIContoller.TargetUnit && e.Type == GridElementType.UnitTerritory;
        }

        /// <summary>
        /// The nearest own cell that the bot reaches without crossing its trail, else a step
        /// aside (or ahead), after which the way home is looked for again.
        /// </summary>
        Vector3 FindWayHome()
        {
            var unit = this.AIContoller.TargetUnit;
            var grid = SingletonEntity<GameGrid>.Instance;
            var position = unit.transform.position;

            var home = grid.GetElemetsCreatedByUnit(unit, GridElementType.UnitTerritory)
                .Select(e => e.WorldPosition)
                .OrderBy(p => ((Vector2)(p - position)).sqrMagnitude)
                .Where(p => this.AIContoller.IsPathClearOfOwnTrail(p))
                .Take(1)
                .ToList();

            if (home.Count > 0)
                return home[0];

            var heading = unit.CurrentMovementDirection;
            var side = new Vector3(-heading.y, heading.x, 0) * (this.MinLoopWidth * grid.ElementSize);

            var way = position;
            foreach (var step in new[] { side, -side, heading * (this.MinLoopWidth * grid.ElementSize) })
            {
                way = grid.CalculateGridElementWorldPosition(ClampToField(grid.CalculateGridElementIndexByWorldPosition(position + step)));
                if (this.AIContoller.IsPathClearOfOwnTrail(way))
                    break;
            }

            return way;
        }

        /// <summary>
        /// Out along a direction past the territory's edge, across, back parallel to the way out,
        /// then across to the start.
        /// </summary>
        List<Vector3> CreateLoop(Vector3 start)
        {
            var outDirection = directions[Random.Range(0, directions.Length)];
            var sideDirection = Random.value > 0.5f ? new Vector3(outDirection.y, -outDirection.x, 0) : new Vector3(-outDirection.y, outDirection.x, 0);

            int edge = 0;
            while (IsOwnTerritory(start + outDirection * (edge + 1)))
            {
                edge++;
            }

            var outLength = edge + Random.Range(this.MinLoopOutLength, this.MaxLoopOutLength + 1);
            var width = Random.Range(this.MinLoopWidth, this.MaxLoopWidth + 1);

            var far = ClampToField(start + outDirection * outLength);
            var farSide = ClampToField(far + sideDirection * width);
            var nearSide = ClampToField(start + sideDirection * width);

            return new List<Vector3> { far, farSide, nearSide, start };
        }

        static Vector3 ClampToField(Vector3 index)
        {
            int last = SingletonEntity<GameGrid>.Instance.GridSize - 1;

            return index.Clamp(Vector3.zero, new Vector3(last, last, 0));
        }
    }
}
