// Stand-in for Unity's UnityEngine.Input and KeyCode: the keys that the host holds
// (EngineHost.PressKey/ReleaseKey), sampled at the start of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A = 97,
        D = 100,
        G = 103,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> current = new HashSet<KeyCode>();
        private static HashSet<KeyCode> previous = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key)
        {
            return current.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return current.Contains(key) && !previous.Contains(key);
        }
    }
}
