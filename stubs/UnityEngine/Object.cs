// Stand-in for UnityEngine.Object: names, Instantiate (a deep copy of a hierarchy and its
// components), Destroy at the end of the frame, DestroyImmediate, DontDestroyOnLoad,
// FindObjectOfType, and Unity's null: a destroyed object equals null and is false.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => NameOf();
            set => SetName(value);
        }

        internal virtual string NameOf() => objectName;
        internal virtual void SetName(string value) { objectName = value; }

        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().Name})";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
                return (T)(Object)go.CloneHierarchy(null);
            var clone = (Object)original.MemberwiseClone();
            clone.name = original.name + "(Clone)";
            return (T)clone;
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                EngineLoop.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        /// <summary>A component stands for its GameObject; the hierarchy's root moves to the kept scene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            go.transform.root.gameObject.sceneId = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            EngineLoop.Active<T>().FirstOrDefault(c => !(c is Behaviour b) || b.enabled);
    }
}
