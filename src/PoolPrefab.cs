/*
 * Keeps idle copies of one prefab under this component's object and hands them back on request.
 * Pop reuses the most recently pushed live instance and otherwise clones the prefab. Push
 * deactivates an instance and keeps it only while culling is on; otherwise it destroys the
 * instance. With culling on, Update adds up scaled frame time, and every cullDelay seconds it
 * destroys the cached instances beyond the first cullAbove. OnInit must run before any pop, since
 * Instantiate returns null without a prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TinaX;

/// <summary>
/// 对象池:引擎中一般用到的是游戏物体有：GameObject，GameComponent，BaseObject
///        所以只针对具体GameObject的泛型类
/// </summary>
public class PoolPrefab : MonoBehaviour
{
    public GameObject m_prefab;
    /// <summary>
    /// Holds idle instances only; popped instances leave the list, so its count is the number
    /// waiting for reuse.
    /// </summary>
    public List<GameObject> m_instanceList = new List<GameObject>();
    private bool m_iscull;
    private uint m_cullAbove;
    private float m_cullDelay;
    private float m_cullTimer;
    private string m_defaultName = string.Empty;

    #region 外部调用
    /// <summary>
    /// 初始化对象池：不能再Awake中初始化，不然new 的对象没有启动方法？？？
    /// </summary>
    public void OnInit(GameObject prefab)
    {
        this.m_defaultName = prefab.name;
        this.m_prefab = prefab;
        // Deactivating the prefab keeps it out of play when it is a scene object, and clones start
        // inactive until Instantiate activates them.
        this.m_prefab.SetActive(false);
    }

    private void Update()
    {
        if (this.m_iscull)
        {
            this.m_cullTimer += Time.deltaTime;
            if (this.m_cullTimer >= this.m_cullDelay)
            {
                // The timer restarts at zero, so leftover time past cullDelay is dropped; with
                // cullDelay 5, a frame that ends at 5.03 s starts the next period from 0.
                this.m_cullTimer = 0;
                this.Cull();
            }
        }
    }

    /// <summary>
    /// 释放对象池，池将不可再用
    /// </summary>
    public void OnRelease()
    {
        this.StopCull();
        this.Clean();
        this.m_prefab = null;
    }

    /// <summary>
    /// 预加载指定个数的GameObject并存储到对象池中
    /// </summary>
    public void Preload(int count)
    {
        for (var i = 0; i < count; i++)
        {
            // Preloaded instances go through Push, so with culling off they are destroyed at once.
            this.Push(this.Instantiate());
        }
    }

    /// <summary>
    /// 清理缓存对象池
    /// </summary>
    public void Clean()
    {
        foreach (var instance in this.m_instanceList)
        {
            Object.Destroy(instance);
        }
        this.m_instanceList.Clear();
    }

    /// <summary>
    /// 存储GameObject到对象池
    /// </summary>
    public void Push(GameObject instance)
    {
        // this != null uses Unity's overload, so pushing into a pool whose object was destroyed
        // does nothing and leaves the instance as it is.
        if (this != null)
        {
            instance.SetActive(false);
            if (this.m_iscull)
            {
                instance.transform.SetParent(this.transform);
                instance.transform.ResetTransform();
                this.m_instanceList.Add(instance);
                instance.name = this.m_defaultName;
            }
            else
            {
                Object.Destroy(instance);
            }
        }
    }

    /// <summary>
    /// 是XComponent
    /// </summary>
    public void Push<T>(T t) where T : Component
    {
        this.Push(t.gameObject);
    }

    /// <summary>
    /// 已经加载完成GameObject
    /// </summary>
    public GameObject Pop(bool _active = true)
    {
        if (this.m_instanceList.Count > 0)
        {
            // Searches from the end, so the newest instance is reused first; destroyed entries are
            // skipped but left in the list.
            for (var i = this.m_instanceList.Count - 1; i >= 0; i--)
            {
                GameObject m_instance = this.m_instanceList[i];
                if (m_instance != null)
                {
                    if (_active)
                    {
                        m_instance.SetActive(true);
                    }
                    this.m_instanceList.RemoveAt(i);
                    return m_instance;
                }
            }
        }
        // A new instance is made active, then turned off when _active is false.
        GameObject instance = this.Instantiate();
        if (instance != null && !_active)
        {
            instance.SetActive(false);
        }
        return instance;
    }

    /// <summary>
    /// 从对象池中获取指定类型的C#对象
    /// </summary>
    public T Pop<T>() where T : Component
    {
        // Always pops an active instance; a missing prefab gives default(T), which is null.
        GameObject instance = this.Pop();
        if (instance == null)
        {
            return default(T);
        }
        return instance.GetOrAddComponent<T>();
    }

    /// <summary>
    /// 从对象池获取指定个数的游戏对象并返回
    /// </summary>
    public List<T> Pop<T>(int count) where T : Component
    {
        List<T> list = new List<T>();
        for (var i = 0; i < count; i++)
        {
            list.Add(this.Pop<T>());
        }
        return list;
    }
    #endregion

    /// <summary>
    /// 启用对象池的自动清理，当对象池中的对象缓存超过上限个数的时候会每隔一段时间进行自动清理
    /// </summary>
    public void StartCull(uint cullAbove, float cullDelay)
    {
        this.m_iscull = true;
        this.m_cullTimer = 0;
        this.m_cullAbove = cullAbove;
        this.m_cullDelay = cullDelay;
    }

    /// <summary>
    /// 关闭对象池的自动清理
    /// </summary>
    public void StopCull()
    {
        this.m_iscull = false;
    }

    /// <summary>
    /// 执行清理
    /// </summary>
    private void Cull()
    {
        // Example: with cullAbove 10 and 14 cached, indexes 13 down to 10 are destroyed and the 10
        // oldest are kept.
        for (var i = this.m_instanceList.Count - 1; i >= this.m_cullAbove; i--)
        {
            Object.Destroy(this.m_instanceList[i]);
            this.m_instanceList.RemoveAt(i);
        }
    }

    private GameObject Instantiate()
    {
        if (this.m_prefab == null)
        {
            return null;
        }
        GameObject instance = GameObject.Instantiate(this.m_prefab);
        instance.name = this.m_defaultName;
        // The 0 picks MonoExtension.SetParent, which resets the clone's local position, rotation
        // and scale under the pool.
        instance.transform.SetParent(this.transform, 0);
        instance.SetActive(true);

        return instance;
    }
}
