/*
 * Loading state: entering opens the ui_Loading screen, loads the App.Map scene through VFS and
 * opens it, and starts the first background track; leaving the state closes the loading screen.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using TinaX;
using TinaX.VFSKit;
using TinaX.VFSKit.Exceptions;
using TinaX.UIKit;
using TinaX.Systems;

public class FsmGState_Loading : FsmGameState
{
    public override void OnDestory()
    {

    }

    public override void OnEnter(params object[] _parameters)
    {
        TinaX.XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Loading", new UI_Loading());
        // Subscribed before the load starts, so the handler sees the sceneLoaded event of this
        // scene.
        SceneManager.sceneLoaded += OnLoadedScene;
        VFS.I.LoadSceneAsync(Constant.Path.GetScenesPath("App.Map"), (scene, err) =>
        {
            scene.OpenScene();
        });
        AudioManager audioManager= (AudioManager)TinaX.XCore.GetMainInstance().GetService<IAudioManager>();
        audioManager.PlayAudioBG(Constant.Audio.Audio_bgm1);
    }

    public override void OnInit()
    {
    }

    public override void OnLeave()
    {
        TinaX.XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_Loading");
    }

    void OnLoadedScene(Scene s, LoadSceneMode l)
    {
        // Unsubscribes first, so only the first scene loaded after entering this state adds the UI
        // camera to the stack of the then-current main camera.
        SceneManager.sceneLoaded -= OnLoadedScene;
        //UI相机
        Camera.main.GetUniversalAdditionalCameraData().cameraStack.Add(TinaX.XCore.MainInstance.GetService<IUIKit>().UICamera);
        Debug.Log("PlayGame_OnEnter");
    }
}
