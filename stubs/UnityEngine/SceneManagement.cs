// Stand-in for UnityEngine.SceneManagement. The game's scene files are not here: LoadScene drops
// the objects of the current scene but those kept across loads, and makes a blank scene of that
// name active, holding what Unity's default new scene holds (a camera tagged MainCamera); then it
// raises sceneLoaded.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public struct Scene
    {
        internal int handle;

        public string name => SceneManager.NameOf(handle);
    }

    public static class SceneManager
    {
        internal const int DontDestroyOnLoadHandle = 1;
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static int nextHandle;

        internal static int ActiveHandle { get; private set; }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            Reset();
        }

        internal static string NameOf(int handle) => names.TryGetValue(handle, out string n) ? n : null;

        internal static Scene SceneOf(int handle) => new Scene { handle = handle };

        public static Scene GetActiveScene() => SceneOf(ActiveHandle);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in EngineLoop.LiveObjects().Where(g => g.transform.parent == null && g.sceneId != DontDestroyOnLoadHandle))
                    root.DestroyNow();
                names.Remove(ActiveHandle);
            }
            int handle = ++nextHandle;
            names[handle] = sceneName;
            // An additive load also becomes the active scene here, while Unity keeps the active
            // scene in that case. Unity also finishes a load only in the next frame, but here
            // everything happens within the call.
            ActiveHandle = handle;
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 1, -10);
            Scene scene = SceneOf(handle);
            Debug.Log("Scene loaded: " + sceneName);
            if (sceneLoaded == null)
                return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                EngineLoop.Try(() => handler(scene, mode));
        }

        internal static void Reset()
        {
            names.Clear();
            names[DontDestroyOnLoadHandle] = "DontDestroyOnLoad";
            nextHandle = 2;
            names[nextHandle] = "";
            ActiveHandle = nextHandle;
            sceneLoaded = null;
        }
    }
}
