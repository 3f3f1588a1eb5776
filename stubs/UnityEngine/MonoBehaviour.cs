// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the script base (message methods found by reflection, coroutines, Invoke, the serialization hooks).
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

        public static void print(object message) { Debug.Log(message); }

        // A script's own method of that name (private ones too, from the class up to MonoBehaviour)
        // taking no argument, or one argument when a value is given.
        internal static MethodInfo FindMethod(Type type, string name, object value = null)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1) { found = m; if (m.GetParameters().Length == 0) break; }
                }
                return methods[(type, name)] = found;
            }
        }

        internal void Call(string name)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            if (EngineLoop.Invoke(m, this, null) is IEnumerator routine) StartCoroutine(routine);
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
            if (on == live) return;
            live = on;
            Call(on ? "OnEnable" : "OnDisable");
            if (!act) StopAllCoroutines();
        }

        internal override void OnCloned() { awoken = live = started = false; }

        internal override void OnRemoved()
        {
            if (live) { live = false; Call("OnDisable"); }
            if (awoken) Call("OnDestroy");
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = FindMethod(GetType(), methodName, value);
            var routine = (IEnumerator)EngineLoop.Invoke(m, this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutine.Stop(this, c => c == routine); }
        public void StopAllCoroutines() { Coroutine.Stop(this, c => c.invokeName == null); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Coroutine.Start(this, Invoking(methodName, time, repeatRate), null).invokeName = methodName;
        }
        public void CancelInvoke() { Coroutine.Stop(this, c => c.invokeName != null); }
        public void CancelInvoke(string methodName) { Coroutine.Stop(this, c => c.invokeName == methodName); }
        public bool IsInvoking(string methodName) { return Coroutine.Any(this, c => c.invokeName == methodName); }

        IEnumerator Invoking(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            do
            {
                Call(methodName);
                if (repeatRate < 0f) yield break;
                yield return new WaitForSeconds(repeatRate);
            } while (true);
        }
    }
}
