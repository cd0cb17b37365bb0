// Stand-in for UnityEngine.Object (engine stand-in): names, instance ids, destroy-as-null, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        string objectName = "";
        internal bool destroyed;
        internal bool destroyQueued;

        public virtual string name
        {
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else objectName = value; }
        }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
        public override int GetHashCode() { return instanceId; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return b.destroyed;
            if (ReferenceEquals(b, null)) return a.destroyed;
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            EngineHost.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { if (obj) EngineHost.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity documents that this works only for root GameObjects or components on them;
            // this stub instead marks the root of whatever hierarchy the given object sits in.
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Unlike Unity, no Instantiate overload here takes a parent Transform, so Clone is only
        /// ever reached with a null parent.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        public static Object Instantiate(Object original)
        {
            // Unity throws an ArgumentException for a null or destroyed original; here a null one
            // fails inside CloneAsset with a NullReferenceException, and a destroyed GameObject
            // passes the source == null test and is copied field by field by CloneAsset.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            return Clone(original, source, null, null, null, true);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            return Clone(original, source, position, rotation, null, true);
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            var map = new Dictionary<object, object>();
            // Unlike Unity's serialization-based copy, every instance field not marked
            // NonSerialized is copied, private ones included, and in shallow mode arrays, lists
            // and serializable objects stay shared with the original, while dictionaries get only
            // a one-level copy.
            CopyFields(original, copy, map, true);
            copy.objectName = original.objectName + "(Clone)";
            return copy;
        }

        static Object Clone(Object original, GameObject source, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            else if (parent == null)
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            foreach (var pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map, from.GetType().Assembly == typeof(Object).Assembly);
            }
            copy.asset = EngineHost.CreatingAssets;
            if (!copy.asset)
            {
                EngineHost.Register(copy);
                EngineHost.Wake(copy);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false);
            if (source.transform.GetType() != typeof(Transform)) go.AddComponent(source.transform.GetType());
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfField = source.activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentField = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static readonly HashSet<Type> EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(object from, object to, Dictionary<object, object> map, bool allFields)
        {
            for (Type t = from.GetType(); t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute)) || (!allFields && !IsSerialized(f))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, allFields, 0));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool shallow, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (shallow && value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dictionary) copy[e.Key] = e.Value;
                return copy;
            }
            if (shallow || depth > 8 || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, false, depth + 1), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, false, depth + 1));
                return list;
            }
            if ((type.IsClass || type.Assembly != typeof(Object).Assembly) && type.IsDefined(typeof(SerializableAttribute)))
            {
                // Like Unity's serializer, a class without a parameterless constructor is made without running one,
                // and serialized fields left null come out as empty lists, arrays and strings.
                object copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, IsSerialized(f) ? CopyValue(f.GetValue(value), map, false, depth + 1) : f.GetValue(value));
                EngineHost.FillSerializedDefaults(copy, depth + 1);
                return copy;
            }
            return value;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unlike Unity, which calls the new instance's Awake and OnEnable, this stub only runs the
        /// constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
