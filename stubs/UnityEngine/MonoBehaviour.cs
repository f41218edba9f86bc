// Stand-in for Unity's UnityEngine.MonoBehaviour and its yield instructions; EngineHost runs the coroutines
// and Invokes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            EngineHost.CancelInvokes(this, methodName);
        }
    }

    /// <summary>
    /// Unlike Unity, where Coroutine, WaitForSeconds and WaitForEndOfFrame derive from
    /// YieldInstruction, these three classes here have no base type.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal EngineHost.Wait wait;
        internal long resumeFrame;
        internal double resumeTime;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
