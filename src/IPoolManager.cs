using UnityEngine;

/// <summary>
/// Pools are looked up and removed by name, so each poolName should be unique.
/// </summary>
public interface IPoolManager
{
    /// <summary>
    /// Returns the Transform used by the pool manager.
    /// </summary>
    Transform GetTrans();

    /// <summary>
    /// 查找物体对象池
    /// </summary>
    /// <param name="poolName">对象池名称</param>
    /// <returns></returns>
    PoolPrefab FindPrefabPool(string poolName);
    /// <summary>
    /// 创建物体对象池
    /// </summary>
    /// <param name="poolName">对象池名称</param>
    /// <param name="prefab">物体</param>
    /// <param name="parent">对象池中物体在 Unity 资源管理器中的父物体、父节点（Hierarchy）</param>
    /// <returns></returns>
    PoolPrefab CreatePrefabPool(string poolName, GameObject prefab, Transform parent = null);
    /// <summary>
    /// 删除物体对象池
    /// </summary>
    /// <param name="poolName">对象池名称</param>
    void DestroyPrefabPool(string poolName);
    /// <summary>
    /// 删除物体对象池
    /// </summary>
    /// <param name="pool"></param>
    void DestroyPrefabPool(PoolPrefab pool);
    /// <summary>
    /// 清除所有物体对象池
    /// </summary>
    void CleanAllPrefabPool();
}
