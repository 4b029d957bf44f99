/*
 * Level 8 logic, the same flow as level 7 but with two guards and WiFi. Init opens the talk
 * dialog, starts the asynchronous player load, attaches the follow camera, registers the joystick
 * event and finds the desk. The load callback creates both guards, places the player at the desk
 * and starts the camera follow. Releasing the joystick chooses between the desk, the WiFi phone
 * state and standing.
 */
using System;
using UnityEngine;
using TinaX;
using TinaX.VFSKit;
using TinaX.VFSKit.Exceptions;
using TinaX.UIKit;
using TinaX.Systems;

public class Level_GameLogic_8 : GameLevelLogicBase
{
    /// <summary>
    /// NPC角色对象
    /// </summary>
    Level_8_NPCController_1 npc1;

    Level_8_NPCController_1 npc2;

    Level8_PlayerController Player;

    Level_CameraController_8 cameraController;
    /// <summary>
    /// 摇杆事件
    /// </summary>
    private IEventTicket TouchUpEvent;

    Transform GongweiTran;
    Transform JieKafeiTran;

    bool isTouch;

    int SnapDistance = 2;

    UI_TalkDialog talkDialog;

    public void SetPlayer(Level8_PlayerController player)
    {
        Player = player;
        // Both guards use one controller type; the number selects Level_8_Npc_1_Path or
        // Level_8_Npc_2_Path.
        npc1 = GameObject.FindGameObjectWithTag("Level8_NPC_1").AddComponent<Level_8_NPCController_1>();
        npc2 = GameObject.FindGameObjectWithTag("Level8_NPC_2").AddComponent<Level_8_NPCController_1>();
        npc1.Init(1);
        npc2.Init(2);

        // GongweiTran is assigned later in Init than the load request, and is read here inside the
        // load callback.
        Player.SetPlayerTargetPos(GongweiTran.position);

        cameraController.SetPlayer(Player);
    }

    public void Init(SetPlayerInit setPlayer)
    {
        //开对话框
        talkDialog = new UI_TalkDialog();

        TinaX.XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_talkDialog", talkDialog);
       
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1","Player"), (obj, err) =>
        {
            // The player is initialised, which sets Gongwei, before SetPlayer moves it onto the
            // desk.
            Level8_PlayerController _player = GameObject.Instantiate(obj).AddComponent<Level8_PlayerController>();
            _player.Init();
            setPlayer.Invoke(_player);
            SetPlayer(_player);
        });
        cameraController = Camera.main.gameObject.AddComponent<Level_CameraController_8>();
        cameraController.Init();
        TouchUpEvent = TinaX.XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);

        GongweiTran = GameObject.FindGameObjectWithTag("Level8_Gongwei").transform;
    }

    public void JoyStickTouch(object param)
    {
        isTouch = (bool)param;
        if (isTouch)
        {
            Player.SetPlayerState(PlayerState.Move);
        }
        else
        {
            // A release 1.8 units from the desk snaps to Gongwei even inside a WiFi zone, because
            // the desk check comes first.
            if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, GongweiTran.position) <= SnapDistance)
            {
                Player.SetPlayerTargetPos(GongweiTran.position);
                Player.SetPlayerState(PlayerState.Gongwei);
            }
            else
            {
                // isWifi follows the player's trigger zones; the WifiPhone state then starts the
                // timed action from the player controller.
                if (Player.isWifi)
                {
                    Debug.Log("WifiPhone");
                    Player.SetPlayerState(PlayerState.WifiPhone);

                }
                else
                {
                    Player.SetPlayerState(PlayerState.Zhan);
                }
               
            }
        }
    }

    public override void ContinueGame()
    {
        base.ContinueGame();
    }

    public override void StopGame()
    {
        base.StopGame();
        Player.Stop();
        npc1.OnStop();
        npc2.OnStop();
    }

    /// <summary>
    /// The load callback must have run, since Player and both guards are used without checks.
    /// </summary>
    public override void LogicDestroy()
    {
        Player.Destroy();
        npc1.OnDestroy();
        npc2.OnDestroy();
        TouchUpEvent?.Unregister();
    }

    /// <summary>
    /// Guards pass (position, 12) for a chat and (position, 13) for a catch.
    /// </summary>
    public void OpenTaskDialog(params object[] msgParams)
    {
        talkDialog.OnOpenUIMessage(msgParams);
    }
}
