using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps coroutine start and stop calls in one place so callers need not own a MonoBehaviour.
/// </summary>
public interface ICoroutineManager
{
    /// <summary>
    /// Stops every coroutine this manager started.
    /// </summary>
    void StopAll();
    /// <summary>
    /// Takes the handle returned by DoAction or by one of the wait methods.
    /// </summary>
    void StopDoAction(Coroutine coroutine);

    /// <summary>
    /// 把一个 Routine 交给协程管理器来操作（执行）
    /// </summary>
    /// <param name="routine"></param>
    /// <returns></returns>
    Coroutine DoAction(IEnumerator routine);
    /// <summary>
    /// 协程延时 参数:Action
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    Coroutine WaitFrameDoAction(UnityAction action);
    /// <summary>
    /// 协程延时 参数：Action | Frame
    /// </summary>
    /// <param name="action"></param>
    /// <param name="frame"></param>
    /// <returns></returns>
    Coroutine WaitFrameDoAction(UnityAction action, int frame);
    /// <summary>
    /// 协程延时 参数：Action | Frame | RepeatRate
    /// </summary>
    /// <param name="action"></param>
    /// <param name="frame"></param>
    /// <param name="repeatRate"></param>
    /// <returns></returns>
    Coroutine WaitFrameRunAction(UnityAction action, int frame, int repeatRate);
    /// <summary>
    /// 协程延时 参数：Action | Time
    /// </summary>
    /// <param name="action"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    Coroutine WaitTimeDoAction(UnityAction action, float time);
    /// <summary>
    /// 协程延时 参数：Action | Time | RepeatRate
    /// </summary>
    /// <param name="action"></param>
    /// <param name="time"></param>
    /// <param name="repeatRate"></param>
    /// <returns></returns>
    Coroutine WaitTimeRunAction(UnityAction action, float time, float repeatRate);

}
