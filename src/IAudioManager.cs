using UnityEngine;
/// <summary>
/// Mirrors the four lifecycle calls of IGameLogic, but declares them on its own.
/// </summary>
public interface IAudioManager
{
    /// <summary>
    /// 游戏内容开始
    /// </summary>
    void Start();
    /// <summary>
    /// 继续游戏
    /// </summary>
    void Continue();
    /// <summary>
    /// 暂停游戏
    /// </summary>
    void Stop();
    /// <summary>
    /// 结束游戏
    /// </summary>
    void End();
}
