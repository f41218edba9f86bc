// Stand-in for DOTween's DG.Tweening.Ease and LoopType, with the ease curves (Penner's formulas).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only four of DOTween's ease types.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutQuad,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    internal static class EaseFunctions
    {
        const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.OutBack: return 1 + (BackOvershoot + 1) * Pow(t - 1, 3) + BackOvershoot * Pow(t - 1, 2);
            }
            return t;
        }

        static float Pow(float x, float p)
        {
            return (float)Math.Pow(x, p);
        }
    }
}
