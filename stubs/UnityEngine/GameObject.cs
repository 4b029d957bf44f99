// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components and children,
// Find and FindGameObjectWithTag over the live scenes. Objects that stand for asset files (prefabs
// put into the VFS table) live outside every scene until they are instantiated.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        string objectTag = "Untagged";
        internal int sceneId;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            sceneId = SceneManager.ActiveHandle;
            EngineLoop.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and reports
        /// an error for others.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as the tag here and null becomes Untagged, while Unity throws for
        /// a tag that is not in the project's tag table.
        /// </summary>
        public string tag
        {
            get => objectTag;
            set => objectTag = value ?? "Untagged";
        }

        /// <summary>
        /// A plain string comparison: a tag that is not defined just gives false here, while Unity
        /// also reports it as an error.
        /// </summary>
        public bool CompareTag(string tag) => objectTag == tag;

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active)
                        return false;
                }
                return !destroyed;
            }
        }

        /// <summary>Behaviours that have woken get OnEnable or OnDisable when the hierarchy's state changes.</summary>
        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                transform.ForEachInHierarchy(go => go.NotifyActive(!was));
        }

        void NotifyActive(bool on)
        {
            if (active)
                SendToBehaviours(on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Sends a script message to each of this object's behaviours that has woken and is enabled.</summary>
        internal void SendToBehaviours(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken && mb.enabled)
                    mb.Send(message, arg);
            }
        }

        public Scene scene => sceneId < 0 ? default : SceneManager.SceneOf(transform.root.gameObject.sceneId);

        internal bool IsLive => !destroyed && transform.root.gameObject.sceneId >= 0;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
                return transform.ToRectTransform();
            if (componentType == typeof(Transform))
                return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            c.OnAdded();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>Depth first, the object itself first; inactive objects only when asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            transform.ForEachInHierarchy(go =>
            {
                if (includeInactive || go.activeInHierarchy)
                    found.AddRange(go.components.OfType<T>());
            });
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in EngineLoop.LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
                return null;
            }
            return EngineLoop.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws; as in Unity, only
        /// active objects are matched.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineLoop.LiveObjects().FirstOrDefault(g => g.objectTag == tag && g.activeInHierarchy);

        /// <summary>Takes this hierarchy out of the scenes: it then stands for an asset file.</summary>
        internal void MakeAsset()
        {
            transform.ForEachInHierarchy(go => EngineLoop.objects.Remove(go));
            transform.root.gameObject.sceneId = -1;
        }

        internal GameObject CloneHierarchy(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneNode(parent, map);
            if (parent == null)
                root.name = name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (copy is Component c && !(c is Transform))
                    c.RemapReferences(map);
            }
            return root;
        }

        GameObject CloneNode(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { layer = layer, objectTag = objectTag, active = active };
            map[this] = copy;
            Transform t = transform;
            if (t is RectTransform rt)
                ((RectTransform)copy.AddComponent(typeof(RectTransform))).CopyRect(rt);
            map[t] = copy.transform;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            copy.transform.localPosition = t.localPosition;
            copy.transform.localRotation = t.localRotation;
            copy.transform.localScale = t.localScale;
            foreach (Component c in components)
            {
                if (c is Transform)
                    continue;
                Component cc = c.CloneComponent();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                cc.OnAdded();
            }
            for (int i = 0; i < t.childCount; i++)
                t.GetChild(i).gameObject.CloneNode(copy.transform, map);
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            for (int i = transform.childCount - 1; i >= 0; i--)
                transform.GetChild(i).gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (Component c in components.ToList())
                c.OnRemoved(wasActive);
            transform.SetParentRaw(null);
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            EngineLoop.objects.Remove(this);
        }
    }
}
