/*
 * Whether an emoji belongs to bots or to the player.
 */
namespace Assets.Classes.Game.Customization.Emoji
{
    public enum EmojiCarrier
    {
        Bot,
        Player
    }
}
