/*
 * Gives each state type T a statically cached instance fetched from the GameStates singleton
 * through GetState<T>, so a state can be reached as T.Instance. HasInstance reports only whether
 * the cache is filled, and FetchInstance refreshes it unconditionally.
 */
using UnityEngine;
using DG.Tweening;

namespace Assets.Classes.Core.States
{
    public class GameState<T> : GameStateBase where T : GameStateBase
    {
        private static T instance;

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public static T Instance
        {
            get
            {
                T result = instance;
                if (ReferenceEquals(result, null))
                {
                    result = SingletonEntity<GameStates>.Instance.GetState<T>();
                    instance = result;
                }

                return result;
            }
        }

        protected void FetchInstance()
        {
            instance = SingletonEntity<GameStates>.Instance.GetState<T>();
        }
    }
}
