using System;
using Assets.Classes.Foundation.Extensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Classes.Core.Effects
{
    /// <summary>
    /// Full-screen image that fades in, raises InComplete while the screen is covered, then fades
    /// out and disables itself.
    /// </summary>
    public class BlinkEffect : MonoBehaviour
    {
        public Image Image;
        public float OutTime = 0.3f;

        public event EventHandler InComplete;

        /// <summary>
        /// Returns this effect so a caller can subscribe to InComplete before the fade-in ends.
        /// </summary>
        public BlinkEffect Play(float inTime)
        {
            Image.enabled = true;
            Image.color = Image.color.WithAlpha(0);
            Image.DOFade(1, inTime).OnComplete(OnFadeInComplete);
            return this;
        }

        private void OnFadeInComplete()
        {
            if (InComplete != null)
            {
                InComplete(this, EventArgs.Empty);
            }

            Image.DOFade(0, OutTime).OnComplete(() => { Image.enabled = false; });
        }
    }
}
