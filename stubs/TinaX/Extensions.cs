// Stand-in for TinaX's GameObject extensions, and the smallest types of the TinaX namespaces that
// the game imports without calling into (Components, FsmKit).
using UnityEngine;

namespace TinaX
{
    public static class GameObjectExtends
    {
        /// <summary>Keeps the object across scene loads and hands it back, for chaining.</summary>
        public static GameObject DontDestroy(this GameObject go)
        {
            Object.DontDestroyOnLoad(go);
            return go;
        }

        public static GameObject SetParent(this GameObject go, Transform parent, bool worldPositionStays)
        {
            go.transform.SetParent(parent, worldPositionStays);
            return go;
        }
    }
}

namespace TinaX.Components
{
    /// <summary>Base of the framework's own scene components.</summary>
    public abstract class XComponentBase : MonoBehaviour
    {
    }
}

namespace TinaX.FsmKit
{
    /// <summary>A state of a framework state machine.</summary>
    public interface IFsmState
    {
        void OnEnter(params object[] parameters);
        void OnLeave();
    }
}
