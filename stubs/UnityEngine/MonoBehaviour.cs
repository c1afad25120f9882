// Stand-in of Unity's MonoBehaviour, coroutines and game time, which can't be had here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Runs the routine up to its first yield at once, then once a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            if (c.Advance()) coroutines.Add(c);
            return c;
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.Advance()) coroutines.Remove(c);
            }
        }
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        double resumeAt;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool Advance()
        {
            if (Time.now < resumeAt) return true;
            if (!routine.MoveNext()) return false;
            if (routine.Current is WaitForSeconds wait) resumeAt = Time.now + wait.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Game time: one frame is the fixed step.
    public static class Time
    {
        internal static double now;

        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }
}
