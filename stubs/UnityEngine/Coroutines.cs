// Stand-in for the Unity engine (UnityEngine): coroutines and what they yield (null for the next frame, WaitForSeconds).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int yieldFrame;
        float resumeAt;

        // Runs the routine up to its first yield at once, as Unity does, and keeps it if it goes on.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.Advance();
            if (!co.done) running.Add(co);
            return co;
        }

        void Advance()
        {
            if (done) return;
            if (!routine.MoveNext()) { done = true; return; }
            object current = routine.Current;
            yieldFrame = Time.frameCount;
            resumeAt = current is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
        }

        bool Due
        {
            get { return Time.frameCount > yieldFrame && Time.time >= resumeAt; }
        }

        // Resumes every coroutine that is due in this frame, once each.
        internal static void ResumeDue()
        {
            foreach (Coroutine co in running.ToArray())
                if (!co.done && co.Due) co.Advance();
            running.RemoveAll(c => c.done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running)
                if (co.owner == (object)owner) co.done = true;
            running.RemoveAll(c => c.done);
        }
    }
}
