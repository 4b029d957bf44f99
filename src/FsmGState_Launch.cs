/*
 * Entry game state: on enter it adds the UI camera to the main URP camera's stack, starts the
 * audio service, requests the ui_Load screen asynchronously, then switches straight to MainMenu
 * without waiting for that UI to open.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using TinaX;
using TinaX.VFSKit;
using TinaX.VFSKit.Exceptions;
using TinaX.UIKit;
using TinaX.Systems;

public class FsmGState_Launch : FsmGameState
{
    public override void OnDestory()
    {

    }

    public override void OnEnter(params object[] _parameters)
    {
        //UI相机
        Camera.main.GetUniversalAdditionalCameraData().cameraStack.Add(TinaX.XCore.MainInstance.GetService<IUIKit>().UICamera);
        TinaX.XCore.GetMainInstance().GetService<IAudioManager>().Start();
        TinaX.XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Load", new UI_Load());
        TinaX.XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("MainMenu");
    }

    public override void OnInit()
    {
    }

    public override void OnLeave()
    {
    }
}
