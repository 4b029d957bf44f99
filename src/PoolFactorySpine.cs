/*
 * Spine version of the GameObject pool factory. Pools are keyed and queued the same way, but the
 * pooled prefab is a SkeletonAnimation object that SpineLoaded builds at run time from three
 * assets loaded through VFS. SpineLoaded starts the atlas text, material and skeleton JSON loads
 * together and records each answer in its own flag and field. It builds the object only once all
 * three have answered. Each build gets a fresh SpineLoaded, so its flags and callback belong to
 * that one request.
 */
using TinaX.VFSKit;
using System;
using System.Collections.Generic;
using UnityEngine;
using TinaX;
using Spine.Unity;

/// <summary>
/// 对象池工厂：Spine专用
/// </summary>
public abstract class PoolFactorySpine : IPoolFactorySpine
{
    readonly private Dictionary<string, PoolPrefab> mDicPool = new Dictionary<string, PoolPrefab>();
    readonly private Dictionary<string, List<Action<PoolModel>>> mPoolCreateCBK = new Dictionary<string, List<Action<PoolModel>>>();
    readonly private IPoolManager mPoolManager = XCore.GetMainInstance().GetService<IPoolManager>();

    /// <summary>
    /// 补全路径
    /// </summary>
    protected abstract string GetFullPath(string _name);
    /// <summary>
    /// 可重写，每一个样式具体的对象池命名，第二次进入游戏不同步，是不需要清对象池缓存
    /// </summary>
    protected abstract string GetPoolName(string _name);

    protected virtual void PoolStartCull(PoolPrefab _pool)
    {
        // Same limits as the GameObject factory: 10 idle instances are kept and the surplus is
        // trimmed every 5 seconds.
        _pool.StartCull(10, 5);
    }

    /// <summary>
    /// Created lazily by GetPoolParent and shared by every pool of this factory.
    /// </summary>
    Transform mpoolParent;

    /// <summary>
    /// 异步获取prefab，传入回调CBK
    /// </summary>
    public void PopAsync(string _name, Action<PoolModel> _callback,bool _active = true)
    {
        if (_callback == null)
        {
            return;
        }
        string poolName = this.GetPoolName(_name);
        if (!this.mDicPool.TryGetValue(poolName, out var pool))
        {
            //看是否其他PiLL正在创建中
            if (!this.mPoolCreateCBK.ContainsKey(poolName))
            {
                this.mPoolCreateCBK.Add(poolName, new List<Action<PoolModel>>() { _callback });
                // The pool is filled only when SpineLoaded invokes this callback; a null result
                // answers no waiting caller and removes the list, so the next request builds again.
                new SpineLoaded().CreateSpine(this.GetFullPath(_name),
                    (spineObject) =>
                    {
                        if (spineObject != null)
                        {
                            // The built skeleton object stays in the scene as the pool's prefab,
                            // and PoolPrefab.OnInit sets it inactive; each pop clones it.
                            pool = this.mPoolManager.CreatePrefabPool(poolName, spineObject, this.GetPoolParent());
                            this.PoolStartCull(pool); //缓存多少Pill上限
                            this.mDicPool.Add(poolName, pool);
                            //callback
                            if (this.mPoolCreateCBK.TryGetValue(poolName, out var list))
                            {
                                // length is read once; a callback that requests this name again
                                // cannot add to the list, because the pool is already in mDicPool
                                // and answers directly.
                                for (int i = 0, length = list.Count; i < length; i++)
                                {
                                    // Queued callers set their own active flag on their instance.
                                    this.mPoolCreateCBK[poolName][i](new PoolModel(poolName, pool.Pop(_active)));
                                }
                                this.mPoolCreateCBK[poolName].Clear();
                                this.mPoolCreateCBK.Remove(poolName);
                            }
                        }
                        else
                        {
                            this.mPoolCreateCBK.Remove(poolName);
                        }
                    });
            }
            else
            {
                this.mPoolCreateCBK[poolName].Add(_pm => { _pm.ModelGO.SetActive(_active); _callback(_pm); });
            }
        }
        else
        {
            // A loaded pool answers synchronously, inside this call, while a pool still loading
            // answers later from the load callback.
            _callback(new PoolModel(poolName, pool.Pop(_active)));
        }
    }

    public void Push(PoolModel _pm)
    {
        if (_pm != null && _pm.ModelGO !=null)
        {
            if (this.mDicPool.TryGetValue(_pm.PoolName, out var pool ) == true)
            {
                pool.Push(_pm.ModelGO);
            }
            else
            {
                Debug.LogError("Push.Destroy!" + _pm.PoolName);
                UnityEngine.Object.Destroy(_pm.ModelGO);
            }
        }
    }

    /// <summary>
    /// 获取池Parent，并生成对应该Pool的go
    /// </summary>
    private Transform GetPoolParent()
    {
        if (this.mpoolParent == null)
        {
            this.mpoolParent = new GameObject(this.GetPoolName("pool")).transform;
            this.mpoolParent.SetParent(this.mPoolManager.GetTrans());
        }
        return this.mpoolParent;
    }
}
class SpineLoaded
{
    /// <summary>
    /// Each flag turns true when its load answers, whether or not the load succeeded, so a failed
    /// load still counts toward the three.
    /// </summary>
    bool loaded_atlasFile = false;
    bool loaded_material = false;
    bool loaded_skeletonJSON = false;

    TextAsset SDA_atlasFile;
    Material SDA_material;
    TextAsset SDA_skeletonJSON;

    /// <summary>
    /// Suffixes appended to the same base path: a base path P loads P.atlas.txt, P_Material.mat and
    /// P.json.
    /// </summary>
    readonly string suffix_atlasFile = ".atlas.txt";
    readonly string suffix_material = "_Material.mat";
    readonly string suffix_skeletonJSON = ".json";

    Action<GameObject> CreateCBK;

    /// <summary>
    /// The three loads start one after another but may answer in any order; each answer calls
    /// Loaded, and only the last to arrive gets past its check.
    /// </summary>
    public void CreateSpine(string _path, Action<GameObject> _cbd, bool _clean = true)
    {
        CreateCBK = _cbd;
        VFS.I.LoadAsync<TextAsset>(_path + suffix_atlasFile,
            (_txt, _E) =>
            {
                loaded_atlasFile = true;
                SDA_atlasFile = _txt;
                Loaded();
            });
        VFS.I.LoadAsync<Material>(_path + suffix_material,
            (_mat, _E) =>
            {
                loaded_material = true;
                SDA_material = _mat;
                Loaded();
            });
        VFS.I.LoadAsync<TextAsset>(_path + suffix_skeletonJSON,
            (_txt, _E) =>
            {
                loaded_skeletonJSON = true;
                SDA_skeletonJSON = _txt;
                Loaded();
            });
    }

    /// <summary>
    /// Once all three loads have answered, builds the skeleton object, or hands null when one failed.
    /// </summary>
    private void Loaded() {
        if (!loaded_atlasFile || !loaded_material || !loaded_skeletonJSON)
            return;
        if (SDA_atlasFile == null || SDA_material == null || SDA_skeletonJSON == null)
        {
            CreateCBK(null);
            return;
        }
        // The atlas wraps the single loaded material, and the skeleton data reads the JSON against
        // that atlas.
        SpineAtlasAsset atlas = SpineAtlasAsset.CreateRuntimeInstance(SDA_atlasFile, new[] { SDA_material }, true);
        SkeletonDataAsset data = SkeletonDataAsset.CreateRuntimeInstance(SDA_skeletonJSON, atlas, true);
        // Only the last load to answer reaches this line, so the callback runs once per build.
        CreateCBK(SkeletonAnimation.NewSkeletonAnimationGameObject(data).gameObject);
    }
}
