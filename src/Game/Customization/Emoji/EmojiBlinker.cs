/*
 * Shows a sprite briefly at the end of each repeating cycle set by SetBlinkData and follows unit
 * alpha changes through IUnitAlphaHandler.
 */
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.Units;
using UnityEngine;

namespace Assets.Classes.Game.Customization.Emoji
{
    public class EmojiBlinker : MonoBehaviour, IUnitAlphaHandler
    {
        private SpriteRenderer spriteRenderer;
        private EmojiBlinkData blinkData;
        private float time;

        /// <summary>
        /// Looked up lazily and cached, so it works whichever method runs first.
        /// </summary>
        private SpriteRenderer Renderer
        {
            get
            {
                if (spriteRenderer == null)
                {
                    spriteRenderer = GetComponent<SpriteRenderer>();
                }

                return spriteRenderer;
            }
        }

        public void SetBlinkData(EmojiBlinkData data)
        {
            blinkData = data;
            time = 0f;
            // The renderer starts hidden and the clock at zero, so a new cycle begins with the
            // sprite off.
            Renderer.sprite = data.BlinkSprite;
            Renderer.enabled = false;
        }

        private void Update()
        {
            if (blinkData == null) return;

            // With Interval 2 and Duration 0.15, time wraps every 2 seconds and the sprite shows
            // only while time is at least 1.85, the last 0.15 s of each cycle.
            time = (time + Time.deltaTime) % blinkData.Interval;
            Renderer.enabled = time >= blinkData.Interval - blinkData.Duration;
        }

        public void SetAlpha(float a)
        {
            // Only alpha changes; the colour channels are kept.
            Renderer.color = Renderer.color.WithAlpha(a);
        }

        public void OnAlphaAnimationStarted()
        {
        }

        public void OnAlphaAnimationCompleted()
        {
        }
    }
}
