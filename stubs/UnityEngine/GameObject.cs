// Stand-in for Unity's UnityEngine.GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool suspended;
        [NonSerialized] internal bool live;
        [NonSerialized] private Transform transformRef;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
            EngineHost.RefreshActivation(this);
        }

        private GameObject(string name, bool suspended)
        {
            this.name = name;
            this.suspended = suspended;
            transformRef = new Transform();
            Attach(transformRef);
            EngineHost.Register(this);
        }

        internal static GameObject CreateSuspended(string name)
        {
            return new GameObject(name, true);
        }

        public Transform transform
        {
            get { return transformRef; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transformRef.parentRef;
                return activeSelfFlag && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        internal bool InScene
        {
            get
            {
                for (Transform t = transformRef; t != null; t = t.parentRef)
                {
                    if (t.gameObject.suspended || t.gameObject.isPrefab || t.gameObject.destroyed) return false;
                }

                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            EngineHost.RefreshActivation(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent asking for invalid type " + componentType);
            }

            if (componentType == typeof(Transform)) return null;
            if (componentType == typeof(RectTransform))
            {
                UseRectTransform();
                return transformRef;
            }

            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            EngineHost.Activate(component);
            return component;
        }

        internal void Attach(Component component)
        {
            // Unlike Unity, which reads RequireComponent attributes, this stub gives only a
            // Graphic or a Canvas a RectTransform. It adds no other required component, such as
            // the CanvasRenderer that a Unity Graphic brings with it.
            if (component is UI.Graphic || component is Canvas)
            {
                UseRectTransform();
            }

            component.gameObjectRef = this;
            components.Add(component);
        }

        internal void UseRectTransform()
        {
            if (transformRef is RectTransform) return;
            var rect = new RectTransform();
            rect.gameObjectRef = this;
            transformRef.ReplaceWith(rect);
            transformRef.destroyed = true;
            components[0] = rect;
            transformRef = rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T match && !c.destroyed) return match;
            }

            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result, true);
            return result.Count > 0 ? result[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result, false);
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T match = t.gameObject.GetComponent<T>();
                if (match != null) return match;
            }

            return default(T);
        }

        private static bool Collect<T>(GameObject go, bool includeInactive, List<T> result, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
            {
                if (c is T match && !c.destroyed)
                {
                    result.Add(match);
                    if (firstOnly) return true;
                }
            }

            foreach (Transform child in go.transformRef.children)
            {
                if (Collect(child.gameObject, includeInactive, result, firstOnly) && firstOnly) return true;
            }

            return false;
        }
    }
}
