// Stand-in for DOTween's DG.Tweening.Tween, Tweener and the getter/setter tweener core: tweens run on the
// engine's frame loop (TweenRunner) and start on the tick after their creation.
using System;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isIndependentUpdate;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal Sequence sequenceParent;
        internal float sequencedPosition;
        internal bool active = true;
        internal bool started;
        internal bool complete;
        internal float position;
        float elapsedDelay;

        internal Tween(Ease defaultEase)
        {
            ease = defaultEase;
            TweenRunner.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>
        /// The complete argument is ignored here, so the tween just stops where it is. In DOTween,
        /// Kill(true) first moves the tween to its end and fires OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            Despawn();
        }

        internal virtual void Despawn()
        {
            active = false;
        }

        internal void Update(float delta)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += delta;
                if (elapsedDelay < delay)
                {
                    return;
                }
                delta = elapsedDelay - delay;
            }
            Goto(position + delta);
            if (complete)
            {
                Despawn();
            }
        }

        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                if (!Startup())
                {
                    Despawn();
                    return;
                }
                if (onStart != null)
                {
                    onStart();
                }
                if (!active)
                {
                    return;
                }
            }

            float fullDuration = FullDuration;
            bool reachedEnd = time >= fullDuration;
            position = reachedEnd ? fullDuration : time;
            if (!reachedEnd)
            {
                complete = false;
            }

            if (!ApplyFraction(LoopFraction(position)))
            {
                Despawn();
                return;
            }
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (reachedEnd && !complete)
            {
                complete = true;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        float LoopFraction(float time)
        {
            if (duration <= 0)
            {
                return 1;
            }

            int loop;
            float local;
            if (loops >= 0 && time >= FullDuration)
            {
                loop = loops - 1;
                local = duration;
            }
            else
            {
                loop = (int)(time / duration);
                local = time - loop * duration;
            }

            float fraction = local / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                return 1 - fraction;
            }
            return fraction;
        }

        // Reads the start values; false when the tween's target is gone.
        internal abstract bool Startup();

        // Shows the tween at a fraction (0..1) of one loop; false when the tween's target is gone.
        internal abstract bool ApplyFraction(float fraction);
    }

    public abstract class Tweener : Tween
    {
        internal UnityEngine.Object target;

        internal Tweener() : base(Ease.OutQuad)
        {
        }

        bool IsTargetGone
        {
            get { return (object)target != null && target == null; }
        }

        internal override bool Startup()
        {
            if (IsTargetGone)
            {
                return false;
            }
            CaptureStartValue();
            return true;
        }

        internal override bool ApplyFraction(float fraction)
        {
            if (IsTargetGone)
            {
                return false;
            }
            Apply(EaseFunctions.Evaluate(ease, fraction));
            return true;
        }

        internal abstract void CaptureStartValue();

        internal abstract void Apply(float easedFraction);
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        T startValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target = null)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.target = target;
        }

        internal override void CaptureStartValue()
        {
            startValue = getter();
        }

        internal override void Apply(float easedFraction)
        {
            setter(lerp(startValue, endValue, easedFraction));
        }
    }
}
