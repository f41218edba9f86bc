/*
 * Serializable emoji records: blink timing, an emoji's sprites and flags, and a holder that tags
 * emoji data with its carrier and lock state.
 */
using System;
using UnityEngine;

namespace Assets.Classes.Game.Customization.Emoji
{
    [Serializable]
    public class EmojiBlinkData
    {
        public Sprite BlinkSprite;
        /// <summary>
        /// Interval is the cycle length and Duration the visible part at its end, as EmojiBlinker
        /// uses them.
        /// </summary>
        public float Interval = 2f;
        public float Duration = 0.15f;
    }

    [Serializable]
    public class EmojiData
    {
        public Sprite Sprite;
        public Sprite DeadSprite;
        public bool NoDeathSprite;
        public bool IsBlinkable;
        public EmojiBlinkData BlinkData;
    }

    [Serializable]
    public class EmojiHolder
    {
        public EmojiData Data;
        public EmojiCarrier Carrier;
        public bool IsLocked;
    }
}
