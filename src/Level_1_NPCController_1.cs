/*
 * Runs the single level 1 NPC. Init reads its waypoints from the children of
 * Level1/Level_1_NpcPath, fetches the player through GameLogic and registers OnUpdate with
 * TimeMachine. Each update it patrols the waypoints back and forth with a NavMeshAgent and chases
 * a player who comes within 5 units. Inside 1.5 units it chats with a player in Gongwei or BeiKua,
 * lets a player in Heshui be, and otherwise catches the player and ends the level. OnStop freezes
 * the update, and Destroy undoes the registrations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using TinaX;
using TinaX.Systems;

public class Level_1_NPCController_1 : MonoBehaviour
{
    private Transform NpcPath = null;
    private List<path> NpcPathList = new List<path>();
    private Level1_PlayerController player;
    private int Targetindex = 0;
    private Animator animator;
    private IEventTicket ChangePlayerState;
    private Transform Field;
    private Material FieldMat;
    private bool isXunshi = false;
    private float LiaoTianTime = 0;
    private bool isStop = false;
    private bool isShun = true;
    private NavMeshAgent nav;
    private PlayerState NpcState = PlayerState.Gongwei;
    /// <summary>
    /// 聊天最大时间，聊天一定时间（LiaoTianMaxTime）就会离开
    /// </summary>
    private float LiaoTianMaxTime = 3f;
    /// <summary>
    /// 用于交替触发聊天
    /// </summary>
    private bool iskuajiang = true;

    public void Init()
    {
        isStop = false;
        ChangePlayerState = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        NpcPath = GameObject.Find("Level1").transform.Find("Level_1_NpcPath");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }
        var gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        // The cast assumes the current player controller is the level 1 one; Level_GameLogic_1
        // adds this component only after passing the loaded player to its setPlayer delegate.
        player = (Level1_PlayerController)gameLogic.GetPlayerController();
        Field = transform.Find("Field");
        // Renderer.material gives this renderer its own material instance, so the red/green field
        // color changes only this NPC.
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);
    }
    void OnChangePlayerState_Level1(object param)
    {
        NpcState = (PlayerState)param;
    }

    /// <summary>
    /// 初始化设置位置
    /// </summary>
    private void SetNpcStartPos()
    {
        animator = this.transform.GetComponentInChildren<Animator>();
        // The NPC starts on waypoint 0, so the path object needs at least one child before this
        // runs.
        this.transform.position = NpcPathList[Targetindex].transform.position;
        nav = GetComponent<NavMeshAgent>();
        nav.autoBraking = true;
        GotoNextPoint();
    }

    public void OnStop()
    {
        isStop = true;
    }

    public void Destroy()
    {
        TimeMachine.RemoveUpdate(OnUpdate);
        NpcPathList.Clear();
        ChangePlayerState?.Unregister();
    }

    void GotoNextPoint()
    {
        if (NpcPathList.Count == 0)
            return;
        nav.destination = NpcPathList[Targetindex].transform.position;
        // Targets ping-pong along the list. With 4 waypoints and the starting values (index 0,
        // isShun true), destinations run 0, 1, 2, 3, 2, 1, 0, 1 and so on, and the clamps below
        // turn the direction at each end.
        Targetindex = isShun ? Targetindex - 1 : Targetindex + 1;
        if (Targetindex <= 0)
        {
            Targetindex = 0;
            isShun = false;
        }
        if (Targetindex >= NpcPathList.Count - 1)
        {
            Targetindex = NpcPathList.Count - 1;
            isShun = true;
        }

    }

    /// <summary>
    /// Npc监听区域内是否有玩家
    /// 1）没有则继续巡逻
    /// 2）存在，是否处于聊天状态 
    /// 3）玩家既不在工位也不在喝水则抓住玩家
    /// </summary>
    void OnUpdate()
    {
        if (isStop)
            return;
        this.transform.position = new Vector3(transform.position.x, 0, this.transform.position.z);
        // The field color is display only; the reactions below go by distance and player state,
        // not by this check.
        if (Utility.Math.IsLookat_Player(this.transform, 60, 4f))
        {
            FieldMat.color = Color.red;
        }
        else
        {
            FieldMat.color = Color.green;
        }
        float disToPlayer = Utility.Math.Distance_IgnoreHeight(this.transform.position, player.transform.position);
        // isXunshi makes the NPC ignore the player after a chat or a drinking sighting, until the
        // patrol branch clears it.
        if (disToPlayer <= 5 && !isXunshi)
        {
            if (disToPlayer < 1.5f)
            {
                if (player.GetPlayerState() == PlayerState.Gongwei || player.GetPlayerState() == PlayerState.BeiKua)
                {
                    // iskuajiang is true only on the first frame of a chat, so the stop, the
                    // animation, the dialog (type 2) and the BeiKua state are applied once per
                    // chat.
                    if (iskuajiang)
                    {
                        nav.isStopped = true;
                        animator.Play("anim_player1_liaotian1");
                        player.SetPlayerState(PlayerState.BeiKua);
                        ((Level_GameLogic_1)((GameLogic)XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase()).OpenTaskDialog(transform.position, 2);
                        iskuajiang = !iskuajiang;
                    }
                    LiaoTianTime += Time.deltaTime;
                    // A chat lasts LiaoTianMaxTime, 3 seconds, counting only frames spent within
                    // 1.5 units. The player is then put back to Gongwei and the NPC resumes its
                    // patrol with isXunshi set.
                    if (LiaoTianTime >= LiaoTianMaxTime)
                    {
                        player.SetPlayerState(PlayerState.Gongwei);
                        nav.isStopped = false;
                        LiaoTianTime = 0;
                        iskuajiang = !iskuajiang;
                        isXunshi = true;
                    }
                }
                else if (player.GetPlayerState() == PlayerState.Heshui)
                {
                    isXunshi = true;
                }
                else
                {
                    // Any other player state within 1.5 units is a catch. isStop ends all further
                    // updates and the agent is disabled before the NPC turns to the player, so
                    // this block runs once.
                    isStop = true;
                    nav.enabled = false;
                    ((Level_GameLogic_1)((GameLogic)XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase()).OpenTaskDialog(transform.position, 0);
                    this.transform.LookAt(player.transform);
                    animator.Play("anim_player4_zhuaren");
                    player.SetPlayerState(PlayerState.BeiZhua);
                    XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(()=> { XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group); }, 2f);
                }
            }
            else
            {
                // Between 1.5 and 5 units the agent chases the player's current position.
                nav.destination = player.transform.position;
            }
        }
        else
        {
            // Only a player in a state other than Gongwei or Heshui clears isXunshi, so a player
            // who stays at either spot is left alone.
            if (player.GetPlayerState() != PlayerState.Gongwei && player.GetPlayerState() != PlayerState.Heshui)
                isXunshi = false;
            nav.destination = NpcPathList[Targetindex].transform.position;
            animator.Play("anim_player1_zou1");
            // remainingDistance is read only once pathPending is false; within 0.5 units the next
            // waypoint is chosen.
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
                GotoNextPoint();
        }

    }

}
