/*
 * Base component for a level's logic; only ContinueGame has a default body. It clears the
 * GameLogic service's isNextGame flag, then raises the Level_GameOver and AngainLevel events, both
 * with false, in that order.
 */
using UnityEngine;
using TinaX;
/// <summary>
/// 关卡逻辑基类
/// </summary>
public abstract class GameLevelLogicBase : MonoBehaviour
{
    /// <summary>
    /// 销毁关卡
    /// </summary>
    public virtual void LogicDestroy()
    {
    }

    /// <summary>
    /// 结束游戏
    /// </summary>
    public virtual void StopGame()
    {
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public virtual void ContinueGame()
    {
        ((GameLogic)XCore.GetMainInstance().GetService<IGameLogic>()).isNextGame = false;
        XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
        XEvent.Call(EventID.GameLogic.AngainLevel, false, EventID.GameLogic.Group);
    }
}
