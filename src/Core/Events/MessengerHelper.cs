/*
 * Keeps the game object hosting this component alive across scene loads by marking it persistent
 * in Awake.
 */
using Assets.Classes.Core.Events;
using UnityEngine;

namespace Assets.Classes.Core.Events
{
    public class MessengerHelper : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
