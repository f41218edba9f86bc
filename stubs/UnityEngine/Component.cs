// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;

        public GameObject gameObject
        {
            get { return gameObjectRef; }
        }

        public Transform transform
        {
            get { return gameObjectRef == null ? null : gameObjectRef.transform; }
        }

        /// <summary>
        /// Only the getter is overridden here; Unity's Component.name setter renames the
        /// GameObject, which this stub does not do.
        /// </summary>
        public override string name
        {
            get { return gameObjectRef == null ? base.name : gameObjectRef.name; }
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectRef.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectRef.GetComponentInParent<T>();
        }

        internal virtual void OnEngineEnable()
        {
        }

        internal virtual void OnEngineDisable()
        {
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;
        [NonSerialized] internal bool enableDelivered;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineHost.EnabledChanged(this);
            }
        }
    }
}
