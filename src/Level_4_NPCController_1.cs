/*
 * Patrols a level-4 NPC between the children of Level_4_Npc_{index}_Path and can end the level as
 * a loss in two ways. If Utility.Math.IsLookat_Player(transform, 60, 4) holds, it chases the
 * player at speed 4 and catches below 2.5 units. After ChangeState(true, index), it runs at
 * PaoSpeed to the index-th child of WCPath and catches on arrival. Either catch sets isStop, which
 * ends OnUpdate, and reports Level_GameOver with false after 2 s.
 */
using DG.Tweening;
using System.Collections.Generic;
using TinaX;
using TinaX.Systems;
using UnityEngine;
using UnityEngine.AI;

public class Level_4_NPCController_1 : MonoBehaviour
{
    private Transform NpcPath;
    private List<path> NpcPathList = new List<path>();
    private Transform WCPath;
    private Level4_PlayerController player;
    private int Targetindex;
    private Animator animator;
    private IEventTicket ChangePlayerState;
    private Transform Field;
    private Material FieldMat;
    private float LiaoTianTime;

    private bool isShun = true;
    private PlayerState NpcState = PlayerState.Gongwei;


    private float ZouSpeed = 5;
    private float PaoSpeed = 7;
    private NavMeshAgent nav;
    private Transform TargetTran;
    private bool isZhuaren;
    private bool isStop;
    public void Init(int index)
    {
        isStop = false;
        
        ChangePlayerState = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        NpcPath = GameObject.Find("Level4").transform.Find("Level_4_Npc_" + index + "_Path");
        WCPath = GameObject.Find("Level4").transform.Find("WCPath");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }

        GameLogic gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        player = (Level4_PlayerController)gameLogic.GetPlayerController();

        Field = transform.Find("Field");
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);

    }

    /// <summary>
    /// index picks a WCPath child by position, so it must be below WCPath's child count. The speed
    /// set here is also set again each frame in OnUpdate.
    /// </summary>
    public void ChangeState(bool isok , int index)
    {
        isZhuaren = isok;
        nav.speed = PaoSpeed;
        TargetTran = WCPath.transform.GetChild(index);
    }

    private void OnChangePlayerState_Level1(object param)
    {
        NpcState = (PlayerState)param;
    }

    private void SetNpcStartPos()
    {
        animator = transform.GetComponentInChildren<Animator>();

        transform.position = NpcPathList[Targetindex].transform.position;
        nav = GetComponent<NavMeshAgent>();
        // Unlike level 3, autoBraking is on, so the agent slows into each waypoint and stall.
        nav.autoBraking = true;
        GotoNextPoint();
    }

    public void OnStop()
    {
        isStop = true;
    }

    public void OnDestroy()
    {
        NpcPathList.Clear();
        TimeMachine.RemoveUpdate(OnUpdate);
        ChangePlayerState?.Unregister();
    }

    /// <summary>
    /// Heads to Targetindex, then steps it back and forth, clamping and reversing at 0 and Count -
    /// 1. A one-point path keeps the NPC at that point.
    /// </summary>
    void GotoNextPoint()
    {
        // 返回如果还没有设置路点
        if (NpcPathList.Count == 0)
            return;
        nav.destination = NpcPathList[Targetindex].transform.position;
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

    void OnUpdate( )
    {
        if (isStop) return;
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (Utility.Math.IsLookat_Player(transform, 60, 4))
        {
            FieldMat.color = Color.red;
            transform.LookAt(player.transform);

            nav.destination = player.transform.position ;
            // Slower than ZouSpeed; the next frame out of sight restores 5 or 7.
            nav.speed = 4;
            if (Utility.Math.Distance_IgnoreHeight(transform.position, player.transform.position) < 2.5)
            {
                animator.Play("anim_player4_zhuaren");
                player.SetPlayerState(PlayerState.BeiZhua);
                nav.isStopped = true;

                isStop = true;
                XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                {
                    XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                }, 2f);
            }
            // Returning here gives a sighted player priority over a dispatched run for that frame.
            return;
        }
        else
        {
            FieldMat.color = Color.green;
        }

        // When dispatched, the boss runs to the stall at PaoSpeed and catches on arrival.
        if (isZhuaren)
        {
            nav.speed = PaoSpeed;
            animator.Play("anim_player1_pao1");
            nav.destination = TargetTran.transform.position;
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
            {
                Debug.Log("到了");
                transform.LookAt(player.transform);
                animator.Play("anim_player4_zhuaren");
                 // No distance check is made: reaching the stall is the catch. If the player's own
                 // timeout already set its isStop, Level4_PlayerController ignores this BeiZhua
                 // and stays in BeiKua.
                 player.SetPlayerState(PlayerState.BeiZhua);
                isZhuaren = !isZhuaren;
                // isStop keeps OnUpdate from re-entering, so only one game-over call is scheduled.
                isStop = true;
                XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() => {
                    XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                }, 2f);
            }
        }
        else
        {
            nav.speed = ZouSpeed;
            // As in level 3, the per-frame destination targets the already advanced Targetindex.
            nav.destination = NpcPathList[Targetindex].transform.position;

            animator.Play("anim_player1_zou1");
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
                GotoNextPoint();
        }
    }


}
