// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (names, instance ids, "destroyed equals null", Instantiate, Destroy).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WinRTBridge")]

namespace UnityEngine
{
    public partial class Object
    {
        static int nextInstanceId;
        internal int m_InstanceID = ++nextInstanceId; // also the native side's id
        internal bool destroyed;
        string objectName = "";

        public Object() { }

        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : objectName; }
            set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return y.destroyed;
            if (ReferenceEquals(y, null)) return x.destroyed;
            return false;
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) EngineLoop.ScheduleDestroy(obj); }

        // There is one scene and no level is ever loaded here, so every object already lives on.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Clone(original); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                // Only components are gathered, so asking for typeof(GameObject) gives an empty
                // array here, whereas Unity returns the active GameObjects.
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        // Copies the original's whole hierarchy (a GameObject, or the GameObject a component sits on),
        // pointing references inside the copied hierarchy at the copies, then wakes the copies.
        static Object Clone(Object original)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcRoot, null, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (!(copy is Component)) continue;
                for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(copy) is Object v && map.TryGetValue(v, out Object nv))
                            f.SetValue(copy, nv);
                    }
                }
            }
            root.Refresh();
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = (GameObject)src.MemberwiseClone();
            go.Renew();
            go.components = new List<Component>();
            map[src] = go;
            foreach (Component c in src.components)
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // only shallowly, so a list or array field stays shared with the original. Unity
                // copies only serialized fields, deep-copying serialized collections, and gives
                // the rest their defaults.
                var cc = (Component)c.MemberwiseClone();
                cc.Renew();
                cc.go = go;
                cc.OnCloned();
                go.components.Add(cc);
                map[c] = cc;
            }
            go.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(go.transform);
            GameObject.all.Add(go);
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        void Renew()
        {
            m_InstanceID = ++nextInstanceId;
            destroyed = false;
        }
    }
}
