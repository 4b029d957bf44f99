/*
 * Main-menu state. On entry it waits one second through the coroutine service, then loads and
 * opens the App.MainMenu scene through VFS. When that scene has loaded, the handler stacks the UI
 * camera onto the scene's main camera, starts the game logic and moves straight on to "Loading".
 * Leaving the state closes ui_Load.
 */
using TinaX;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using TinaX.VFSKit;
using TinaX.UIKit;

public class FsmGState_MainMenu : FsmGameState
{
    // 初始化
    public override void OnInit()
    {

    }
    // 状态开始
    public override void OnEnter(params object[] _parameters)
    {
        XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
        {
            // Subscribed before the load begins so the handler receives this scene's load.
            SceneManager.sceneLoaded += OnLoadedScene;
            // Load Begin    
            VFS.I.LoadSceneAsync(Constant.Path.GetScenesPath("App.MainMenu"), (scene, err) =>
            {
                scene.OpenScene();
            });

        }, 1f);

    }
    // 状态结束
    public override void OnLeave()
    {
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_Load");
    }
    public override void OnDestory()
    {

    }
    void OnLoadedScene(Scene s, LoadSceneMode l)
    {
        // Removed on the first call so later scene loads do not rerun this transition.
        SceneManager.sceneLoaded -= OnLoadedScene;
        Debug.Log("Play_Main");
        Camera.main.GetUniversalAdditionalCameraData().cameraStack.Add(XCore.MainInstance.GetService<IUIKit>().UICamera);
        GameLogic logic = XCore.GetMainInstance().GetService<IGameLogic>() as GameLogic;
        logic.Start();
        XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("Loading");
    }
}
