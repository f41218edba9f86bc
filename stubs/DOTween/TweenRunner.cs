// Stand-in for DOTween's update loop, which the engine stand-in ticks once a frame; as in DOTween's safe
// mode, an error inside a tween is logged and kills that tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] running = tweens.ToArray();
            foreach (Tween t in running)
            {
                if (!t.active || t.sequenceParent != null)
                {
                    continue;
                }
                try
                {
                    t.Update(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Despawn();
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }
    }
}
