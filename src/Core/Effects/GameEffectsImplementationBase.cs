/*
 * Gives each T one cached instance: the first read takes SingletonEntity<T>.Instance and stores it
 * in a static field, which each closed type has separately. The test is a plain reference check,
 * so a null result is fetched again on the next read.
 */
using UnityEngine;

namespace Assets.Classes.Core.Effects
{
    public abstract class GameEffectsImplementationBase<T> : MonoBehaviour where T : GameEffectsImplementationBase<T>
    {
        private static T implementationInstance;

        public static T ImplementationInstance
        {
            get
            {
                T result = implementationInstance;
                if (ReferenceEquals(result, null))
                {
                    result = SingletonEntity<T>.Instance;
                    implementationInstance = result;
                }

                return result;
            }
        }
    }
}
