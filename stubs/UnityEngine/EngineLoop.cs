// Stand-in for the Unity engine (UnityEngine): EngineLoop, the frame loop the host (tests, example) drives.
// Step(dt): Time.deltaTime = dt, Time.time += it, Time.frameCount++; then every enabled
//   behaviour on an active object gets Start once (the frame's Starts all come first), then Update; then
//   due coroutines resume; then the Frame event; then what was destroyed in the step
//   goes, and key/button presses and releases stop being new.
// Run(frames, dt): that many Steps. Frame: the per-step hook after the Updates (the tween stand-in ticks from it).
// Reset(): destroys every object, drops coroutines, Time back to 0, Input cleared;
//   Frame subscribers stay.
// AddComponent runs Awake at once on an active object. Destroy acts at the end of the
// step while one runs and at once otherwise.
// An exception thrown by a script reaches the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static bool stepping;
        static readonly List<Object> pending = new List<Object>();

        public static event Action Frame;

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            stepping = true;
            try
            {
                var scripts = new List<MonoBehaviour>();
                foreach (GameObject go in GameObject.all.ToArray())
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.live) scripts.Add(mb);
                foreach (MonoBehaviour mb in scripts)
                    if (mb.live && !mb.started) { mb.started = true; mb.Call("Start"); }
                foreach (MonoBehaviour mb in scripts)
                    if (mb.live && mb.started) mb.Call("Update");
                Coroutine.ResumeDue();
                Frame?.Invoke();
            }
            finally
            {
                stepping = false;
                foreach (Object o in pending.ToArray()) DestroyNow(o);
                pending.Clear();
                Input.EndFrame();
            }
        }

        public static void Run(int frames, float deltaTime)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray()) DestroyNow(go);
            pending.Clear();
            Coroutine.running.Clear();
            Time.time = Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.Clear();
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (stepping) pending.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                for (int i = go.components.Count - 1; i > 0; i--) DestroyNow(go.components[i]);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.destroyed = true;
                GameObject.all.Remove(go);
            }
            else if (obj is Component c)
            {
                c.OnRemoved();
                c.go.components.Remove(c);
            }
            obj.destroyed = true;
        }

        // Calls a script's method; an exception it throws comes out as itself.
        internal static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
