/*
 * Pass-through state: entering it immediately switches the state machine to "Login"; its other
 * hooks do nothing.
 */
using TinaX;
using TinaX.VFSKit;
using TinaX.VFSKit.Internal;
using UnityEngine;

public class FsmGState_PreLoad : FsmGameState
{
    // 初始化
    public override void OnInit()
    {

    }
    // 状态开始
    public override void OnEnter(params object[] _parameters)
    {
        //-> stateMachine
        XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("Login");

    }

    // 状态结束
    public override void OnLeave()
    {

    }
    public override void OnDestory()
    {

    }
}
