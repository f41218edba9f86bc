// Stand-in for Unity's small engine services: Debug, Random, Application, Screen, Rigidbody2D, the Java
// bridge (no Java VM here: calls are logged), Profiler, ContextMenu and SocialPlatforms.ILocalUser.
// Test hook: Application.OpenedURLs (every URL opened, in order).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        void Log(LogType logType, string tag, object message);
    }

    public class Logger : ILogger
    {
        public void Log(LogType logType, string tag, object message)
        {
            Write(logType, tag + ": " + Debug.Text(message));
        }

        internal static void Write(LogType logType, string text)
        {
            if (logType == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(logType + ": " + text);
        }
    }

    public static class Debug
    {
        private static readonly ILogger defaultLogger = new Logger();

        /// <summary>
        /// This is always true in this stub, where Unity gives true only in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static ILogger logger
        {
            get { return defaultLogger; }
        }

        internal static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Logger.Write(LogType.Log, Text(message));
        }

        public static void LogWarning(object message)
        {
            Logger.Write(LogType.Warning, Text(message));
        }

        public static void LogError(object message)
        {
            Logger.Write(LogType.Error, Text(message));
        }

        public static void LogException(Exception exception)
        {
            Logger.Write(LogType.Exception, exception.ToString());
        }
    }

    public static class Random
    {
        private static uint s0, s1, s2, s3;

        static Random()
        {
            InitState(0);
        }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (Next() & 0x7FFFFFu) / 8388607f; }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + Next() % (maxExclusive - (long)minInclusive));
            if (minInclusive > maxExclusive) return (int)(minInclusive - Next() % (minInclusive - (long)maxExclusive));
            return minInclusive;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static readonly List<string> OpenedURLs = new List<string>();

        public static bool isEditor
        {
            get { return false; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                // This picks only among the three desktop players, by host OS. Unity also reports
                // Android or iPhone when running on those devices.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// This is a fixed string here, where Unity returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version
        {
            get { return "1.0"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            OpenedURLs.Add(url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 here, whatever the display. Unity reports the
        /// current screen size.
        /// </summary>
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        private static readonly List<Rigidbody2D> moved = new List<Rigidbody2D>();

        [NonSerialized] private Vector2? pendingPosition;
        [NonSerialized] private float? pendingRotation;

        /// <summary>
        /// Unity moves the body during the physics step. This stub only stores the target, and
        /// ApplyMoves later writes it straight onto the Transform, keeping z.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            pendingPosition = position;
            if (!moved.Contains(this)) moved.Add(this);
        }

        public void MoveRotation(float angle)
        {
            pendingRotation = angle;
            if (!moved.Contains(this)) moved.Add(this);
        }

        internal static void ApplyMoves()
        {
            foreach (Rigidbody2D body in moved)
            {
                if (body.destroyed) continue;
                Transform t = body.transform;
                if (body.pendingPosition.HasValue) t.position = new Vector3(body.pendingPosition.Value.x, body.pendingPosition.Value.y, t.position.z);
                if (body.pendingRotation.HasValue) t.rotation = Quaternion.Euler(0f, 0f, body.pendingRotation.Value);
                body.pendingPosition = null;
                body.pendingRotation = null;
            }

            moved.Clear();
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject " + className + ": no Java VM here");
        }

        /// <summary>
        /// This returns default(ReturnType), so null or zero, instead of calling into Java as Unity
        /// does on Android.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            LogCall(methodName);
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            LogCall(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            LogCall(fieldName);
            return default(FieldType);
        }

        private void LogCall(string member)
        {
            Debug.Log("AndroidJavaObject " + className + "." + member + ": no Java VM here, nothing called");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static bool enabled { get; set; } = true;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
    }
}
