/*
 * Keeps one combined delegate per message name in a static dictionary. AddListener combines
 * handlers into it, RemoveListener takes them out and drops the name once none remain, and
 * Broadcast casts the stored delegate back to Action or Action<T> and invokes it. The static
 * constructor makes a MessengerHelper object the first time the class is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Classes.Core.Events
{
    /// <summary>
    /// Named messages with no argument or one typed argument; a name keeps one argument type. A
    /// message with no listener is dropped.
    /// </summary>
    public static class GameMessenger
    {
        private static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

        static GameMessenger()
        {
            new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
        }

        public static void AddListener(string eventName, Action handler)
        {
            AddDelegate(eventName, handler);
        }

        public static void AddListener<T>(string eventName, Action<T> handler)
        {
            AddDelegate(eventName, handler);
        }

        public static void RemoveListener(string eventName, Action handler)
        {
            RemoveDelegate(eventName, handler);
        }

        public static void RemoveListener<T>(string eventName, Action<T> handler)
        {
            RemoveDelegate(eventName, handler);
        }

        public static void Broadcast(string eventName)
        {
            Delegate listener;
            if (listeners.TryGetValue(eventName, out listener))
            {
                ((Action)listener)();
            }
        }

        /// <summary>
        /// Broadcasting with a T other than the registered argument type fails in the cast with
        /// InvalidCastException.
        /// </summary>
        public static void Broadcast<T>(string eventName, T arg)
        {
            Delegate listener;
            if (listeners.TryGetValue(eventName, out listener))
            {
                ((Action<T>)listener)(arg);
            }
        }

        private static void AddDelegate(string eventName, Delegate handler)
        {
            Delegate listener;
            listeners.TryGetValue(eventName, out listener);
            // Combining with a missing (null) entry yields the handler itself. The same handler
            // added twice runs twice, and Delegate.Combine throws if the name already holds
            // another delegate type.
            listeners[eventName] = Delegate.Combine(listener, handler);
        }

        private static void RemoveDelegate(string eventName, Delegate handler)
        {
            Delegate listener;
            if (listeners.TryGetValue(eventName, out listener))
            {
                listener = Delegate.Remove(listener, handler);
                // Delegate.Remove returns null once the last handler is gone; removing the key
                // then lets Broadcast skip the name.
                if (listener == null)
                {
                    listeners.Remove(eventName);
                }
                else
                {
                    listeners[eventName] = listener;
                }
            }
        }
    }
}
