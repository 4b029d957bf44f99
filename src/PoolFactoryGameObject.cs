/*
 * Hands out pooled instances of prefabs loaded through VFS, with one PoolPrefab per pool name; the
 * subclass picks names and paths through GetPoolName and GetFullPath. The first request for a pool
 * loads the prefab, and requests arriving during that load queue under the pool name in
 * mPoolCreateCBK. When the load finishes, the pool is created, culling starts, and every queued
 * callback is answered in order. Later requests pop straight from the cached pool, and Push
 * returns an instance to its pool by name or destroys it when this factory has no such pool.
 */
using TinaX.VFSKit;
using System;
using System.Collections.Generic;
using UnityEngine;
using TinaX;
using TinaX.VFSKit.Exceptions;

/// <summary>
/// 对象池工厂：GameObject专用
/// </summary>
public abstract class PoolFactoryGameObject : IPoolFactoryGameObject
{
    /// <summary>
    /// PopAsync checks this map first and then mPoolCreateCBK, which tells a loaded pool from one
    /// still loading.
    /// </summary>
    readonly private Dictionary<string, PoolPrefab> mDicPool = new Dictionary<string, PoolPrefab>();
    private Dictionary<string,List<Action<PoolModel>>> mPoolCreateCBK = new Dictionary<string, List<Action<PoolModel>>>();

	private IPoolManager mPoolManager = XCore.GetMainInstance().GetService<IPoolManager>();
    private Transform mpoolParent;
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
        // Keeps at most 10 idle instances and trims the surplus every 5 seconds; without
        // StartCull, PoolPrefab.Push destroys returned instances instead of keeping them.
        _pool.StartCull(10,5);
    }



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
                VFS.I.LoadAsync<GameObject>(this.GetFullPath(_name), (_GO, _E) =>
                    {
                        // After an error with a null object the waiting callers get nothing, and
                        // the list is removed so the next request loads again.
                        if (_E!=null)
                        {
                            Debug.LogError(_E);
                        }
                        if (_GO !=null)
                        {
                            // CreatePrefabPool returns an existing PoolManager pool of the same
                            // name, so factories that share a pool name also share instances.
                            pool = this.mPoolManager.CreatePrefabPool(poolName, _GO, this.GetPoolParent());
                            this.PoolStartCull(pool); //缓存多少Pill上限
                            this.mDicPool.Add(poolName, pool);
                            //callback
                            if (this.mPoolCreateCBK.TryGetValue(poolName, out var list))
                            {
                                for (int i = 0, length = list.Count; i < length; i++)
                                {
                                    // Each waiting caller gets its own instance; queued callers then
                                    // set their own active flag.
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
                // Instances for queued callers are popped with the first caller's _active; this
                // wrapper then applies the queued caller's own value.
                this.mPoolCreateCBK[poolName].Add(_pm => { _pm.ModelGO.SetActive(_active); _callback(_pm); });
            }
        }
        else
        {
            _callback(new PoolModel(poolName, pool.Pop(_active)));
        }
    }

    public void Push(PoolModel _pm)
    {
        // ModelGO uses Unity's null check, so a model whose object was already destroyed is
        // ignored.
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
            // One parent per factory, named by GetPoolName("pool"), holds all of its pools under
            // the PoolManager root.
            this.mpoolParent = new GameObject(this.GetPoolName("pool")).transform;
            this.mpoolParent.SetParent(this.mPoolManager.GetTrans());
        }
        return this.mpoolParent;
    }
}
