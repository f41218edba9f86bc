/*
 * Session tracking: Initialize, then OnSessionTick with the elapsed time; the properties give
 * first-session flags, the session number, the last version, start times and the current duration.
 */
using System;

namespace Assets.Classes.Core.Sessions
{
    public interface IGameSessions
    {
        void Initialize();
        void OnSessionTick(float delta);

        bool IsFirstSession { get; }
        bool IsFirstSessionOnThisVersion { get; }
        int CurrentSessionNumber { get; }
        string LastSessionVersion { get; }
        DateTime CurrentSessionStartTime { get; }
        float CurrentSessionDuration { get; }
        DateTime LastSessionStartTime { get; }
    }
}
