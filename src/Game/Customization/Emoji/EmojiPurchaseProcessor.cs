/*
 * Checks whether the player's saved gem total covers the price of one emoji; it never spends any
 * gems.
 */
using Assets.Classes.Core;
using Assets.Classes.Game.PowerUps;

namespace Assets.Classes.Game.Customization.Emoji
{
    public class EmojiPurchaseProcessor : SingletonEntity<EmojiPurchaseProcessor>
    {
        public int EmojiPrice = 100;

        public bool IsEnoughGemsToPurchaseEmoji
        {
            // The comparison is >=, so a balance of exactly EmojiPrice (100 by default) counts as
            // enough.
            get { return GemPowerUp.StoredGems >= EmojiPrice; }
        }
    }
}
