// Stand-in for UnityEngine.GameObject (engine stand-in): components, activity, tags, Find, messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool asset;
        internal bool keptOnLoad;
        string objectName;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            objectName = name;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (register)
            {
                asset = EngineHost.CreatingAssets;
                if (!asset) EngineHost.Register(this);
            }
        }

        public override string name { get { return objectName; } set { objectName = value; } }
        /// <summary>
        /// Any string is stored as the tag in this stub. Unity throws a UnityException when the tag
        /// is not defined in its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer in this stub. Unity accepts only layers 0 to 31 and logs
        /// an error for any other value.
        /// </summary>
        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parentField)
                    if (!t.gameObject.activeSelfField) return false;
                return true;
            }
        }

        internal bool IsAsset { get { return transform.root.gameObject.asset; } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (IsAsset) return;
            if (!was && activeInHierarchy) EngineHost.Wake(this);
            else if (was && !activeInHierarchy) EngineHost.Sleep(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t) return ReplaceTransform(t);
            EngineHost.FillSerializedDefaults(c);
            components.Add(c);
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            if (!IsAsset && activeInHierarchy) EngineHost.WakeComponent(c);
            return c;
        }

        /// <summary>A RectTransform takes the place of the Transform, as in the engine.</summary>
        Transform ReplaceTransform(Transform t)
        {
            Transform old = transform;
            if (old.GetType() == t.GetType()) return old;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentField = old.parentField;
            if (t.parentField != null) t.parentField.children[t.parentField.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children) child.parentField = t;
            components[0] = t;
            return t;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Descendants(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentField)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Descendants(includeInactive))
                    yield return g;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in Descendants(false).ToList()) received |= EngineHost.Send(g, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in EngineHost.LiveObjects().Where(g => g.transform.parentField == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return EngineHost.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>
        /// An undefined tag matches nothing in this stub, so the result is an empty array and
        /// FindGameObjectWithTag gives null. Unity throws a UnityException for a tag it does not
        /// know.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

}
