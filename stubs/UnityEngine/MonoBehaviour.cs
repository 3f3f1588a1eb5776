// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the script base (message methods found by reflection, coroutines, the serialization hooks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public interface IUnitySerializable
    {
        void Unity_Serialize();
        void Unity_Deserialize();
        void Unity_RemapPPtrs();
    }

    public partial class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, live, started;

        public MonoBehaviour() { }
        protected internal MonoBehaviour(UIntPtr dummy) { }

        public virtual void Unity_Serialize() { }
        public virtual void Unity_Deserialize() { }
        public virtual void Unity_RemapPPtrs() { }


        // A script's own method of that name taking no argument (private ones too, from the class up to MonoBehaviour).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == 0) { found = m; break; }
                }
                return methods[(type, name)] = found;
            }
        }

        internal void Call(string name)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m != null) EngineLoop.Invoke(m, this, null);
        }

        internal override void RefreshState()
        {
            bool act = go.activeInHierarchy;
            if (act && !awoken)
            {
                awoken = true;
                Call("Awake");
                if (destroyed) return;
            }
            bool on = act && enabled;
            // Turning on or off here calls neither OnEnable nor OnDisable, unlike Unity, which
            // sends them at these points; only the live flag changes.
            if (on == live) return;
            live = on;
            if (!act) StopAllCoroutines();
        }

        internal override void OnCloned() { awoken = live = started = false; }

        internal override void OnRemoved()
        {
            // Unity sends OnDisable before OnDestroy to a live behaviour; this stub sends only
            // OnDestroy.
            live = false;
            if (awoken) Call("OnDestroy");
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }
        public void StopAllCoroutines() { Coroutine.StopAll(this); }
    }
}
