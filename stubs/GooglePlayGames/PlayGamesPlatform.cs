// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform (the sign-in and leaderboard service):
// nobody is signed in here, so a leaderboard UI request is logged and refused, as the real platform does
// before authentication.
// Test hook: PlayGamesPlatform.Instance.LeaderboardUIRequests (number of ShowLeaderboardUI calls).
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public int LeaderboardUIRequests { get; private set; }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            LeaderboardUIRequests++;
            Debug.Log("PlayGamesPlatform: ShowLeaderboardUI(" + (leaderboardId ?? "all") + ") refused, nobody is signed in");
        }
    }
}
