// Stand-in for the Unity engine: the player loop a host drives one frame at a time, the frame
// clock, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The engine's player loop: the host runs each frame with RunFrame.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<Object> objects = new List<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Func<bool>> frameWork = new List<Func<bool>>();

        /// <summary>One frame: pending Starts, Updates, coroutines, then the libraries' per-frame work.</summary>
        public static void RunFrame(float deltaTime)
        {
            // Only Start and Update are called by name; Unity's frame also runs FixedUpdate,
            // LateUpdate and rendering, which this loop leaves out.
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.running || mb.started) continue;
                mb.started = true;
                if (mb.Call("Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.running && mb.started) mb.Call("Update");
            foreach (Coroutine c in routines.ToArray())
                if (!c.done) c.Step();
            foreach (Func<bool> step in frameWork.ToArray())
                if (!step()) frameWork.Remove(step);
            routines.RemoveAll(c => c.done);
            behaviours.RemoveAll(mb => mb.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>Empties the world (its objects count as destroyed): objects, coroutines, pending work, the clock and the data services.</summary>
        public static void Reset()
        {
            foreach (Object o in objects) o.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            frameWork.Clear();
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Time.now = 0;
            PlayerPrefs.values = null;
            Application.Reset();
            Social.boards.Clear();
        }

        internal static void AddFrameWork(Func<bool> step)
        {
            frameWork.Add(step);
        }

        internal static Coroutine StartCoroutine(IEnumerator routine, MonoBehaviour owner = null)
        {
            var c = new Coroutine(routine, owner);
            routines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in routines.Where(r => r.owner == owner)) c.done = true;
        }
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
        public static int frameCount { get; internal set; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : CustomYieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        double waitUntil;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        public override bool keepWaiting => !done;

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds a time, an IEnumerator until it ends.</summary>
        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                if (Time.now < waitUntil - 1e-5) return;
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is WaitForSeconds wait)
                {
                    waitUntil = Time.now + wait.seconds;
                    return;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                return;
            }
            done = true;
        }
    }
}
