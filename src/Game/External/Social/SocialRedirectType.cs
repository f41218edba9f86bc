/*
 * The targets a social redirect can send the player to.
 */
namespace Assets.Classes.Game.External.Social
{
    public enum SocialRedirectType
    {
        Facebook,
        Twitter,
        RatingPage
    }
}
