using UnityEngine;

namespace Assets.Classes.Game.Units.AI.States
{
    /// <summary>
    /// AIStateHandler reaches the singletons as SingletonEntity&lt;T&gt; without importing
    /// Assets.Classes.Core; this hands it the core's instance.
    /// </summary>
    static class SingletonEntity<T> where T : MonoBehaviour
    {
        public static T Instance
        {
            get { return Assets.Classes.Core.SingletonEntity<T>.Instance; }
        }
    }
}
