/*
 * Sets up level 3. Init loads and spawns the player asynchronously, places the camera, registers
 * the joystick handler, finds the two snap markers and opens the talk dialog. The load callback
 * then creates both NPCs through SetPlayer. Joystick presses and releases become player states,
 * and a release near a marker snaps the player onto it. StopGame and LogicDestroy forward to the
 * player and both NPCs.
 */
using DG.Tweening;
using TinaX;
using TinaX.Systems;
using TinaX.UIKit;
using TinaX.VFSKit;
using TinaX.VFSKit.Exceptions;
using UnityEngine;

public class Level_GameLogic_3 : GameLevelLogicBase
{
    int Level;
    int SnapDistance = 2;
    Level_3_NPCController_1 npc1;
    Level_3_NPCController_1 npc2;
    GameLogic gameLogic;
    Level3_PlayerController Player;
    Level_CameraController_3 cameraController;

    private IEventTicket TouchUpEvent;
    Transform GongweiTran;
    Transform JieKafeiTran;

    bool isTouch;

    UI_TalkDialog talkDialog;

    /// <summary>
    /// Runs from the async load callback, so it depends on Init having already set GongweiTran and
    /// cameraController synchronously.
    /// </summary>
    public void SetPlayer(Level3_PlayerController player)
    {
        Player = player;
        npc1 = GameObject.FindGameObjectWithTag("Level3_NPC_1").AddComponent<Level_3_NPCController_1>();
        npc2 = GameObject.FindGameObjectWithTag("Level3_NPC_2").AddComponent<Level_3_NPCController_1>();

        // Indexes 1 and 2 select the paths Level_3_Npc_1_Path and Level_3_Npc_2_Path.
        npc1.Init(1);
        npc2.Init(2);
        Player.SetPlayerTargetPos(GongweiTran.position);
        cameraController.SetPlayer(Player);
    }

    public void Init(SetPlayerInit setPlayer)
    {

        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1", "Player"), (obj, err) => {
            var _player = Object.Instantiate(obj).AddComponent<Level3_PlayerController>();
            _player.Init();
            // setPlayer runs before SetPlayer, which creates the NPCs whose Init reads the player
            // back from GameLogic.GetPlayerController.
            setPlayer(_player);
            SetPlayer(_player);
        });


        gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        Level = gameLogic.GetGameData().LevelIndex;
        cameraController = Camera.main.gameObject.AddComponent<Level_CameraController_3>();
        cameraController.Init();

        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);

        GongweiTran = GameObject.FindGameObjectWithTag("Level3_Gongwei").transform;
        JieKafeiTran = GameObject.FindGameObjectWithTag("Level3_JieKaFei").transform;

        talkDialog = new UI_TalkDialog();
        XCore.MainInstance.GetService<IUIKit>().OpenUIAsync("ui_talkDialog", talkDialog);
    }

    public void JoyStickTouch(object param)
    {
        isTouch = (bool)param;
        if (isTouch)
        {

            // Move is the only state in which Level3_PlayerController.OnUpdate walks, and every
            // release leaves Move.
            Player.SetPlayerState(PlayerState.Move);
        }
        else
        {
            // With SnapDistance 2, a release 1.5 from the Gongwei marker moves the player onto it
            // in Gongwei, and 3 from both markers gives Zhan. Gongwei is checked first, so it wins
            // when both markers are within 2.
            if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, GongweiTran.position) <= SnapDistance)
            {
                Player.SetPlayerTargetPos(GongweiTran.position);
                Player.SetPlayerState(PlayerState.Gongwei);
                return;
            }

            if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, JieKafeiTran.position ) <= SnapDistance)
            {
                Player.SetPlayerTargetPos(JieKafeiTran.position);
                Player.SetPlayerState(PlayerState.JieKaFei);
                return;
            }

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
        npc2.OnStop();
    }

    public override void LogicDestroy()
    {
        Player.Destroy();
        npc1.OnDestroy();
        npc2.OnDestroy();

        TouchUpEvent?.Unregister();
    }

    public void OpenTaskDialog(params object[] msgParams)
    {
        // Level3_PlayerController calls this with its position and 6 when BeiZhua clears
        // isHasKaFei.
        talkDialog.OnOpenUIMessage(msgParams);
    }
}
