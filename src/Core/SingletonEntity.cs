/*
 * Generic lazy singleton for MonoBehaviours. Instance returns the cached component, otherwise
 * finds one in the scene, otherwise creates a new persistent GameObject to host it. FetchInstance
 * reruns the scene search unconditionally. IsExist searches the scene on each call, while
 * IsExistFast checks only the cache.
 */
using UnityEngine;

namespace Assets.Classes.Core
{
    public class SingletonEntity<T> : MonoBehaviour where T : MonoBehaviour
    {
        static object _lock = new object();

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    // Unity's overloaded null check treats a destroyed component as null, so a
                    // destroyed instance triggers a fresh search.
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));

                        if (_instance == null)
                        {
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<T>();
                            singleton.name = "(singleton) " + typeof(T);

                            DontDestroyOnLoad(singleton);
                        }
                    }

                    return _instance;
                }
            }
        }

        private static T _instance;

        public static void FetchInstance()
        {
            // If no object of type T is in the scene, this leaves the cache null.
            _instance = (T)FindObjectOfType(typeof(T));
        }

        public static bool IsExist
        {
            get
            {
                return FindObjectOfType<T>() != null;
            }
        }

        public static bool IsExistFast
        {
            get
            {
                return _instance != null;
            }
        }

        void OnDestroy()
        {
        }
    }
}
