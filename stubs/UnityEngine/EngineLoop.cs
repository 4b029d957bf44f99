// Stand-in for Unity's player loop. EngineLoop.Step() plays one frame, as the host does: Awake and
// OnEnable of new behaviours, physics (agents and triggers), Start, Update, coroutines, posted
// async continuations, end-of-frame coroutines, then the destroys. Time.deltaTime is a fixed 1/60 s.
// Reset() puts the engine back to a fresh world, for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly LoopContext context = new LoopContext();

        internal static GameObject[] LiveObjects() => objects.Where(o => !o.destroyed).ToArray();

        /// <summary>The components of this type on the active live objects, as the frame starts a pass.</summary>
        internal static List<T> Active<T>() =>
            LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>Runs a step; an exception is logged and play goes on, as Unity does with a script's.</summary>
        internal static void Try(Action step)
        {
            try
            {
                step();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Plays one frame.</summary>
        public static void Step()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Time.Advance();
            foreach (MonoBehaviour mb in Active<MonoBehaviour>())
            {
                if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy)
                    continue;
                mb.awoken = true;
                mb.Send("Awake");
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    mb.Send("OnEnable");
            }
            Physics.Simulate();
            foreach (MonoBehaviour mb in Active<MonoBehaviour>())
            {
                if (mb.awoken && !mb.started && mb.enabled && !mb.destroyed)
                {
                    mb.started = true;
                    mb.Send("Start");
                }
            }
            foreach (MonoBehaviour mb in Active<MonoBehaviour>())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    mb.Send("Update");
            }
            RunCoroutines(false);
            context.RunPosted();
            RunCoroutines(true);
            Object[] doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object obj in doomed)
                Object.DestroyImmediate(obj);
            Input.EndFrame();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Active<MonoBehaviour>())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.done)
                        continue;
                    object w = co.waitingOn;
                    bool ready;
                    if (w is WaitForEndOfFrame)
                        ready = endOfFrame;
                    else if (endOfFrame)
                        ready = false;
                    else if (w is WaitForSeconds)
                        ready = Time.time >= co.resumeTime;
                    else if (w is Coroutine inner)
                        ready = inner.done;
                    else
                        ready = co.stepFrame < Time.frameCount;
                    if (ready)
                        co.Step();
                }
                mb.coroutines.RemoveAll(c => c.done);
            }
        }

        /// <summary>Plays the frames that make up the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Plays frames until the condition holds, for at most the given seconds; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / Time.deltaTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition())
                    return true;
                Step();
            }
            return condition();
        }

        /// <summary>Drops every object, scene, pending call and input, and starts time again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                go.DestroyNow();
            objects.Clear();
            pendingDestroy.Clear();
            context.Clear();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            Physics.Reset();
            Random.InitState(0);
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>Runs async continuations on the player loop, as Unity's own context does.</summary>
        sealed class LoopContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted)
                    posted.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            internal void RunPosted()
            {
                (SendOrPostCallback, object)[] now;
                lock (posted)
                {
                    now = posted.ToArray();
                    posted.Clear();
                }
                foreach ((SendOrPostCallback d, object state) in now)
                    Try(() => d(state));
            }

            internal void Clear()
            {
                lock (posted)
                    posted.Clear();
            }
        }
    }

    public static class Time
    {
        static double now;

        public static float deltaTime => 1f / 60f;
        public static float time => (float)now;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
