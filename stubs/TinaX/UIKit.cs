// Stand-in for TinaX's UIKit and XComponent: a UI root kept across scenes holding the UICamera;
// OpenUIAsync opens a screen on a later frame as a GameObject named after the screen, with a child
// placeholder, named after the property, for each public settable Component-typed property of the
// behaviour that has no [Inject] (a Button brings its child Text, as the editor makes it); [Inject]
// properties get the service; then Awake, OnEnable, Start, and OnMessage("OnOpenUIMessage", args)
// when args were given. Update runs every frame after EnableUpdate(). CloseUI and Close run
// OnDisable and OnDestroy once and destroy the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TinaX.Core;
using UnityEngine;
using UnityEngine.UI;

namespace TinaX.XComponent
{
    /// <summary>A script object bound to a GameObject by the framework rather than added to it.</summary>
    public abstract class XBehaviour
    {
        internal bool updateEnabled;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public virtual void Awake()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void OnDisable()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnMessage(string msgName, params object[] msgParams)
        {
        }

        public void EnableUpdate(bool enable = true) => updateEnabled = enable;

        public T Instantiate<T>(T original) where T : UnityEngine.Object => UnityEngine.Object.Instantiate(original);
    }
}

namespace TinaX.UIKit.Attributes
{
    /// <summary>Names the UI path a screen's script belongs to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UIPathAttribute : Attribute
    {
        public UIPathAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}

namespace TinaX.UIKit
{
    public interface IUIKit
    {
        Camera UICamera { get; }
        void OpenUIAsync(string uiName, XUIBehaviour behaviour, params object[] args);
        void CloseUI(string uiName);
    }

    public static class UIKit
    {
        public static IUIKit Instance => XCore.MainInstance?.GetService<IUIKit>();
    }

    public abstract class XUIBehaviour : XComponent.XBehaviour
    {
        internal UIManager manager;
        internal string uiName;
        internal bool closed;

        public void Close() => manager?.Close(this);
    }

    internal class UIManager : IUIKit, IBuiltInService
    {
        static readonly List<UIManager> started = new List<UIManager>();
        readonly List<(int frame, string name, XUIBehaviour behaviour, object[] args)> due = new List<(int, string, XUIBehaviour, object[])>();
        readonly List<XUIBehaviour> open = new List<XUIBehaviour>();
        XCore core;
        GameObject root;

        public string ServiceName => "TinaX.UIKit";
        public Camera UICamera { get; private set; }

        public void Start(IXCore core)
        {
            this.core = (XCore)core;
            root = new GameObject("UIKit");
            root.AddComponent<RectTransform>();
            UnityEngine.Object.DontDestroyOnLoad(root);
            var cam = new GameObject("UICamera") { layer = 5 };
            cam.transform.SetParent(root.transform, false);
            UICamera = cam.AddComponent<Camera>();
            UICamera.orthographic = true;
            started.Add(this);
        }

        public void OpenUIAsync(string uiName, XUIBehaviour behaviour, params object[] args)
        {
            XRuntime.Ensure();
            due.Add((Time.frameCount, uiName, behaviour, args));
        }

        internal static void RunDueOpens()
        {
            foreach (UIManager m in started.ToList())
            {
                foreach (var item in m.due.Where(d => d.frame < Time.frameCount).ToList())
                {
                    m.due.Remove(item);
                    m.Open(item.name, item.behaviour, item.args);
                }
            }
        }

        internal static void RunUpdates()
        {
            foreach (UIManager m in started.ToList())
            {
                foreach (XUIBehaviour b in m.open.ToList())
                {
                    if (b.updateEnabled && !b.closed)
                        EngineLoop.Try(b.Update);
                }
            }
        }

        /// <summary>
        /// TinaX's UIKit loads the screen's prefab through the VFS. Nothing is loaded here: the
        /// screen is built from empty objects, and its only children are the placeholders made for
        /// its properties.
        /// </summary>
        void Open(string uiName, XUIBehaviour behaviour, object[] args)
        {
            var go = new GameObject(uiName) { layer = 5 };
            go.AddComponent<RectTransform>();
            go.transform.SetParent(root.transform, false);
            behaviour.gameObject = go;
            behaviour.manager = this;
            behaviour.uiName = uiName;
            foreach (PropertyInfo p in behaviour.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (p.GetCustomAttribute<InjectAttribute>() != null || p.SetMethod == null || !p.SetMethod.IsPublic
                    || !typeof(Component).IsAssignableFrom(p.PropertyType))
                    continue;
                p.SetValue(behaviour, Placeholder(p.Name, p.PropertyType, go.transform));
            }
            core.Inject(behaviour);
            open.Add(behaviour);
            Debug.Log("UIKit: open " + uiName);
            EngineLoop.Try(behaviour.Awake);
            EngineLoop.Try(behaviour.OnEnable);
            EngineLoop.Try(behaviour.Start);
            if (args != null && args.Length > 0)
                EngineLoop.Try(() => behaviour.OnMessage("OnOpenUIMessage", args));
        }

        static Component Placeholder(string name, Type type, Transform parent)
        {
            var child = new GameObject(name) { layer = 5 };
            RectTransform rect = child.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            if (type.IsAssignableFrom(typeof(RectTransform)))
                return rect;
            if (type == typeof(Button))
                Placeholder("Text", typeof(Text), rect);
            return child.AddComponent(type);
        }

        public void CloseUI(string uiName)
        {
            due.RemoveAll(d => d.name == uiName);
            foreach (XUIBehaviour b in open.Where(b => b.uiName == uiName).ToList())
                Close(b);
        }

        internal void Close(XUIBehaviour behaviour)
        {
            if (behaviour.closed)
                return;
            behaviour.closed = true;
            open.Remove(behaviour);
            due.RemoveAll(d => d.behaviour == behaviour);
            Debug.Log("UIKit: close " + behaviour.uiName);
            EngineLoop.Try(behaviour.OnDisable);
            EngineLoop.Try(behaviour.OnDestroy);
            UnityEngine.Object.Destroy(behaviour.gameObject);
        }

        internal static void Reset() => started.Clear();
    }
}
