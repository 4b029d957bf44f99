/*
 * Registry of PoolPrefab objects by name, all parented under one root object that is created on
 * first use and kept across scene loads. Creating a pool under a name already registered returns
 * the existing pool and ignores the new prefab. Destroying by name releases the pool and its
 * cached instances and removes the entry. CleanAllPrefabPool only destroys cached instances and
 * forgets every pool, so the pool objects stay in the scene.
 */
using System.Collections.Generic;
using TinaX;
using UnityEngine;

public class PoolManager : IPoolManager
{
    private readonly Dictionary<string, PoolPrefab> mDicPool = new Dictionary<string, PoolPrefab>();
    private Transform mTrans;

    public Transform GetTrans()
    {
        if (this.mTrans == null)
        {
            this.mTrans = new GameObject("PoolManager").DontDestroy().transform;
        }
        return this.mTrans;
    }

    public PoolPrefab FindPrefabPool(string poolName)
    {
        this.mDicPool.TryGetValue(poolName, out var pool);
        return pool;
    }

    /// <summary>
    /// 创建的池进行记录
    /// </summary>
    public PoolPrefab CreatePrefabPool(string poolName, GameObject prefab, Transform parent = null)
    {
        var pool = this.FindPrefabPool(poolName);
        if (pool == null)
        {
            if (parent == null)
            {
                parent = this.GetTrans();
            }
            pool = new GameObject(poolName).AddComponent<PoolPrefab>();
            pool.OnInit(prefab);
            pool.transform.SetParent(parent);
            this.mDicPool.Add(poolName, pool);
        }
        return pool;
    }

    /// <summary>
    /// 删除一个对象池;
    /// </summary>
    public void DestroyPrefabPool(string poolName)
    {
        if (this.mDicPool.TryGetValue(poolName, out var pool))
        {
            if (pool != null)
            {
                pool.OnRelease();
                Object.Destroy(pool.gameObject);
            }
            this.mDicPool.Remove(poolName);
        }
    }

    public void DestroyPrefabPool(PoolPrefab pool)
    {
        if (pool != null)
        {
            // Looks up by the GameObject's name, which CreatePrefabPool set to the pool name, so
            // it finds only pools whose object still has that name.
            this.DestroyPrefabPool(pool.name);
        }
    }

    /// <summary>
    /// 清除池管理器中的所有池，慎用
    /// </summary>
    public void CleanAllPrefabPool()
    {
        foreach (var pool in this.mDicPool.Values)
        {
            if (pool != null)
            {
                pool.Clean();
            }
        }
        this.mDicPool.Clear();
    }

}
