/*
 * Sets up and runs level 1. Init starts the asynchronous player load, attaches the camera
 * controller, subscribes to joystick touches, looks up the tagged spots and opens the talk dialog
 * UI. When the load finishes, the new player goes to the setPlayer delegate and then to SetPlayer,
 * which places it, creates the NPC and hands the player to the camera. Joystick releases snap the
 * player onto a nearby spot and set its state, and OpenTaskDialog lets the NPC push messages to
 * the dialog.
 */
using UnityEngine;
using TinaX;
using TinaX.Systems;
using TinaX.UIKit;
using TinaX.VFSKit;
public class Level_GameLogic_1 : GameLevelLogicBase
{
    private int Level;
    /// <summary>
    /// This is the release radius, in horizontal units, within which the player snaps onto a spot.
    /// </summary>
    private int SnapDistance = 2;
    private Level_1_NPCController_1 npc;
    private GameLogic gameLogic;
    private Level1_PlayerController Player;
    private Level_CameraController_1 cameraController;
    private IEventTicket TouchUpEvent;
    private Animator Qiantai;
    private Transform GongweiTran;
    private Transform HeshuichuTran;
    private Transform LiaomeiTran;
    private bool isTouch = false;
    private UI_TalkDialog talkDialog;
    public void SetPlayer(Level1_PlayerController player)
    {
        Player = player;
        Player.transform.position = GameObject.FindGameObjectWithTag("Level1_Gongwei").transform.position;
        npc = GameObject.FindGameObjectWithTag("Level1_NPC").AddComponent<Level_1_NPCController_1>();
        npc.Init();
        // GongweiTran is set in Init, which runs before the asynchronous load callback calls this
        // method.
        Player.SetPlayerTargetPos(GongweiTran.position);
        // The camera measures its offset from the player here, so this call has to follow the
        // player's placement.
        cameraController.SetPlayer(Player);
    }
    public void Init(SetPlayerInit setPlayer)
    {
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1", "Player"), (obj, err) =>
        {
            Level1_PlayerController go = GameObject.Instantiate(obj).AddComponent<Level1_PlayerController>();
            go.Init();
            setPlayer(go);
            SetPlayer(go);
        });
        gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        Level = gameLogic.GetGameData().LevelIndex;
        cameraController = Camera.main.gameObject.AddComponent<Level_CameraController_1>();
        cameraController.Init();
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        GongweiTran = GameObject.FindGameObjectWithTag("Level1_Gongwei").transform;
        HeshuichuTran = GameObject.FindGameObjectWithTag("Level1_Yinshui").transform;
        LiaomeiTran = GameObject.FindGameObjectWithTag("Level1_LiaoTian").transform;
        Qiantai = GameObject.FindGameObjectWithTag("Level1_qiantai").transform.GetComponentInChildren<Animator>();
        talkDialog = new UI_TalkDialog();
        XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_talkDialog", talkDialog);
    }
    public void JoyStickTouch(object param)
    {
        // true puts the player in Move; false runs the snapping checks below, which need Player to
        // have been set by the finished load.
        isTouch = (bool)param;
        if (isTouch)
        {
            Player.SetPlayerState(PlayerState.Move);
            return;
        }
        // Spots are tested in the order Gongwei, Heshui, Liaomei, and a release within 2 units of
        // several takes the first. For example, 1.8 units from Gongwei and 1.5 from Heshui snaps
        // to Gongwei.
        if(Utility.Math.Distance_IgnoreHeight(Player.transform.position,GongweiTran.position)<=SnapDistance)
        {
            Player.SetPlayerTargetPos(GongweiTran.position);
            Player.SetPlayerState(PlayerState.Gongwei);
            Qiantai.Play("anim_player1_daiji1");
            return;
        }
        if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, HeshuichuTran.position) <= SnapDistance)
        {
            Player.SetPlayerTargetPos(HeshuichuTran.position);
            Player.SetPlayerState(PlayerState.Heshui);
            Qiantai.Play("anim_player1_daiji1");
            return;
        }
        if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, LiaomeiTran.position) <= SnapDistance)
        {
            Player.SetPlayerTargetPos(LiaomeiTran.position);
            Player.SetPlayerState(PlayerState.Liaomei);
            Qiantai.Play("anim_player1_liaotian1");
            return;
        }
        // Released anywhere but reception, the receptionist returns to idle; away from all spots
        // the player stands idle.
        Qiantai.Play("anim_player1_daiji1");
        Player.SetPlayerState(PlayerState.Zhan);
    }
    public override void StopGame()
    {
        base.StopGame();
        // Player.Stop and npc.OnStop freeze both update loops.
        Player.Stop();
        npc.OnStop();
    }

    public override void ContinueGame()
    {
        base.ContinueGame();

    }

    public override void LogicDestroy()
    {
        TouchUpEvent?.Unregister();
        Object.Destroy(cameraController);
        // npc.Destroy removes its TimeMachine hook and its event subscription.
        npc.Destroy();
        Player.Destroy();
    }

    public void OpenTaskDialog(params object[] msgParams)
    {
        // Parameters are passed through unchanged; the NPC sends its position and a number, 2 for
        // a chat and 0 for a catch.
        talkDialog.OnOpenUIMessage(msgParams);
    }

}
