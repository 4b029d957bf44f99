/*
 * Patrol guard for level 7. It walks back and forth along the child waypoints of a scene path
 * object and turns its field mesh red or green each frame. It chases the player within 5 units and
 * catches them within 2.5, which ends the level two seconds later. Init must run first: it builds
 * the path, finds the player and registers the update with TimeMachine, and both OnStop and a
 * catch freeze that update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TinaX.Systems;
using TinaX;

public class Level_7_NPCController_2 : MonoBehaviour
{
    Transform NpcPath;

    List<path> NpcPathList=new List<path>();

    Level7_PlayerController player;

    int Targetindex = 0;      

    /// <summary>
    /// Direction of the ping-pong walk: true steps toward index 0, false toward the last index.
    /// </summary>
    bool isShun=true;

    PlayerState NpcState = PlayerState.Gongwei;

    Animator animator;
    private IEventTicket ChangePlayerState;

    /// <summary>
    /// 主角移动视野圈
    /// </summary>
    private Transform Field;
    /// <summary>
    /// 视线检测 是否对视
    /// </summary>
    private Material FieldMat;

    float LiaoTianTime = 0;

    float LiaoTianMaxTime = 3;

   public void Init(int index)
    {
        isStop = false;
        ChangePlayerState = TinaX.XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        // The path object needs at least one child with a path component, because SetNpcStartPos
        // reads index 0 before GotoNextPoint's empty check.
        NpcPath = GameObject.Find("Level7").transform.Find("Level_7_Npc_" + index + "_Path");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }
        GameLogic gameLogic = (GameLogic)TinaX.XCore.GetMainInstance().GetService<IGameLogic>();
        player =(Level7_PlayerController) gameLogic.GetPlayerController();
        Field = transform.Find("Field");
        // Renderer.material gives this renderer its own material instance, so recolouring affects
        // only this guard's field.
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TinaX.TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);
    }

    /// <summary>
    /// Stores each player state broadcast by the player controller's SetPlayerState.
    /// </summary>
    private void OnChangePlayerState_Level1(object param)
    {
        NpcState = (PlayerState)param;
    }

    void SetNpcStartPos()
    {
        animator = transform.GetComponentInChildren<Animator>();
        transform.position = NpcPathList[Targetindex].transform.position;
        nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
        // Auto-braking makes the agent slow down as it nears each waypoint.
        nav.autoBraking = true;
        GotoNextPoint();
    }

    UnityEngine.AI.NavMeshAgent nav;

    bool isStop;

    public void OnStop()
    {
        isStop = true;
        animator.Play("anim_player1_daiji1");
    }

    public void OnDestroy()
    {
        NpcPathList.Clear();
        TinaX.TimeMachine.RemoveUpdate(OnUpdate);
        ChangePlayerState?.Unregister();
    }

    /// <summary>
    /// Moves Targetindex one step and bounces at the ends. With 3 points, starting at 0 with isShun
    /// true, the first call clamps -1 to 0 and turns forward; later calls give 1, then 2 (turning
    /// back), then 1, then 0 (turning forward). A single point keeps it at 0.
    /// </summary>
    void GotoNextPoint()
    {
        //返回 如果没有路径
        if (NpcPathList.Count == 0)
        {
            return;
        }
        // On the next patrol frame this destination is replaced by the already advanced
        // Targetindex.
        nav.destination = NpcPathList[Targetindex].transform.position;
        Targetindex = isShun ? Targetindex - 1 : Targetindex + 1;

        if (Targetindex <= 0)
        {
            Targetindex = 0;
            isShun = false;
        }
        if ((Targetindex >= NpcPathList.Count - 1))
        {
            Targetindex = NpcPathList.Count - 1;
            isShun = true;
        }
    }

    void OnUpdate()
    {
        if (isStop)
        {
            return;
        }
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        // Red while the view check reports the player, green otherwise.
        if (Utility.Math.IsLookat_Player(transform,60,4))
        {
            FieldMat.color = Color.red;
        }
        else
        {
            FieldMat.color = Color.green;
        }
        //检查是否靠近 
        float dis= Utility.Math.Distance_IgnoreHeight(transform.position, player.transform.position);
        if (dis <= 5.0f)
        {
            // The catch runs at most once, because isStop, set below, makes every later update
            // return at its top. Game over fires 2 s after the dialog with id 11 is opened.
            if (dis < 2.5)
            {
                transform.LookAt(player.transform);
                animator.Play("anim_player4_zhuaren");
                player.SetPlayerState(PlayerState.BeiZhua);
                nav.isStopped = true;
                isStop = true;
                Field.gameObject.SetActive(false);
                AudioManager audioManager = (AudioManager)TinaX.XCore.GetMainInstance().GetService<IAudioManager>();
                audioManager.PlaySound(Constant.Audio.Audio_boss_jiaban);
                Level_GameLogic_7 gamelogic=(Level_GameLogic_7)((GameLogic)TinaX.XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase();
                gamelogic.OpenTaskDialog(transform.position,11);
                TinaX.XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() => {
                    TinaX.XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                },2);
            }
            else
            {
                // Between 2.5 and 5 units the agent retargets the player each frame and the
                // current animation is left as it is.
                nav.destination = player.transform.position;
            }
        }
        else
        {
            nav.destination = NpcPathList[Targetindex].transform.position;
            animator.Play("anim_player1_zou1");
            // Patrol moves to the next point once a path exists and the agent is within 0.5 units
            // of the waypoint.
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
            {
                GotoNextPoint();
            }
        }
    }
}
