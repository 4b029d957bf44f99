// Stand-in for Unity's rendering, animation and audio components. Nothing is drawn or heard: a
// renderer keeps its state, Camera.WorldToScreenPoint projects (an orthographic camera maps a
// world point's x and y straight to screen pixels, a perspective one projects through its own
// transform and field of view), an Animator keeps the state it was told to play, and an AudioSource
// keeps its clip, volume and whether it plays. Also URP's camera data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }

        public static Camera main => EngineLoop.Active<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            if (orthographic)
                return position;
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = Screen.height / 2f;
            float scale = half / (Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z);
            return new Vector3(Screen.width / 2f + p.x * scale, half + p.y * scale, p.z);
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => shared;
            set
            {
                shared = value;
                instanced = false;
            }
        }

        /// <summary>The renderer's own copy, made at the first read, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared == null ? new Material((Shader)null) : new Material(shared);
                    instanced = true;
                }
                return shared;
            }
            set => sharedMaterial = value;
        }

        internal override Component CloneComponent()
        {
            var copy = (Renderer)base.CloneComponent();
            copy.instanced = false;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, whereas Unity gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name ?? "Default-Material";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name + " (Instance)";
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        string state;

        public void Play(string stateName) => state = stateName;

        /// <summary>
        /// layerIndex is ignored, so every layer reports the one state last passed to Play. Unity's
        /// IsName also accepts a layer-qualified name, which never matches here.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state };
    }

    public class AudioClip : Object
    {
        AudioClip()
        {
        }

        /// <summary>
        /// The length, channel and frequency arguments are dropped, and the clip holds no samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set, since nothing here ends playback when a clip would
        /// finish.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public enum CameraRenderType
    {
        Base,
        Overlay,
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public List<Camera> cameraStack { get; } = new List<Camera>();
        public CameraRenderType renderType { get; set; }
    }

    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera) =>
            camera.GetComponent<UniversalAdditionalCameraData>() ?? camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
    }
}
