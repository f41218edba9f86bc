/*
 * Kinds of offers the game-over screen can show.
 */
namespace Assets.Classes.Game.UI.UIGameOver
{
    public enum UIGameOverOfferType
    {
        RewardedVideo,
        SquareAd,
        NewSkill,
        NewEmoji,
        FreeGift,
        LikePublisher,
        FollowPublisher,
        Rate,
        Share
    }
}
