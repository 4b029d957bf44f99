/// <summary>
///  配合管理类的继承定义使用 (如 IAudioManager IDataManager)
///  定义了游戏（类）中应有的方法接口
/// </summary>
public interface IGameLogic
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
