// Stand-in for DOTween's DG.Tweening.Sequence: it drives the tweens inserted into it on its own timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();

        internal Sequence() : base(Ease.Linear)
        {
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            TweenRunner.Remove(t);
            t.sequenceParent = this;
            t.sequencedPosition = atPosition + t.delay;
            children.Add(t);
            duration = Math.Max(duration, t.sequencedPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        internal override void Despawn()
        {
            base.Despawn();
            foreach (Tween child in children)
            {
                child.Despawn();
            }
        }

        internal override bool Startup()
        {
            return true;
        }

        internal override bool ApplyFraction(float fraction)
        {
            float time = EaseFunctions.Evaluate(ease, fraction) * duration;
            foreach (Tween child in children)
            {
                if (!child.active)
                {
                    continue;
                }

                float local = time - child.sequencedPosition;
                // A child whose start lies ahead of the time is left untouched, not rewound as in
                // DOTween, so going back before it keeps its last value.
                if (local < 0)
                {
                    continue;
                }

                float end = child.FullDuration;
                if (child.complete && local >= end)
                {
                    continue;
                }
                child.Goto(Math.Min(local, end));
            }
            return true;
        }
    }
}
