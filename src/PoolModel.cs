using UnityEngine;

/// <summary>
/// 对象池中的对象
/// </summary>
public class PoolModel
{
    /// <summary>
    /// 对象池的Name
    /// </summary>
    public string PoolName;

    /// <summary>
    /// ModelGO
    /// </summary>
    public GameObject ModelGO;

    /// <summary>
    /// 创建一个新的对象池对象
    /// </summary>
    public PoolModel()
    {
    }
    /// <summary>
    /// Pairs an instance with its pool name so Push can return it to the right pool.
    /// </summary>
    public PoolModel(string _name, GameObject _go)
    {
        PoolName = _name;
        ModelGO = _go;
    }
}
