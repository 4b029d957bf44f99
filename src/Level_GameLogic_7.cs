/*
 * Level 7 logic. Init starts an asynchronous VFS load of the player prefab and, in the same call,
 * attaches the follow camera, registers the joystick and level-enter events, finds the desk and
 * opens the talk dialog. The load callback wires everything that needs the player: the three
 * guards, the camera follow and the starting desk position. Releasing the joystick snaps the
 * player to the desk or leaves them standing. StopGame and LogicDestroy pass on to the player and
 * guards, so they require the load to have completed.
 */
using System;
using UnityEngine;
using TinaX;
using TinaX.VFSKit;
using TinaX.VFSKit.Exceptions;
using TinaX.UIKit;
using TinaX.Systems;

public class Level_GameLogic_7 : GameLevelLogicBase
{

    Level_7_NPCController_1 npc1;
    Level_7_NPCController_2 npc2;
    Level_7_NPCController_2 npc3;

    Level7_PlayerController Player;

    Level_CameraController_7 cameraController;

    private IEventTicket LevelEnterEvent;
    /// <summary>
    /// 摇杆事件
    /// </summary>
    private IEventTicket TouchUpEvent;

    Transform GongweiTran;
    Transform JieKafeiTran;

    bool isTouch;

    int SnapDistance = 2;

    UI_TalkDialog talkDialog;

    public void SetPlayer(Level7_PlayerController player)
    {
        Player = player;
        // Guards are found by tag; npc2 and npc3 share one controller type with different path
        // indices.
        npc1 = GameObject.FindGameObjectWithTag("Level7_NPC_1").AddComponent<Level_7_NPCController_1>();
        npc2 = GameObject.FindGameObjectWithTag("Level7_NPC_2").AddComponent<Level_7_NPCController_2>();
        npc3 = GameObject.FindGameObjectWithTag("Level7_NPC_3").AddComponent<Level_7_NPCController_2>();

        npc1.Init();
        npc2.Init(2);
        npc3.Init(3);

        Player.SetGameLogic(this);
        // Puts the player at the desk at the start. GongweiTran is set in Init after the load
        // request, which works because the load callback comes later.
        Player.SetPlayerTargetPos(GongweiTran.position);
  
        cameraController.SetPlayer(Player);
    }

    public void Init(SetPlayerInit setPlayer)
    {
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1","Player"), (obj, err) =>
        {
            // The setPlayer delegate receives the controller after its Init and before the guards
            // exist.
            Level7_PlayerController _player = GameObject.Instantiate(obj).AddComponent<Level7_PlayerController>();
            _player.Init();
            setPlayer.Invoke(_player);
            SetPlayer(_player);
        });
        // The camera is added and initialised before the load can call SetPlayer, which measures
        // the offset from this initial pose.
        cameraController = Camera.main.gameObject.AddComponent<Level_CameraController_7>();
        cameraController.Init();
        TouchUpEvent = TinaX.XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        LevelEnterEvent = TinaX.XEvent.Register(EventID.GameLogic.Level7_GameEnter, Level7_GameEnter, EventID.GameLogic.Group);

        GongweiTran = GameObject.FindGameObjectWithTag("Level7_Gongwei").transform;

        //开对话框
        talkDialog = new UI_TalkDialog();

        TinaX.XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_talkDialog", talkDialog);
    }

    /// <summary>
    /// A true param means touch start (walk). On release the player snaps to the desk when within
    /// SnapDistance (2 units), otherwise stands.
    /// </summary>
    public void JoyStickTouch(object param)
    {
        isTouch =(bool)param;
        if (isTouch)
        {
            Player.SetPlayerState(PlayerState.Move);
        }
        else
        {
            // A release 1.5 units from the desk gives Gongwei at the desk and 2.5 units gives
            // Zhan; height is ignored.
            if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, GongweiTran.position) <= SnapDistance)
            {
                Player.SetPlayerTargetPos(GongweiTran.position);
                Player.SetPlayerState(PlayerState.Gongwei);
            }
            else
            {
                Player.SetPlayerState(PlayerState.Zhan);
            }
        }
    }
    /// <summary>
    /// 播放阿姬出现动画 移动方式不能通过摇杆 要通过设置位置 然后设置动画
    /// </summary>
    /// <param name="param"></param>
    void Level7_GameEnter(object param)
    {
        npc1.ZhuaRen();
        AudioManager audioManager = (AudioManager)TinaX.XCore.GetMainInstance().GetService<IAudioManager>();
        audioManager.PlaySound(Constant.Audio.Audio_zhujue_xiabanla);
    }


    public override void ContinueGame()
    {
        base.ContinueGame();
    }

    /// <summary>
    /// Freezes only the guards, leaving the player and the base game state as they are, unlike
    /// StopGame.
    /// </summary>
    public void Level7_Stop()
    {
        npc1.OnStop();
        npc2.OnStop();
        npc3.OnStop();
    }

    public override void StopGame()
    {
        base.StopGame();
        Player.Stop();
        npc1.OnStop();
        npc2.OnStop();
        npc3.OnStop();
    }

    /// <summary>
    /// Player and the guards are used directly, so SetPlayer must have run; events are unregistered
    /// last.
    /// </summary>
    public override void LogicDestroy()
    {
        Player.Destroy();
        npc1.OnDestroy();
        npc2.OnDestroy();
        npc3.OnDestroy();
        TouchUpEvent?.Unregister();
        LevelEnterEvent?.Unregister();
    }

    /// <summary>
    /// Guards call this with a position and a dialog id, e.g. (guard position, 11) on a catch; the
    /// talk dialog is created in Init.
    /// </summary>
    public void OpenTaskDialog(params object[] msgParams)
    {
        talkDialog.OnOpenUIMessage(msgParams);
    }
}
