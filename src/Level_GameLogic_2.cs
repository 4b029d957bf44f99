/*
 * Sets up and runs level 2 like level 1, but with three NPCs and no Liaomei spot. Init starts the
 * asynchronous player load, attaches the camera controller, subscribes to joystick touches, finds
 * the Gongwei and Heshui spots and opens the talk dialog. When the load finishes, the player goes
 * to the setPlayer delegate and then to SetPlayer. SetPlayer creates and starts the three NPCs on
 * their own waypoint groups, moves the player to the start position and opens a dialog one second
 * later.
 */
using UnityEngine;
using TinaX;
using TinaX.Systems;
using TinaX.UIKit;
using TinaX.VFSKit;
public class Level_GameLogic_2 : GameLevelLogicBase
{
    /// <summary>
    /// 间隔一定距离才能点击
    /// </summary>
    private int SnapDistance = 2;
    /// <summary>
    /// 第一个Npc
    /// </summary>
    private Level_2_NPCController_1 npc1;
    /// <summary>
    /// 第二个Npc
    /// </summary>
    private Level_2_NPCController_1 npc2;
    private Level_2_NPCController_1 npc3;
    private Level2_PlayerController Player;
    private Level_CameraController_2 cameraController;
    private IEventTicket TouchUpEvent;
    private Transform GongweiTran;
    private Transform HeshuichuTran;
    private Transform StartPos;
    private bool isTouch = false;
    private UI_TalkDialog talkDialog;

    public void SetPlayer(Level2_PlayerController player)
    {
        Player = player;
        StartPos = GameObject.FindGameObjectWithTag("Level2_StartPos").transform;
        npc1 = GameObject.FindGameObjectWithTag("Level2_NPC_1").AddComponent<Level_2_NPCController_1>();
        npc2 = GameObject.FindGameObjectWithTag("Level2_NPC_2").AddComponent<Level_2_NPCController_1>();
        npc3 = GameObject.FindGameObjectWithTag("Level2_NPC_3").AddComponent<Level_2_NPCController_1>();
        // Each index selects the waypoint group Level_2_Npc_{index}_Path, so the tag and the index
        // together pair each NPC with its route.
        npc1.Init(1);
        npc2.Init(2);
        npc3.Init(3);
        Player.SetPlayerTargetPos(StartPos.position);
        // The camera offset is measured here, after the player has been moved to StartPos.
        cameraController.SetPlayer(Player);
        XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(()=> { OpenTaskDialog(Player.transform.position, 3); },1f);
    }
    public void Init(SetPlayerInit setPlayer)
    {
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1", "Player"), (obj, err) =>
        {
            Level2_PlayerController go = GameObject.Instantiate(obj).AddComponent<Level2_PlayerController>();
            go.Init();
            setPlayer(go);
            SetPlayer(go);
        });
        cameraController = Camera.main.gameObject.AddComponent<Level_CameraController_2>();
        cameraController.Init();
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        GongweiTran = GameObject.FindGameObjectWithTag("Level2_Gongwei").transform;
        HeshuichuTran = GameObject.FindGameObjectWithTag("Level2_Yinshui").transform;
        talkDialog = new UI_TalkDialog();
        XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_talkDialog", talkDialog);
    }
    public void JoyStickTouch(object param)
    {
        isTouch = (bool)param;
        if (isTouch)
        {
            Player.SetPlayerState(PlayerState.Move);
            return;
        }
        // Gongwei is tested before Heshui, so a release within 2 units of both picks Gongwei, and
        // Level2_PlayerController then raises Level_GameOver with true after 2 seconds.
        if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, GongweiTran.position) <= SnapDistance)
        {
            Player.SetPlayerTargetPos(GongweiTran.position);
            Player.SetPlayerState(PlayerState.Gongwei);
            return;
        }
        if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, HeshuichuTran.position) <= SnapDistance)
        {
            Player.SetPlayerTargetPos(HeshuichuTran.position);
            Player.SetPlayerState(PlayerState.Heshui);
            return;
        }
        // Released away from both spots, the player stands idle; this level has no Liaomei spot.
        Player.SetPlayerState(PlayerState.Zhan);
    }

    public override void ContinueGame()
    {
        base.ContinueGame();

    }

    public override void StopGame()
    {
        base.StopGame();
        Player.Stop();
        // Each NPC's OnStop sets its isStop, which ends its patrol and catch checks.
        npc1.OnStop();
        npc2.OnStop();
        npc3.OnStop();
    }

    public override void LogicDestroy()
    {
        TouchUpEvent?.Unregister();
        Player.Destroy();
        npc1.OnDestroy();
        npc2.OnDestroy();
        npc3.OnDestroy();
    }

    public void OpenTaskDialog(params object[] msgParams)
    {
        talkDialog.OnOpenUIMessage(msgParams);
    }

}
