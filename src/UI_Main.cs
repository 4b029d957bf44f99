/*
 * Main menu screen. btn_1 resumes a paused level or opens ui_Task; btn_2 opens level selection;
 * both then close the menu. The toggle switches audio on or off, and yinSiBtn makes an SDK call.
 * isStop is set through an "OnOpenUIMessage" message.
 */
using TinaX;
using TinaX.UIKit;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;

public class UI_Main : XUIBehaviour
{
    public Button btn_1 { get; set; }
    public Button btn_2 { get; set; }
    public Button yinSiBtn { get; set; }
    public Button gengDuoBtn { get; set; }
    public Toggle toggle_audio { get; set; }

    [Inject]
    public IUIKit _UIKit { get; set; }


    AudioManager audioManager;
    GameLogic gamelogic;

    bool isStop=false;


    public override void OnMessage(string msgName, params object[] msgParams)
    {
        // Messages with any other name are ignored.
        if (msgName == "OnOpenUIMessage")
        {
            OnOpenUIMessage(msgParams);
        }
    }

   void OnOpenUIMessage(params object[] msgParams)
    {
        // Throws if no parameter is passed or the first one is not a bool.
        isStop = (bool)msgParams[0];
    }

    public override void Start()
    {
        base.Start();
        btn_1.onClick.AddListener(Action_Game);
        btn_2.onClick.AddListener(SelectLevel);
        yinSiBtn.onClick.AddListener(showYinSi);

        toggle_audio.onValueChanged.AddListener(OnClick_toggle);
        // Casts with as to the concrete classes; a service of another type would yield null here.
        audioManager=XCore.GetMainInstance().GetService<IAudioManager>() as AudioManager;
        gamelogic=XCore.GetMainInstance().GetService<IGameLogic>() as GameLogic;
    
    }

    private void Action_Game()
    {
        // isStop true means a level is paused, so the menu resumes it instead of starting the task
        // screen.
        if (isStop)
        {
            gamelogic.GetGameLevelLogicBase().ContinueGame();
        }
        else
        {
            XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Task", new UI_Task());
        }      
        Close();
    }

    private void SelectLevel()
    {
        XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_SelectLevel", new UI_SelectLevel());
        Close();
    }

    private void OnClick_toggle(bool isok)
    {
        if (isok)
        {
            audioManager.AudioOn();
        }
        else
        {
               audioManager.AudioOff();
        }
    }

    private void showYinSi()
    {
         Debug.Log("点击隐私");
            SDK.BtnSwitch(0);
    }
}
