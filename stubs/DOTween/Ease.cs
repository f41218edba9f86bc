// Stand-in for DOTween's DG.Tweening.Ease and LoopType: the ease curves (the standard Penner formulas)
// and loop kinds that the tweens of this stand-in evaluate. No test hooks.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    internal static class EaseFunctions
    {
        const float BackOvershoot = 1.70158f;
        const float BackInOutOvershoot = BackOvershoot * 1.525f;
        const float ElasticPeriod = (float)(2 * Math.PI / 3);
        const float ElasticInOutPeriod = (float)(2 * Math.PI / 4.5);

        // Maps the time fraction t (0..1) to the eased fraction; Back and Elastic overshoot 0..1.
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - Pow(-2 * t + 2, 4) / 2;
                case Ease.InExpo: return t <= 0 ? 0 : Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return t < 0.5f ? Pow(2, 20 * t - 10) / 2 : (2 - Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2
                        : ((float)Math.Sqrt(1 - Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return -Pow(2, 10 * t - 10) * (float)Math.Sin((t * 10 - 10.75f) * ElasticPeriod);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return Pow(2, -10 * t) * (float)Math.Sin((t * 10 - 0.75f) * ElasticPeriod) + 1;
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return t < 0.5f
                        ? -(Pow(2, 20 * t - 10) * (float)Math.Sin((20 * t - 11.125f) * ElasticInOutPeriod)) / 2
                        : Pow(2, -20 * t + 10) * (float)Math.Sin((20 * t - 11.125f) * ElasticInOutPeriod) / 2 + 1;
                case Ease.InBack: return (BackOvershoot + 1) * t * t * t - BackOvershoot * t * t;
                case Ease.OutBack: return 1 + (BackOvershoot + 1) * Pow(t - 1, 3) + BackOvershoot * Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? Pow(2 * t, 2) * ((BackInOutOvershoot + 1) * 2 * t - BackInOutOvershoot) / 2
                        : (Pow(2 * t - 2, 2) * ((BackInOutOvershoot + 1) * (t * 2 - 2) + BackInOutOvershoot) + 2) / 2;
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;
            }
            return t;
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1 / d)
            {
                return n * t * t;
            }
            if (t < 2 / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        static float Pow(float x, float p)
        {
            return (float)Math.Pow(x, p);
        }
    }
}
