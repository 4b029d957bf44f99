// Stand-in for the TinaX framework's core: XCore with its services (single-instance bindings made
// at the first GetService, ready-made instances, [Inject]), the built-in VFS and UIKit services,
// and RunAsync, which starts the built-in services, runs every IXBootstrap found in the loaded
// assemblies (OnInit, then OnStart) and calls back with null, or with the exception of a service
// that failed to start after handing it to the exception handler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TinaX.Core;
using TinaX.IOC;
using TinaX.UIKit;
using TinaX.VFSKit;
using UnityEngine;

namespace TinaX
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    public interface IXBootstrap
    {
        void OnInit(IXCore core);
        void OnStart(IXCore core);
        /// <summary>
        /// Nothing in this stub calls OnAppRestart or OnQuit, while TinaX calls them when the app
        /// restarts and when it quits.
        /// </summary>
        void OnAppRestart();
        void OnQuit();
    }

    public interface IXCore
    {
        IXServices Services { get; }
        IXCore BindSingletonService<TService, TImplementation>() where TImplementation : TService;
        IXCore OnServicesStartException(Action<string, Exception> handler);
        TService GetService<TService>();
        void RunAsync(Action<Exception> finishCallback);
    }

    public class XCore : IXCore, IXServices
    {
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        readonly Dictionary<Type, Type> singletons = new Dictionary<Type, Type>();
        internal readonly List<IBuiltInService> builtIn = new List<IBuiltInService>();
        Action<string, Exception> startException;

        public static IXCore MainInstance { get; private set; }

        public static IXCore GetMainInstance() => MainInstance;

        /// <summary>A new core, which becomes the main instance.</summary>
        public static IXCore New()
        {
            var core = new XCore();
            MainInstance = core;
            XRuntime.Ensure();
            return core;
        }

        public IXServices Services => this;

        void IXServices.Instance<TService>(TService instance) => instances[typeof(TService)] = instance;

        internal void AddBuiltIn<TService>(IBuiltInService service)
        {
            instances[typeof(TService)] = service;
            builtIn.Add(service);
        }

        public IXCore BindSingletonService<TService, TImplementation>() where TImplementation : TService
        {
            singletons[typeof(TService)] = typeof(TImplementation);
            return this;
        }

        public IXCore OnServicesStartException(Action<string, Exception> handler)
        {
            startException = handler;
            return this;
        }

        public TService GetService<TService>() => (TService)GetService(typeof(TService));

        public object GetService(Type type)
        {
            if (instances.TryGetValue(type, out object service))
                return service;
            if (!singletons.TryGetValue(type, out Type implementation))
                throw new Exceptions.XException("Service not found: " + type.FullName);
            service = Activator.CreateInstance(implementation);
            instances[type] = service;
            Inject(service);
            return service;
        }

        /// <summary>Sets each settable property marked [Inject] to the service of its type.</summary>
        internal void Inject(object target)
        {
            foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (p.CanWrite && p.GetCustomAttribute<InjectAttribute>() != null)
                    p.SetValue(target, GetService(p.PropertyType));
            }
        }

        public void RunAsync(Action<Exception> finishCallback)
        {
            foreach (IBuiltInService service in builtIn)
            {
                try
                {
                    service.Start(this);
                }
                catch (Exception e)
                {
                    startException?.Invoke(service.ServiceName, e);
                    finishCallback?.Invoke(e);
                    return;
                }
            }
            List<IXBootstrap> bootstraps = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .Where(t => typeof(IXBootstrap).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IXBootstrap)Activator.CreateInstance(t))
                .ToList();
            foreach (IXBootstrap b in bootstraps)
                b.OnInit(this);
            foreach (IXBootstrap b in bootstraps)
                b.OnStart(this);
            finishCallback?.Invoke(null);
        }

        internal static void ResetMain() => MainInstance = null;
    }
}

namespace TinaX.Exceptions
{
    public class XException : Exception
    {
        public XException(string message) : base(message)
        {
        }
    }
}

namespace TinaX.IOC
{
    public interface IXServices
    {
        void Instance<TService>(TService instance);
    }
}

namespace TinaX.Core
{
    /// <summary>A service of the framework that starts with the core.</summary>
    internal interface IBuiltInService
    {
        string ServiceName { get; }
        void Start(IXCore core);
    }
}

namespace TinaX.Services
{
    public static class VFSServiceExtend
    {
        public static IXCore UseVFS(this IXCore core)
        {
            ((XCore)core).AddBuiltIn<IVFS>(VFS.Kernel);
            return core;
        }
    }

    public static class UIKitServiceExtend
    {
        public static IXCore UseUIKit(this IXCore core)
        {
            ((XCore)core).AddBuiltIn<IUIKit>(new UIManager());
            return core;
        }
    }
}
