/*
 * Game entry point. Start builds the framework core with the virtual file system and UI kit, and
 * binds the game's singleton services. It then runs the core. On success it makes the UI camera a
 * URP overlay camera and switches the state machine to "Launch". A static hook runs before the
 * first scene loads: if the active scene's name starts with "App." and is not "App.Startup", it
 * loads "App.Startup" instead, so play begins here.
 */
using System;
using UnityEngine;
using TinaX;
using TinaX.UIKit;
using TinaX.Services;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;

// 游戏的入口；你也可以把1个Monobehaviour脚本，挂载到第一个场景(AppStartup)的物体上
// 这里同时负责了部分的引导逻辑
public class AppStartup : MonoBehaviour
{
    void Start()
    {
        IXCore core = XCore.New().UseVFS()
            .UseUIKit()
            .OnServicesStartException((service, err) =>
            {
            });


        core.BindSingletonService<IFsmGameManager,FsmGameManager>();
        core.BindSingletonService<IGameLogic,GameLogic>();
        core.BindSingletonService<IAudioManager,AudioManager>();
        core.BindSingletonService<IPoolManager,PoolManager>();
        // The coroutine manager is registered as an instance that is already built, not bound by
        // type like the services above.
        core.Services.Instance<ICoroutineManager>(new CoroutineManager());
        

        core.RunAsync(e =>
        {
            // A non-null e means startup failed; it is logged and the state machine is never
            // started.
            if (e != null)
                Debug.LogException(e);
            else
            {
                core.GetService<IUIKit>().UICamera.GetUniversalAdditionalCameraData().renderType = CameraRenderType.Overlay;
                core.GetService<IFsmGameManager>().ChangeState("Launch");
            }
        });
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void OnGameStart()
    {
        var scene = SceneManager.GetActiveScene();
        if (!scene.name.Equals("App.Startup") && scene.name.StartsWith("App."))
            SceneManager.LoadScene("App.Startup");
    }
}
