// Stand-in for TinaX's VFS (virtual file system for assets). The project's asset files are not
// here: the VFS keeps a table of assets by path, empty in the program, and for a path not in it
// hands out a blank placeholder of the asked type named after the file, with a warning that names
// the path. Only tests put assets into the table, standing in for the asset files. Every load
// answers on a later frame, never inside the call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TinaX.Core;
using TinaX.Exceptions;
using TinaX.VFSKit.Exceptions;
using TinaX.VFSKit.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TinaX.VFSKit
{
    public interface ISceneAsset
    {
        string SceneName { get; }
        void OpenScene();
    }

    public interface IVFS
    {
        void LoadAsync<T>(string assetPath, Action<T, VFSException> callback) where T : UnityEngine.Object;
        void LoadSceneAsync(string scenePath, Action<ISceneAsset, VFSException> callback);
        Task<ISceneAsset> LoadSceneAsync(string scenePath);
        void UnloadUnusedAssets();
    }

    public static class VFS
    {
        internal static VFSKernel Kernel { get; private set; } = new VFSKernel();

        public static IVFS I => Kernel;

        internal static void Reset()
        {
            Kernel = new VFSKernel();
            AssetTable.Clear();
        }
    }

    internal class VFSKernel : IVFS, IBuiltInService
    {
        readonly List<(int frame, Action answer)> due = new List<(int, Action)>();
        readonly Dictionary<string, UnityEngine.Object> placeholders = new Dictionary<string, UnityEngine.Object>();

        public string ServiceName => "TinaX.VFS";

        public void Start(IXCore core)
        {
        }

        void Later(Action answer)
        {
            XRuntime.Ensure();
            due.Add((Time.frameCount, answer));
        }

        internal void RunDue()
        {
            foreach ((int frame, Action answer) item in due.Where(d => d.frame < Time.frameCount).ToList())
            {
                due.Remove(item);
                EngineLoop.Try(item.answer);
            }
        }

        /// <summary>
        /// For a path that has no asset, the callback gets a placeholder and no VFSException, where
        /// TinaX's VFS reports the load as failed.
        /// </summary>
        public void LoadAsync<T>(string assetPath, Action<T, VFSException> callback) where T : UnityEngine.Object
        {
            Later(() =>
            {
                UnityEngine.Object asset = Find(assetPath, typeof(T));
                if (asset is T found)
                    callback(found, null);
                else
                    callback(null, new VFSException($"Asset at {assetPath} is a {asset.GetType().Name}, not a {typeof(T).Name}"));
            });
        }

        UnityEngine.Object Find(string assetPath, Type type)
        {
            if (AssetTable.TryGet(assetPath, out UnityEngine.Object asset))
                return asset;
            if (placeholders.TryGetValue(assetPath, out asset) && asset && type.IsInstanceOfType(asset))
                return asset;
            Debug.LogWarning("VFS: no asset file at " + assetPath + "; a blank placeholder stands in.");
            string name = Path.GetFileNameWithoutExtension(assetPath);
            if (type == typeof(GameObject))
            {
                var go = new GameObject(name);
                go.MakeAsset();
                asset = go;
            }
            else if (type == typeof(Material))
            {
                asset = new Material((Shader)null) { name = name };
            }
            else
            {
                asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            placeholders[assetPath] = asset;
            return asset;
        }

        public void LoadSceneAsync(string scenePath, Action<ISceneAsset, VFSException> callback)
        {
            Later(() => callback(new SceneAsset(scenePath), null));
        }

        public Task<ISceneAsset> LoadSceneAsync(string scenePath)
        {
            var source = new TaskCompletionSource<ISceneAsset>(TaskCreationOptions.RunContinuationsAsynchronously);
            Later(() => source.SetResult(new SceneAsset(scenePath)));
            return source.Task;
        }

        /// <summary>
        /// The body is empty, so nothing is ever unloaded; TinaX's VFS releases assets that are no
        /// longer in use.
        /// </summary>
        public void UnloadUnusedAssets()
        {
        }

        class SceneAsset : ISceneAsset
        {
            public SceneAsset(string path)
            {
                SceneName = Path.GetFileNameWithoutExtension(path);
            }

            public string SceneName { get; }

            public void OpenScene() => SceneManager.LoadScene(SceneName);
        }
    }
}

namespace TinaX.VFSKit.Exceptions
{
    public class VFSException : XException
    {
        public VFSException(string message) : base(message)
        {
        }
    }
}

namespace TinaX.VFSKit.Internal
{
    /// <summary>The assets by path that stand for the asset files; a GameObject put here leaves the scenes.</summary>
    public static class AssetTable
    {
        static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

        public static void Put(string assetPath, UnityEngine.Object asset)
        {
            if (asset is GameObject go)
                go.MakeAsset();
            assets[assetPath] = asset;
        }

        internal static bool TryGet(string assetPath, out UnityEngine.Object asset) => assets.TryGetValue(assetPath, out asset);

        internal static void Clear() => assets.Clear();
    }
}
