// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the script messages (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy, the trigger messages), private ones too, as Unity
// finds them, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override string NameOf() => gameObject?.name;
        internal override void SetName(string value) { gameObject.name = value; }

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual void OnAdded()
        {
        }

        internal virtual void OnRemoved(bool wasActive)
        {
        }

        /// <summary>
        /// MemberwiseClone copies every field, private and non-serialized ones too, and the copy
        /// shares lists and arrays with the source. Unity's Instantiate copies only serialized
        /// fields and gives the copy its own lists.
        /// </summary>
        internal virtual Component CloneComponent() => (Component)MemberwiseClone();

        /// <summary>Fields that point into the copied hierarchy point at the copies, as in Unity.</summary>
        internal void RemapReferences(Dictionary<Object, Object> map)
        {
            // Only fields typed as an Object are remapped here; Unity also remaps references held
            // inside serialized lists and arrays.
            for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(Behaviour) || t == typeof(MonoBehaviour))
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(this) is Object o && map.TryGetValue(o, out Object copy))
                        f.SetValue(this, copy);
                }
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed || gameObject == null)
                return;
            // This stub throws, while Unity logs an error and leaves the Transform in place.
            if (this is Transform)
                throw new InvalidOperationException("Destroying the transform component is not permitted.");
            OnRemoved(gameObject.activeInHierarchy);
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    mb.Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal object waitingOn;
        internal int stepFrame;
        internal float resumeTime;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>Runs to the next yield and records what it waits for.</summary>
        internal void Step()
        {
            stepFrame = Time.frameCount;
            bool more = false;
            EngineLoop.Try(() => more = routine.MoveNext());
            if (!more)
            {
                done = true;
                return;
            }
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds w)
                resumeTime = Time.time + w.seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal override void OnAdded()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
        }

        internal override void OnRemoved(bool wasActive)
        {
            coroutines.Clear();
            if (!awoken)
                return;
            if (wasActive && enabled)
                Send("OnDisable");
            Send("OnDestroy");
        }

        internal static MethodInfo FindMessage(Type type, string method)
        {
            if (messages.TryGetValue((type, method), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            messages[(type, method)] = found;
            return found;
        }

        /// <summary>Calls a script message if the script has it; an exception is logged and play goes on.</summary>
        internal bool Send(string method, object arg = null)
        {
            MethodInfo m = FindMessage(GetType(), method);
            if (m == null)
                return false;
            try
            {
                // Any message that returns IEnumerator becomes a coroutine here; in Unity, Awake,
                // OnEnable and Update cannot be coroutines.
                object result = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine)
                    StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        /// <summary>
        /// There is no check for an inactive GameObject here, while Unity logs an error and starts
        /// nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null)
                return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines)
                co.done = true;
            coroutines.Clear();
        }
    }
}
