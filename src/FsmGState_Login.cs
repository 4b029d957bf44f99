/*
 * Pass-through state: entering it immediately switches the game state machine to MainMenu, so this
 * state does no work of its own.
 */
using UnityEngine;
using TinaX;
using TinaX.VFSKit;
using TinaX.Systems;

public class FsmGState_Login : FsmGameState
{
    public override void OnDestory()
    {

    }

    public override void OnEnter(params object[] _parameters)
    {
        TinaX.XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("MainMenu");
    }

    public override void OnInit()
    {
    }

    public override void OnLeave()
    {
    }
}
