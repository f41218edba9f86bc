/*
 * Shows a "+amount" label for captured territory that fades out over FadeTime; a new capture
 * restarts the fade.
 */
using Assets.Classes.Core;
using Assets.Classes.Foundation.Extensions;
using DG.Tweening;
using UnityEngine.UI;

namespace Assets.Classes.Game.UI.GameplayUI
{
    public class UICaptureAmount : SingletonEntity<UICaptureAmount>
    {
        public Text AmountText;
        public int MinAmount = 1;
        public float FadeTime = 1f;

        private Tween fadeTween;

        public void PlayCaptureAnimationIfNeeded(int amount)
        {
            // Captures below MinAmount show nothing and leave any running fade alone.
            if (amount < MinAmount) return;

            if (fadeTween != null)
            {
                // The fade is killed without completing, so the label is not hidden before it is
                // shown again.
                fadeTween.Kill(false);
            }

            AmountText.text = "+" + amount;
            AmountText.enabled = true;
            // Alpha goes back to 1, since the killed fade may have stopped partway.
            AmountText.color = AmountText.color.WithAlpha(1f);

            fadeTween = DOTween.To(() => AmountText.color.a, a => AmountText.color = AmountText.color.WithAlpha(a), 0f, FadeTime)
                .OnComplete(() =>
                {
                    fadeTween = null;
                    AmountText.enabled = false;
                });
        }
    }
}
