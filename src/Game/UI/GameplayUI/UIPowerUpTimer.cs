/*
 * Shrinks the power-up timer bar along x from full to zero over the power-up's duration, and hides
 * it at the end.
 */
using Assets.Classes.Core;
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Game.UI.GameplayUI
{
    public class UIPowerUpTimer : SingletonEntity<UIPowerUpTimer>
    {
        public RectTransform Line;

        private Tween lineTween;

        public void StartLineXScaleAnimation(float time)
        {
            if (lineTween != null)
            {
                // The old tween is killed without completing, so the bar is not hidden; it is
                // reset to full scale below.
                lineTween.Kill(false);
            }

            Line.gameObject.SetActive(true);
            Line.localScale = new Vector3(1f, Line.localScale.y, Line.localScale.z);

            // The ease is linear, so the bar length tracks the remaining time: half length after
            // 2.5 s of 5.
            lineTween = DOTween.To(() => Line.localScale.x, x => Line.localScale = new Vector3(x, Line.localScale.y, Line.localScale.z), 0f, time)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    lineTween = null;
                    Line.gameObject.SetActive(false);
                });
        }
    }
}
