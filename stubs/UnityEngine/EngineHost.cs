// Stand-in for the Unity engine's player loop (no Unity counterpart): the host API that the example and the
// tests drive. Lifecycle messages are found by name on the script's type and its bases, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame
        }

        private const double TimeEpsilon = 1e-6;

        private sealed class Messages
        {
            internal MethodInfo Awake, Start, Update, LateUpdate, FixedUpdate, OnDestroy;
        }

        private sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal bool cancelled;
        }

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        private static readonly object[] NoArgs = new object[0];
        private static string playerPrefsPath;

        // Serial number of the frame being run (or of the last one, between frames).
        internal static long frameSerial;
        internal static bool inFrame;
        private static bool atEndOfFrame;

        public static string PlayerPrefsPath
        {
            get
            {
                if (playerPrefsPath == null)
                {
                    string fromEnvironment = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                    playerPrefsPath = string.IsNullOrEmpty(fromEnvironment)
                        ? Path.Combine(Path.GetTempPath(), "unity-playerprefs.txt")
                        : fromEnvironment;
                }

                return playerPrefsPath;
            }
            set { playerPrefsPath = value; }
        }

        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = GameObject.CreateSuspended(name);
            prefab.isPrefab = true;
            prefab.suspended = false;
            return prefab;
        }

        public static void PressKey(KeyCode key)
        {
            Input.held.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.held.Remove(key);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            inFrame = true;
            atEndOfFrame = false;
            frameSerial++;
            Time.Advance();
            Input.BeginFrame();

            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.enableDelivered && !mb.started && !mb.destroyed)
                    {
                        mb.started = true;
                        startedAny = true;
                        Call(mb, GetMessages(mb.GetType()).Start, NoArgs);
                    }
                }
            }

            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + TimeEpsilon)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    SendToStarted(m => m.FixedUpdate);
                    Rigidbody2D.ApplyMoves();
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }

            SendToStarted(m => m.Update);
            RunCoroutines(false);
            RunInvokes();
            DG.Tweening.TweenRunner.Tick(Time.deltaTime, Time.unscaledDeltaTime);
            SendToStarted(m => m.LateUpdate);
            AudioSource.AdvanceAll(Time.unscaledDeltaTime);
            atEndOfFrame = true;
            RunCoroutines(true);
            ProcessDestroys();
            atEndOfFrame = false;
            inFrame = false;
        }

        private static void SendToStarted(Func<Messages, MethodInfo> select)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = select(GetMessages(mb.GetType()));
                if (m != null && mb.enableDelivered && mb.started && !mb.destroyed)
                {
                    Call(mb, m, NoArgs);
                }
            }
        }

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                GameObject go = gameObjects[i];
                if (go.live && !go.destroyed) yield return go;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveGameObjects())
            {
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        private static Messages GetMessages(Type type)
        {
            if (messageCache.TryGetValue(type, out Messages cached)) return cached;
            cached = new Messages
            {
                Awake = FindMessage(type, "Awake"),
                Start = FindMessage(type, "Start"),
                Update = FindMessage(type, "Update"),
                LateUpdate = FindMessage(type, "LateUpdate"),
                FixedUpdate = FindMessage(type, "FixedUpdate"),
                OnDestroy = FindMessage(type, "OnDestroy"),
            };
            messageCache[type] = cached;
            return cached;
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }

            return null;
        }

        private static void Call(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            if (method == null) return;
            try
            {
                // The message's return value is discarded, so a Start declared to return
                // IEnumerator only creates its iterator and none of its body runs; Unity runs such
                // a Start as a coroutine.
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void RefreshActivation(GameObject go)
        {
            if (go.destroyed) return;
            Transform parent = go.transform.parentRef;
            bool parentLive = parent == null ? go.InScene : parent.gameObject.live;
            RefreshTree(go, parentLive);
        }

        private static void RefreshTree(GameObject go, bool parentLive)
        {
            bool want = parentLive && go.activeSelfFlag && !go.destroyed && !go.suspended;
            if (want == go.live) return;
            go.live = want;
            foreach (Component c in go.components.ToArray())
            {
                if (go.live != want) break;
                if (want) Activate(c);
                else Deactivate(c, true);
            }

            if (go.live != want) return;
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject, go.live);
            }
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed || !c.gameObject.live) return;
            var mb = c as MonoBehaviour;
            if (mb != null && !mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, GetMessages(mb.GetType()).Awake, NoArgs);
                if (mb.destroyed || !mb.gameObject.live) return;
            }

            if (c is Behaviour b && b.enabledFlag && !b.enableDelivered)
            {
                b.enableDelivered = true;
                b.OnEngineEnable();
            }
        }

        private static void Deactivate(Component c, bool objectDeactivated)
        {
            if (c is Behaviour b && b.enableDelivered)
            {
                b.enableDelivered = false;
                b.OnEngineDisable();
            }

            if (objectDeactivated && c is MonoBehaviour owner)
            {
                StopCoroutines(owner);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || b.gameObject == null || !b.gameObject.live) return;
            if (b.enabledFlag) Activate(b);
            else Deactivate(b, false);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            pendingDestroys.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object[] due = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object obj in due)
                {
                    DestroyNow(obj);
                }
            }

            gameObjects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(mb => mb.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                RefreshTree(go, false);
                SendDestroy(go);
                if (go.transform.parentRef != null) go.transform.AttachTo(null);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                // Unity logs an error when asked to destroy a Transform component, whereas this
                // stub ignores the request without logging anything.
                if (c is Transform) return;
                Deactivate(c, false);
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, GetMessages(mb.GetType()).OnDestroy, NoArgs);
                c.gameObject.components.Remove(c);
                ForgetComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    Call(mb, GetMessages(mb.GetType()).OnDestroy, NoArgs);
                }
            }

            foreach (Transform child in go.transform.children.ToArray())
            {
                SendDestroy(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.live = false;
            foreach (Component c in go.components)
            {
                ForgetComponent(c);
            }

            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static void ForgetComponent(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvokes(mb, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.gameObject.live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }

            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner) && !c.done) Finish(c);
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
        }

        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    Finish(c);
                    return;
                }

                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }

                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }

                object yielded = top.Current;
                if (yielded is WaitForSeconds seconds)
                {
                    c.wait = Wait.Seconds;
                    c.resumeFrame = frameSerial + 1;
                    c.resumeTime = Time.timeValue + seconds.seconds;
                    return;
                }

                if (yielded is WaitForEndOfFrame)
                {
                    c.wait = Wait.EndOfFrame;
                    c.resumeFrame = inFrame && !atEndOfFrame ? frameSerial : frameSerial + 1;
                    return;
                }

                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }

                // Any other yielded value, including a Coroutine, resumes on the next frame here;
                // Unity instead waits for a yielded Coroutine to finish before resuming.
                c.wait = Wait.NextFrame;
                c.resumeFrame = frameSerial + 1;
                return;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.live)
                {
                    Finish(c);
                    continue;
                }

                bool ready;
                if (endOfFrame)
                {
                    ready = c.wait == Wait.EndOfFrame && c.resumeFrame <= frameSerial;
                }
                else if (c.wait == Wait.NextFrame)
                {
                    ready = c.resumeFrame <= frameSerial;
                }
                else
                {
                    ready = c.wait == Wait.Seconds && c.resumeFrame <= frameSerial && Time.timeValue + TimeEpsilon >= c.resumeTime;
                }

                if (ready) Step(c);
            }

            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = methodName, due = Time.timeValue + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry e in invokes)
            {
                if (ReferenceEquals(e.owner, owner) && (methodName == null || e.method == methodName)) e.cancelled = true;
            }

            invokes.RemoveAll(e => e.cancelled);
        }

        private static void RunInvokes()
        {
            var due = new List<InvokeEntry>();
            foreach (InvokeEntry e in invokes)
            {
                if (!e.cancelled && e.due <= Time.timeValue + TimeEpsilon) due.Add(e);
            }

            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeEntry e in due)
            {
                if (e.cancelled) continue;
                e.cancelled = true;
                if (e.owner.destroyed) continue;
                MethodInfo m = FindMessage(e.owner.GetType(), e.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m, NoArgs);
            }

            invokes.RemoveAll(e => e.cancelled);
        }
    }
}
