// Stand-in for Unity's UnityEngine.Object: `== null` for destroyed objects, Destroy (at the end of the
// frame), Instantiate (copies a whole hierarchy; references inside it point at the copies),
// FindObjectOfType(s) and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string objectName = string.Empty;
        [NonSerialized] internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        private static bool CompareObjects(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null);
            bool bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareObjects(x, y);
        }

        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null)) return;
            EngineHost.ScheduleDestroy(obj);
        }

        // There are no scene loads here, so every object outlives them already.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineHost.FindObjects(type))
            {
                return o;
            }

            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (Object o in EngineHost.FindObjects(typeof(T)))
            {
                result.Add((T)o);
            }

            return result.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }
    }

    // As Unity's serializer: engine types copy all but [NonSerialized] state, scripts their public fields.
    internal static class Cloner
    {
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original)
        {
            GameObject sourceRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copyRoot = CopyHierarchy(sourceRoot, map);
            copyRoot.name = sourceRoot.name + "(Clone)";

            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, pair.Value, map);
                }
            }

            Transform sourceTransform = sourceRoot.transform;
            if (sourceTransform.parentRef != null)
            {
                copyRoot.transform.position = sourceTransform.position;
                copyRoot.transform.rotation = sourceTransform.rotation;
            }

            foreach (Object copy in map.Values)
            {
                if (copy is GameObject go) go.suspended = false;
            }

            EngineHost.RefreshActivation(copyRoot);
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = GameObject.CreateSuspended(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;

            Transform st = source.transform;
            if (st is RectTransform)
            {
                copy.UseRectTransform();
            }

            Transform ct = copy.transform;
            st.CopyLocalTo(ct);
            map[st] = ct;

            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed) continue;
                var created = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(created);
                if (component is Behaviour b) ((Behaviour)created).enabledFlag = b.enabledFlag;
                map[component] = created;
            }

            foreach (Transform child in st.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.AttachTo(ct);
            }

            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in GetCopiedFields(source.GetType()))
            {
                field.SetValue(target, CloneValue(field.GetValue(source), map));
            }
        }

        private static FieldInfo[] GetCopiedFields(Type type)
        {
            lock (FieldCache)
            {
                if (FieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) break;
                    bool engineType = t.Assembly == EngineAssembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                        // Unity also serializes private fields marked [SerializeField]. This test
                        // takes only public fields of script types, so such private fields keep
                        // their initial values in a clone.
                        if (engineType || (f.IsPublic && IsSerializableType(f.FieldType)))
                        {
                            fields.Add(f);
                        }
                    }
                }

                cached = fields.ToArray();
                FieldCache[type] = cached;
                return cached;
            }
        }

        /// <summary>
        /// Array types fall through to false here: int[] and string[] because their assembly is the
        /// core library. So a script's public field of those types is not copied, while Unity
        /// serializes arrays.
        /// </summary>
        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }

            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string)) return value;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var result = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    result.Add(CloneValue(item, map));
                }

                return result;
            }

            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
            {
                object result = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in GetCopiedFields(t))
                {
                    f.SetValue(result, CloneValue(f.GetValue(value), map));
                }

                return result;
            }

            return value;
        }
    }
}
