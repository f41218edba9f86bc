// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform: nobody is signed in here, so a
// leaderboard UI request is logged and refused.
// Test hook: PlayGamesPlatform.Instance.LeaderboardUIRequests (number of ShowLeaderboardUI calls).
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public int LeaderboardUIRequests { get; private set; }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            LeaderboardUIRequests++;
            Debug.Log("PlayGamesPlatform: ShowLeaderboardUI(" + (leaderboardId ?? "all") + ") refused, nobody is signed in");
        }
    }
}
