// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation, lookup by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.components.Add(new Transform { go = this });
            all.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { Transform p = transform.parentTransform; return activeSelfFlag && (p == null || p.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Refresh();
        }

        public void SetActiveRecursively(bool state)
        {
            SetFlagDeep(transform, state);
            Refresh();
        }

        static void SetFlagDeep(Transform t, bool state)
        {
            t.gameObject.activeSelfFlag = state;
            foreach (Transform c in t.children) SetFlagDeep(c, state);
        }

        // Brings every behaviour below this object in line with its active/enabled state
        // (Awake on first activation; a behaviour runs only while enabled on an active object).
        internal void Refresh()
        {
            foreach (Component c in components.ToArray()) if (!c.destroyed) c.RefreshState();
            foreach (Transform t in transform.children.ToArray()) t.gameObject.Refresh();
        }

        /// <summary>
        /// Only the requested type is added; Unity also adds any components that a
        /// [RequireComponent] attribute on the type asks for. Awake still comes at once on an
        /// active object, through RefreshState.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            ConstructorInfo ctor = componentType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            Component c = ctor != null
                ? (Component)ctor.Invoke(null)
                : (Component)componentType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(UIntPtr) }, null).Invoke(new object[] { UIntPtr.Zero });
            c.go = this;
            components.Add(c);
            c.RefreshState();
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            var found = new List<Component>();
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(transform, type, includeInactive, found);
            return found.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }

        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents(type));
            foreach (Transform c in t.children) Collect(c, type, includeInactive, found);
        }

        // Finds an active object by name, or by a path such as "Root/Child" ("/Root/Child" for a root).
        public static GameObject Find(string name)
        {
            string trimmed = name.TrimStart('/');
            int slash = trimmed.IndexOf('/');
            string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
            foreach (GameObject go in all)
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.transform.parentTransform != null) continue;
                if (slash < 0) return go;
                Transform t = go.transform.Find(trimmed.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
