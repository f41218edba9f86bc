/*
 * A singleton list of emoji holders, with lookups for the current player emoji, a random emoji per
 * carrier, a dead sprite and a random locked emoji.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Foundation.Extensions;
using UnityEngine;

namespace Assets.Classes.Game.Customization.Emoji
{
    public class EmojiDatabase : SingletonEntity<EmojiDatabase>
    {
        public List<EmojiHolder> Emojis = new List<EmojiHolder>();
        public Sprite DefaultDeadSprite;

        public EmojiData CurrentPlayerEmoji
        {
            // First throws when there is no unlocked player holder; list order decides which
            // unlocked one is current.
            get { return Emojis.First(h => h.Carrier == EmojiCarrier.Player && !h.IsLocked).Data; }
        }

        public EmojiHolder GetRandomEmojiHolderForCarrier(EmojiCarrier carrier)
        {
            // Filters by carrier and then picks one with equal chance; a carrier with no holders
            // throws in SimpleRandom.
            return Emojis.Where(h => h.Carrier == carrier).ToList().SimpleRandom();
        }

        public Sprite GetDeadSpriteForEmoji(EmojiData emoji)
        {
            return emoji.DeadSprite != null ? emoji.DeadSprite : DefaultDeadSprite;
        }

        public EmojiData GetRandomLockedEmoji(bool onlyPlayerEmojis)
        {
            List<EmojiHolder> locked = Emojis.Where(h => h.IsLocked && (!onlyPlayerEmojis || h.Carrier == EmojiCarrier.Player)).ToList();

            // With no locked candidates it returns null rather than calling SimpleRandom on an
            // empty list.
            if (locked.Count == 0)
            {
                return null;
            }

            return locked.SimpleRandom().Data;
        }
    }
}
