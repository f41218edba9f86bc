/*
 * Game-wide singleton that, on Awake, turns off the profiler outside debug builds, initializes
 * DOTween, and creates the PlayerPrefs-backed database and the session tracker. Each Update then
 * feeds unscaled frame time to the sessions.
 */
using Assets.Classes.Core.Sessions;
using Assets.Classes.Core.Storage;
using DG.Tweening;
using UnityEngine;

namespace Assets.Classes.Core
{
    public class RoseGame : SingletonEntity<RoseGame>
    {
        public string CustomLanguage;

        protected virtual void Start()
        {
        }

        public IGameDatabase Database { get; private set; }
        public IGameSessions Sessions { get; private set; }

        protected virtual void Awake()
        {
            if (!Debug.isDebugBuild)
            {
                UnityEngine.Profiling.Profiler.enabled = false;
            }

            DOTween.Init();

            Database = new PlayerPrefsGameDatabase();
            // Database must be assigned before Initialize, because GameSessions reads
            // RoseGame.Instance.Database.
            Sessions = new GameSessions();
            Sessions.Initialize();
        }

        protected virtual void Update()
        {
            Sessions.OnSessionTick(Time.unscaledDeltaTime);
        }
    }
}
