// Stand-in for TinaX's event and update systems: XEvent (handlers by event name and group,
// unregistered through their ticket) and TimeMachine (updates run every frame, lower order first),
// with the runtime object that drives the framework from the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using TinaX.Systems;
using TinaX.UIKit;
using TinaX.VFSKit;
using UnityEngine;

namespace TinaX
{
    public interface IEventTicket
    {
        void Unregister();
    }

    public static class XEvent
    {
        public const string DefaultGroup = "default";

        internal static readonly List<EventTicket> handlers = new List<EventTicket>();

        public static IEventTicket Register(string eventName, Action<object> handler, string eventGroup = DefaultGroup)
        {
            var ticket = new EventTicket(eventName, eventGroup, handler);
            handlers.Add(ticket);
            return ticket;
        }

        /// <summary>Calls the handlers registered for the name in the group, in the order they came.</summary>
        public static void Call(string eventName, object param = null, string eventGroup = DefaultGroup)
        {
            foreach (EventTicket t in handlers.Where(h => h.EventName == eventName && h.Group == eventGroup).ToList())
            {
                if (handlers.Contains(t))
                    t.Handler(param);
            }
        }
    }

    public static class TimeMachine
    {
        static readonly List<(Action update, int order, long seq)> updates = new List<(Action, int, long)>();
        static long sequence;

        public static void RegisterUpdate(Action update, int order = 0)
        {
            XRuntime.Ensure();
            updates.Add((update, order, sequence++));
        }

        public static void RemoveUpdate(Action update) => updates.RemoveAll(u => u.update == update);

        internal static void Run()
        {
            foreach ((Action update, int order, long seq) entry in updates.OrderBy(u => u.order).ThenBy(u => u.seq).ToList())
            {
                if (updates.Contains(entry))
                    EngineLoop.Try(entry.update);
            }
        }

        internal static void Reset() => updates.Clear();
    }

    /// <summary>The framework's object in the scene kept across loads: each frame it answers due loads,
    /// opens due screens, runs the TimeMachine and updates the screens.</summary>
    internal class XRuntime : MonoBehaviour
    {
        static XRuntime current;

        internal static void Ensure()
        {
            if (current == null)
            {
                var go = new GameObject("TinaX");
                DontDestroyOnLoad(go);
                current = go.AddComponent<XRuntime>();
            }
        }

        void Update()
        {
            VFS.Kernel.RunDue();
            UIManager.RunDueOpens();
            TimeMachine.Run();
            UIManager.RunUpdates();
        }
    }
}

namespace TinaX.Systems
{
    public class EventTicket : IEventTicket
    {
        internal EventTicket(string eventName, string group, Action<object> handler)
        {
            EventName = eventName;
            Group = group;
            Handler = handler;
        }

        public string EventName { get; }
        public string Group { get; }
        internal Action<object> Handler { get; }

        public void Unregister() => XEvent.handlers.Remove(this);
    }
}
