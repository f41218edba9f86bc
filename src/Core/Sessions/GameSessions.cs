/*
 * Tracks app sessions in the game database. Initialize decides whether this is the first session
 * ever or the first on this app version, loads the previous session's version, start time and
 * number, and writes the current values back. OnSessionTick accumulates the current session's
 * duration and the total played time, and flushes both as whole seconds at most once every five
 * seconds. Both methods read RoseGame.Instance.Database, so the database must exist before either
 * runs.
 */
using System;
using Assets.Classes.Core.Sessions;
using Assets.Classes.Core.Storage;
using Assets.Classes.Core;

namespace Assets.Classes.Core.Sessions
{
    public class GameSessions : IGameSessions
    {
        private DateTime lastSessionDurationCommit;
        private float sessionDurationCommitCooldown = 5; // 5 seconds

        public void Initialize()
        {
            IGameDatabase db = RoseGame.Instance.Database;

            // A first session is detected solely by the absence of the SessionStartDate key.
            bool isFirstSession = !db.ContainsKey("SessionStartDate");
            CurrentSessionVersion = UnityEngine.Application.version;
            CurrentSessionStartTime = DateTime.Now;
            lastSessionDurationCommit = DateTime.Now;

            if (isFirstSession)
            {
                IsFirstSession = true;
                IsFirstSessionOnThisVersion = true;

                CurrentSessionNumber = 1;
                db.SetString("SessionVersion", CurrentSessionVersion);
                db.SetDate("SessionStartDate", CurrentSessionStartTime);
                db.SetInt("SessionNumber", 1);
            }
            else
            {
                IsFirstSession = false;
                LastSessionVersion = db.GetString("SessionVersion");
                if (LastSessionVersion != CurrentSessionVersion)
                {
                    // When the versions match, this flag keeps its default of false.
                    IsFirstSessionOnThisVersion = true;
                }

                LastSessionVersion = db.GetString("SessionVersion");

                DateTime? lastSessionStartDate = db.GetDate("SessionStartDate");
                if (lastSessionStartDate.HasValue)
                {
                    LastSessionStartTime = lastSessionStartDate.Value;
                }

                // The number increments from the stored one; for example, a stored 3 makes this
                // session 4.
                CurrentSessionNumber = db.GetInt("SessionNumber") + 1;
                db.SetString("SessionVersion", CurrentSessionVersion);
                db.SetInt("SessionNumber", CurrentSessionNumber);
                db.SetDate("SessionStartDate", CurrentSessionStartTime);

                // The total resumes from its stored whole seconds, so fractions are lost each
                // time. For example, 12.7 is saved as 12.
                TotalPlayedTime = db.GetInt("TotalPlayedTime");
            }
        }

        public void OnSessionTick(float delta)
        {
            CurrentSessionDuration += delta;
            TotalPlayedTime += delta;

            // The cooldown is measured on the wall clock with DateTime.Now rather than by summing
            // the tick deltas.
            if ((DateTime.Now - lastSessionDurationCommit).TotalSeconds >= sessionDurationCommitCooldown)
            {
                IGameDatabase db = RoseGame.Instance.Database;
                db.SetInt("SessionDuration", (int)CurrentSessionDuration);
                db.SetInt("TotalPlayedTime", (int)TotalPlayedTime);
                lastSessionDurationCommit = DateTime.Now;
            }
        }

        public bool IsFirstSession { get; private set; }
        public bool IsFirstSessionOnThisVersion { get; private set; }
        public int CurrentSessionNumber { get; private set; }
        public string CurrentSessionVersion { get; private set; }
        public string LastSessionVersion { get; private set; }
        public DateTime CurrentSessionStartTime { get; private set; }
        public float CurrentSessionDuration { get; private set; }
        public float TotalPlayedTime { get; private set; }
        public DateTime LastSessionStartTime { get; private set; }
    }
}
