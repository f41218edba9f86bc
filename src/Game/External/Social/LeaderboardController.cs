/*
 * Reports scores and opens the leaderboard screen through the social and Google Play Games
 * plugins.
 */
using I2.Loc;
using UnityEngine; 

namespace Assets.Classes.Game.External.Social
{
    public static class LeaderboardController
    {
        public const string LeaderboardName = @"Score";

        public static void ReportScore(long score)
        {
            Debug.Log(score);
            // The unchecked cast to int wraps scores above int.MaxValue.
            AppAdvisory.social.LeaderboardManager.ReportScore((int) score);
        }
        public static void OpenUI()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(null);
        }
    }
}
