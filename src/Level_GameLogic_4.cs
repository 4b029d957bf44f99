/*
 * Sets up level 4. It loads the player prefab asynchronously, attaches the level-4 controllers,
 * and routes joystick press and release to the Move and Zhan player states. The guard component is
 * added once the player exists but is started only when the level-enter event arrives. StopGame
 * and LogicDestroy forward to the player and the guard, so both need the load callback to have
 * run.
 */
using UnityEngine;
using UnityEngine.AI;
using TinaX;
using TinaX.Exceptions;
using TinaX.VFSKit;
using TinaX.IOC;
using DG.Tweening;
using TinaX.UIKit;
using TinaX.Systems;

public class Level_GameLogic_4:GameLevelLogicBase
{
    private Level_4_NPCController_1 npc1;
    private Level4_PlayerController Player;
    private Level_CameraController_4 cameraController;
    private IEventTicket TouchUpEvent;//监听摇杆按钮
    private IEventTicket LevelEnterEvent;
    #region 成员变量
    private bool isTouch;
    private bool IsDuocang;
    private Transform StartPos;
    #endregion

    public void ChangeNPCState(bool isok,int index)
    {
        npc1.ChangeState(isok, index);
    }
    /// <summary>
    /// 被创建完成后回调设置player
    /// </summary>
    /// <param name="player"></param>
    private void SetPlayer(Level4_PlayerController player)
    {
        Player = player;

        StartPos = GameObject.FindGameObjectWithTag("Level4_StartPos").transform;
        // The guard component is added here but not initialised; Level4_GameEnter does that later.
        npc1 = GameObject.FindGameObjectWithTag("Level4_NPC_1").AddComponent<Level_4_NPCController_1>();
        Player.SetPlayerTargetPos(StartPos.position);
        Player.SetGameLogic(this);
        cameraController.SetPlayer(Player);
    }
    public void Init(SetPlayerInit setPlayer)
    {
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1", "Player"),
            (res, err) =>
            {
                var go = GameObject.Instantiate(res);
                var player_controller = go.AddComponent<Level4_PlayerController>();
                player_controller.Init();
                // setPlayer is called before SetPlayer, so the outside caller receives the
                // controller before the level wiring runs.
                setPlayer.Invoke(player_controller);
                SetPlayer(player_controller);
            });

        cameraController = Camera.main.gameObject.AddComponent< Level_CameraController_4>();
        cameraController.Init();
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        LevelEnterEvent = XEvent.Register(EventID.GameLogic.Level4_GameEnter, Level4_GameEnter,EventID.GameLogic.Group);
    }

    private void Level4_GameEnter(object param)
    {
        // npc1 is assigned in SetPlayer, so this event has to arrive after the player load has
        // completed.
        npc1.Init(1);
    }


    public void JoyStickTouch(object param)
    {
        // The payload is the pressed flag: true on touch and false on release.
        isTouch = (bool)param;
        if (isTouch)
        {
            Player.SetPlayerState(PlayerState.Move);
        }
        else
        {
            Player.SetPlayerState(PlayerState.Zhan);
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
    }
    public override void LogicDestroy()
    {
        Player.Destroy();
        npc1.OnDestroy();
        LevelEnterEvent?.Unregister();
        TouchUpEvent?.Unregister();
    }
}
