/*
 * In-game HUD. OnEnable reads the current level from the game logic and picks its title. Start
 * registers four GameLogic event handlers, sets up the level timer and shows a hint overlay.
 * Tapping the overlay opens the joystick and signals level 4 or 7 entry. Update runs three timers
 * that fill the bars and raise Level_GameOver, and shows level 5 task progress on bar_cd.
 * Disabling clears the tap listener, stops updates and unregisters the events.
 */
using TinaX;
using TinaX.Systems;
using TinaX.UIKit;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;

public class UI_Game : XUIBehaviour
{
    public Button bg { get; set; }
    public Transform tishi { get; set; }
    public Text txt_game { get; set; }
    public Image bar { get; set; }
    public Image bar_cd { get; set; }

    public Button btn_return { get; set; }

    public Transform level1 { get; set; }

    IEventTicket OnChangePlayerState_Level1Event = null;
    IEventTicket OnLevel4_GameTimeActionEvent = null;
    IEventTicket OnLevel8_GameTimeActionEvent = null;

    IEventTicket OnLevel5_GameTimeActionEvent = null;

    [Inject]
    public IUIKit _UIKit { get; set; }


    public override void Start()
    {
        base.Start();
        // Each ticket is kept so OnDisable can unregister its handler.
        OnChangePlayerState_Level1Event = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        OnLevel4_GameTimeActionEvent = XEvent.Register(EventID.GameLogic.Level4_GameTimeAction, OnLevel4_GameTimeAction, EventID.GameLogic.Group);
        OnLevel8_GameTimeActionEvent = XEvent.Register(EventID.GameLogic.Level8_GameTimeAction, OnLevel8_GameTimeAction, EventID.GameLogic.Group);
        OnLevel5_GameTimeActionEvent = XEvent.Register(EventID.GameLogic.Level5_GameTask, Level5_GameTask, EventID.GameLogic.Group);
        // Uses managerData, which OnEnable assigns.
        SetLevelTime();
        EnableUpdate();
        tishi.gameObject.SetActive(true);
        bg.gameObject.SetActive(true);
        // The overlay handles one tap: it hides itself and the hint, so the joystick opens once
        // per showing.
        bg.onClick.AddListener(() =>
        {
            bg.gameObject.SetActive(false);
            tishi.gameObject.SetActive(false);
            XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_JoyStick", new UI_JoyStick());

            if (managerData.LevelIndex == 4)
            {
                XEvent.Call(EventID.GameLogic.Level4_GameEnter, null, EventID.GameLogic.Group);
            }
            if (managerData.LevelIndex == 7)
            {
                XEvent.Call(EventID.GameLogic.Level7_GameEnter, null, EventID.GameLogic.Group);
            }
        });
        btn_return.onClick.AddListener(OnBtn_ReturnClick);

        SDK.OnShowAd(0, 0);
        SDK.hideVivoIcon();
    }

    PlayerState playerState = PlayerState.Gongwei;
    GameLogic gameLogic;
    bool isCDAction = false;
    bool isLiaomei = false;
    /// <summary>
    /// Attime is the running timer in seconds, and MaxTime is the level's limit set in
    /// SetLevelTime; both bar ratios divide one by the other.
    /// </summary>
    float Attime = 0;
    int MaxTime = 0;
    float Level5_Taskindex = 0;
    /// <summary>
    /// Level 5 progress is measured against this, so a task index of 2 fills bar_cd to about 0.67.
    /// </summary>
    float Level5_MaxTaskindex = 3;
    private GameManagerData managerData;

    /// <summary>
    /// iscdTimeAction drives the countdown and is set only for levels 3 and 6. isLevel8cdTimeAction
    /// is switched by the level 8 event.
    /// </summary>
    bool iscdTimeAction = false;
    bool isLevel8cdTimeAction = false;
    public override void OnEnable()
    {
        base.OnEnable();
        gameLogic = XCore.GetMainInstance().GetService<IGameLogic>() as GameLogic;
        managerData = gameLogic.GetGameData();
        iscdTimeAction = false;
        isLevel8cdTimeAction = false;
        // Besides the title, levels 3 and 6 start their countdown immediately; other levels wait
        // for GameLogic events to start a timer.
        switch (managerData.LevelIndex)
        {
            case 1:
                txt_game.text = Constant.Title.level1;
                break;
            case 2:
                txt_game.text = Constant.Title.level2;
                break;
            case 3:
                txt_game.text = Constant.Title.level3;
                iscdTimeAction = true;
                break;
            case 4:
                txt_game.text = Constant.Title.level4;
                break;
            case 5:
                txt_game.text = Constant.Title.level5;
                break;
            case 6:
                iscdTimeAction = true;
                txt_game.text = Constant.Title.level6;
                break;
            case 7:
                txt_game.text = Constant.Title.level7;
                break;
            case 8:
                txt_game.text = Constant.Title.level8;
                break;
            default:
                break;
        }
    }


    public override void OnDestroy()
    {
        base.OnDestroy();

    }

    /// <summary>
    /// Closes the joystick, tells the level logic to continue and closes this HUD.
    /// </summary>
    private void OnBtn_ReturnClick()
    {
        _UIKit.CloseUI("ui_JoyStick");
        gameLogic.GetGameLevelLogicBase().ContinueGame();
        Close();
    }

    private void SetLevelTime()
    {
        // Only level 1 shows the level1 object.
        level1.gameObject.SetActive(false);
        Attime = 0;
        switch (managerData.LevelIndex)
        {
            case 1:
                level1.gameObject.SetActive(true);
                MaxTime = managerData.LevelCompleteTime_1;
                break;
            case 2:
                MaxTime = managerData.LevelCompleteTime_2;
                break;
            case 3:
                MaxTime = managerData.LevelCompleteTime_3;
                // Countdown levels start Attime full, because Update subtracts from it.
                Attime = MaxTime;
                break;
            case 4:
                MaxTime = managerData.LevelCompleteTime_4;
                break;
            case 5:
                MaxTime = managerData.LevelCompleteTime_5;
                break;
            case 6:
                MaxTime = managerData.LevelCompleteTime_6;
                Attime = MaxTime;
                break;
            case 7:
                // Level 7 leaves MaxTime at whatever value it already had.
                break;
            case 8:
                MaxTime = managerData.LevelCompleteTime_8;
                Attime = 0;
                break;
            default:
                break;
        }
    }

    private void OnLevel4_GameTimeAction(object parm)
    {
        // The payload must be a boxed bool; any other type throws on the cast.
        isCDAction = (bool)parm;
    }
    private void OnLevel8_GameTimeAction(object parm)
    {
        isLevel8cdTimeAction = (bool)parm;
    }

    private void Level5_GameTask(object parm)
    {
        // The payload must be a boxed int; it is stored as a float for the bar ratio.
        Level5_Taskindex = (int)parm;
    }

    private void OnChangePlayerState_Level1(object parm)
    {
        // Only PlayerState.Liaomei runs the count-up timer; any other state stops it.
        playerState = (PlayerState)parm;
        if (playerState == PlayerState.Liaomei)
        {
            isLiaomei = true;
        }
        else
        {
            isLiaomei = false;
        }
    }
    public override void Update()
    {
        base.Update();
        // Count-up example: with MaxTime 10, both bars read 0.5 after 5 s; once the truncated
        // Attime reaches 10, both flags clear and game over is raised with true.
        if (isLiaomei || isCDAction)
        {
            Attime += Time.deltaTime;
            bar.fillAmount = Attime / MaxTime;
            bar_cd.fillAmount = Attime / MaxTime;
            if ((int)Attime >= MaxTime)
            {
                isLiaomei = false;
                isCDAction = false;
                XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
            }
        }
        // The countdown shares Attime. Because the cast truncates 0.9 to 0, game over with false
        // fires as soon as Attime drops below 1.
        if (iscdTimeAction)
        {
            Attime -= Time.deltaTime;
            bar_cd.fillAmount = Attime / MaxTime;
            if ((int)Attime <= 0)
            {
                iscdTimeAction = false;
                XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
            }
        }

        //8cd
        if (isLevel8cdTimeAction)
        {
            Attime += Time.deltaTime;
            bar_cd.fillAmount = Attime / MaxTime;
            if ((int)Attime >= MaxTime)
            {
                isLevel8cdTimeAction = false;
                XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
            }
        }



        // After the first task event arrives, level 5 progress sets bar_cd every frame, after the
        // timers have written it.
        if (Level5_Taskindex > 0)
        {
            bar_cd.fillAmount = Level5_Taskindex / Level5_MaxTaskindex;
        }
    }
   
    public override void OnDisable()
    {
        base.OnDisable();

        // Only Attime and isLiaomei are reset here; OnEnable resets the other two timer flags.
        Attime = 0;
        isLiaomei = false;
        bg.onClick.RemoveAllListeners();

        EnableUpdate(false);
        OnChangePlayerState_Level1Event?.Unregister();
        OnLevel4_GameTimeActionEvent?.Unregister();
        OnLevel8_GameTimeActionEvent?.Unregister();
        OnLevel5_GameTimeActionEvent?.Unregister();
    }

    public void JoyStickTouch(object param)
    {
    }
}
