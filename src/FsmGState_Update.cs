/*
 * Update state. It shows ui_Cover, then loads and opens App.Update through VFS. When that scene
 * finishes loading, the handler detaches itself, stacks the UI camera on the scene's main camera
 * and moves to "PreLoad". Leaving closes ui_Cover.
 */
using TinaX;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using TinaX.VFSKit;
using System.Threading.Tasks;
using TinaX.UIKit;

public class FsmGState_Update : FsmGameState
{
    /// <summary>
    /// Holds the scene asset returned by the VFS load.
    /// </summary>
    private ISceneAsset scene;
    // 初始化
    public override void OnInit()
    {

    }
    // 状态开始
    public override void OnEnter(params object[] _parameters)
    {
        Debug.Log("Update_OnEnter");
        XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Cover", new UI_Cover());
        LoadSceneAsync("App.Update");
    }
    // 状态结束
    public override void OnLeave()
    {
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_Cover");
    }
    public override void OnDestory()
    {

    }
    async Task LoadSceneAsync(string _sceneName)
    {
        // Hooked before the load starts; OnLoadedScene unhooks itself after its first call.
        SceneManager.sceneLoaded += OnLoadedScene;
        scene = await VFS.I.LoadSceneAsync(Constant.Path.GetScenesPath(_sceneName));
        scene.OpenScene();
    }
    void OnLoadedScene(Scene s, LoadSceneMode l)
    {
        SceneManager.sceneLoaded -= OnLoadedScene;
        Camera.main.GetUniversalAdditionalCameraData().cameraStack.Add(XCore.MainInstance.GetService<IUIKit>().UICamera);
        XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("PreLoad");
    }
}
