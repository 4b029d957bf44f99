/*
 * Base component for player controllers with empty virtual hooks; only Stop has a body, which sets
 * the isStop flag that subclasses can read.
 */
using UnityEngine;

/// <summary>
/// 玩家控制器基础类
/// </summary>
public abstract class PlayerControllerBase : MonoBehaviour
{
    protected bool isStop;

    public virtual void Init()
    {

    }

    public virtual void SetJoyStickPos(Vector2 vc2)
    {

    }

    public virtual void Destroy()
    {
    }

    public virtual void Stop()
    {
        isStop = true;
    }
}
