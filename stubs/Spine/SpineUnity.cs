// Stand-in for spine-unity's runtime asset calls. A renderer: nothing is parsed or drawn; the
// runtime instances keep the assets they were made from, and the SkeletonAnimation keeps them on its
// new GameObject.
using UnityEngine;

namespace Spine.Unity
{
    public abstract class AtlasAssetBase : Object
    {
    }

    public class SpineAtlasAsset : AtlasAssetBase
    {
        public TextAsset atlasFile;
        public Material[] materials;

        /// <summary>
        /// initialize is ignored and the atlas text is never parsed, unlike spine-unity, which
        /// reads it into pages and regions.
        /// </summary>
        public static SpineAtlasAsset CreateRuntimeInstance(TextAsset atlasText, Material[] materials, bool initialize) =>
            new SpineAtlasAsset { atlasFile = atlasText, materials = materials, name = atlasText.name };
    }

    public class SkeletonDataAsset : Object
    {
        public AtlasAssetBase[] atlasAssets;
        public TextAsset skeletonJSON;
        public float scale;

        /// <summary>
        /// The skeleton file is not read here, whatever initialize says.
        /// </summary>
        public static SkeletonDataAsset CreateRuntimeInstance(TextAsset skeletonDataFile, AtlasAssetBase atlasAsset, bool initialize, float scale = 0.01f) =>
            new SkeletonDataAsset { skeletonJSON = skeletonDataFile, atlasAssets = new[] { atlasAsset }, scale = scale, name = skeletonDataFile.name };
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        public static SkeletonAnimation NewSkeletonAnimationGameObject(SkeletonDataAsset skeletonDataAsset)
        {
            var go = new GameObject("New Spine GameObject");
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>().sharedMaterial = ((SpineAtlasAsset)skeletonDataAsset.atlasAssets[0]).materials[0];
            var animation = go.AddComponent<SkeletonAnimation>();
            animation.skeletonDataAsset = skeletonDataAsset;
            return animation;
        }
    }
}
