using UnityEngine;

namespace Assets.Classes.Game.Units.AI.States
{
    /// <summary>
    /// Heads for the nearest point of the target's trail, re-aiming as the trail grows, until the
    /// target dies or closes its trail. A chase that would cross the own trail or takes too long is
    /// given up, and the target handed back so that it is not chased again at once.
    /// </summary>
    public class AIKillUnitStateHandler : AIStateHandler
    {
        public float MaxChaseTime = 6f;
        public float RetargetInterval = 0.2f;

        float lastRetargetTime;
        bool isTargetReachable;

        public AIKillUnitStateHandler(AIUnitController controller) : base(controller)
        {
        }

        public override AIState State { get { return AIState.KillUnit; } }

        public Unit Target { get; private set; }

        public override void ProcessStateDetails(AIStateDetails details)
        {
            base.ProcessStateDetails(details);

            this.Target = ((AIKillUnitStateDetails)details).TargetUnit;
        }

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.isTargetReachable = HeadForTargetTrail();
        }

        public override AIStateUpdateResult OnStateUpdate()
        {
            if (this.Target == null || this.Target.IsDeath)
                return AIStateUpdateResult.Successfull(AIState.CaptureTerritory, null);

            if (!this.Target.Trail.IsTrailEnabled)
                return AIStateUpdateResult.Failed(AIState.CaptureTerritory, null);

            if (Time.realtimeSinceStartup - this.lastRetargetTime > this.RetargetInterval)
                this.isTargetReachable = HeadForTargetTrail();

            if (!this.isTargetReachable || this.CurrentStateDuration > this.MaxChaseTime)
                return AIStateUpdateResult.Failed(AIState.CaptureTerritory, new AIKillUnitStateDetails(this.Target));

            return AIStateUpdateResult.Processing;
        }

        bool HeadForTargetTrail()
        {
            this.lastRetargetTime = Time.realtimeSinceStartup;

            var position = this.AIContoller.TargetUnit.transform.position;
            var nearest = this.Target.transform.position;
            var nearestDistance = float.MaxValue;

            foreach (var p in this.Target.Trail.Points)
            {
                var distance = ((Vector2)(p - position)).sqrMagnitude;
                if (distance < nearestDistance)
                {
                    nearest = p;
                    nearestDistance = distance;
                }
            }

            if (!this.AIContoller.IsPathClearOfOwnTrail(nearest))
                return false;

            StartMovementByPath(nearest);
            return true;
        }
    }
}
