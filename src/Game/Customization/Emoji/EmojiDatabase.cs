using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using UnityEngine;

namespace Assets.Classes.Game.Customization.Emoji
{
    public class EmojiDatabase : SingletonEntity<EmojiDatabase>
    {
        public List<EmojiHolder> Emojis = new List<EmojiHolder>();
        public Sprite DefaultDeadSprite;

        /// <summary>
        /// The first unlocked emoji the player may carry.
        /// </summary>
        public EmojiData CurrentPlayerEmoji
        {
            get { return Emojis.First(h => h.Carrier == EmojiCarrier.Player && !h.IsLocked).Data; }
        }

        public EmojiHolder GetRandomEmojiHolderForCarrier(EmojiCarrier carrier)
        {
            List<EmojiHolder> holders = Emojis.Where(h => h.Carrier == carrier).ToList();
            return holders[Random.Range(0, holders.Count)];
        }

        public Sprite GetDeadSpriteForEmoji(EmojiData emoji)
        {
            return emoji.DeadSprite != null ? emoji.DeadSprite : DefaultDeadSprite;
        }

        /// <summary>
        /// Null when every emoji is unlocked.
        /// </summary>
        public EmojiData GetRandomLockedEmoji(bool onlyPlayerEmojis)
        {
            List<EmojiHolder> locked = Emojis.Where(h => h.IsLocked && (!onlyPlayerEmojis || h.Carrier == EmojiCarrier.Player)).ToList();

            if (locked.Count == 0)
            {
                return null;
            }

            return locked[Random.Range(0, locked.Count)].Data;
        }
    }
}
