// Stand-in for AppAdvisory's AppAdvisory.social.LeaderboardManager: a reported score is logged and kept.
// Test hook: LeaderboardManager.ReportedScores (every reported score, in order).
using System.Collections.Generic;
using UnityEngine;

namespace AppAdvisory.social
{
    public static class LeaderboardManager
    {
        public static readonly List<int> ReportedScores = new List<int>();

        public static void ReportScore(int score)
        {
            Debug.Log("LeaderboardManager: score " + score + " reported");
            ReportedScores.Add(score);
        }
    }
}
