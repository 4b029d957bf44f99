/*
 * Play state: entering has the game logic set up the current level's data, and leaving calls the
 * logic's End.
 */
using TinaX;
using UnityEngine;

public class FsmGState_PlayGame : FsmGameState
{
    // 初始化
    public override void OnInit()
    {

    }
    // 状态开始
    public override void OnEnter(params object[] _parameters)
    {
        var gameLogic = XCore.MainInstance.GetService<IGameLogic>() as GameLogic;
        gameLogic.SetGameLevelData();

    }
    // 状态结束
    public override void OnLeave()
    {
        XCore.MainInstance.GetService<IGameLogic>().End();
    }
    public override void OnDestory()
    {

    }
}
