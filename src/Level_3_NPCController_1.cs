/*
 * Patrols a level-3 NPC with a NavMeshAgent along the children of Level_3_Npc_{index}_Path and
 * reacts each frame to its distance from the Level3_PlayerController. Within 2.5 units, a player
 * in Gongwei or BeiKua is held in BeiKua for 3 s, one in Heshui is passed by, and any other state
 * is caught as BeiZhua for 2 s. Between 2.5 and 5 units the NPC chases. isXunshi latches after
 * each encounter, so the NPC patrols past the player until it is more than 5 units away.
 */
using DG.Tweening;
using System.Collections.Generic;
using TinaX;
using TinaX.Systems;
using UnityEngine;
using UnityEngine.AI;

public class Level_3_NPCController_1 : MonoBehaviour
{
    private Transform NpcPath;
    private List<path> NpcPathList = new List<path>();
    private Level3_PlayerController player;
    private int Targetindex;
    private Animator animator;
    private IEventTicket ChangePlayerState;
    private Transform Field;
    private Material FieldMat;
    private bool isXunshi;
    private float LiaoTianTime;
    private int StartIndex;

    /// <summary>
    /// Patrol direction: true walks toward lower indices.
    /// </summary>
    private bool isShun = true;
    private PlayerState NpcState = PlayerState.Gongwei;

    private bool isStop;
    private NavMeshAgent nav;

    private float LiaoTianMaxTime = 3;


    /// <summary>
    /// True until the first frame of a chat, so the stop, the animation and the BeiKua call happen
    /// once per chat.
    /// </summary>
    private bool iskuajiang = true;
    public void Init(int index)
    {
        isStop = false;
        StartIndex = index;
        ChangePlayerState = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1,
            EventID.GameLogic.Group);
        // Waypoints are taken in child order. SetNpcStartPos reads the first one at once, so the
        // path needs at least one child.
        NpcPath = GameObject.Find("Level3").transform.Find("Level_3_Npc_" + index + "_Path");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }

        GameLogic gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        player = (Level3_PlayerController)gameLogic.GetPlayerController();

        Field = transform.Find("Field");
        // Renderer.material returns this renderer's own material instance, so recolouring it
        // affects only this NPC's Field.
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TimeMachine.RegisterUpdate( OnUpdate ,Constant.UpdateOrder.EntityBehaviour);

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
        nav.autoBraking = false;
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
    /// Heads to the current Targetindex, then steps it and bounces at the ends. With 4 points
    /// starting at Targetindex 0, successive calls target 0, 0, 1, 2, 3, 2, 1, 0, 1, because the
    /// first step from 0 clamps and reverses.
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
        // Only the Field colour depends on this test; the chase and catch below use distance
        // alone.
        if (Utility.Math.IsLookat_Player(transform, 60, 4))
        {
            FieldMat.color = Color.red;
        }
        else
        {
            FieldMat.color = Color.green;
        }

        var dis = Utility.Math.Distance_IgnoreHeight(transform.position, player.transform.position);
        // Leaving a chat or a catch before it ends frees the agent and lets the next one start afresh.
        if (dis >= 2.5 || isXunshi)
        {
            nav.isStopped = false;
            LiaoTianTime = 0;
            iskuajiang = true;
        }
        // At exactly 2.5 the reset above runs and the NPC chases instead of talking.
        if (dis <= 5  && isXunshi == false)
        {

            if (dis < 2.5)
            {
                if (player.GetPlayerState() == PlayerState.Gongwei || player.GetPlayerState() == PlayerState.BeiKua)
                {
                    if (iskuajiang)
                    {
                        nav.isStopped = true;
                        animator.Play("anim_player1_liaotian1");
                        player.SetPlayerState(PlayerState.BeiKua);
                        iskuajiang = !iskuajiang;

                    }
                   

                    // At 60 fps the chat ends after about 180 frames. The player is then put back
                    // in Gongwei and the NPC moves on.
                    LiaoTianTime += Time.deltaTime;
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
                    transform.LookAt(player.transform);
                    animator.Play("anim_player4_zhuaren");
                    // Repeated every frame of the 2 s catch, so the player's BeiZhua handling
                    // reruns each time.
                    player.SetPlayerState(PlayerState.BeiZhua);
                    nav.isStopped = true;
                    LiaoTianTime += Time.deltaTime;
                    if (LiaoTianTime >= 2)
                    {
                        isXunshi = true;
                        nav.isStopped = false;
                        LiaoTianTime = 0;
                    }
                }

            }
            else
            {
                // return skips the patrol, so the walk animation is not forced while chasing.
                nav.destination = player.transform.position ;
                return;
            }
        }
        else
        {
            if (dis > 5)
            {
                isXunshi = false;
            }


            // Re-set every frame to the already advanced Targetindex, so the point walked to is
            // the one GotoNextPoint stepped to, not the one it assigned.
            nav.destination = NpcPathList[Targetindex].transform.position;


            animator.Play("anim_player1_zou1");
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
                GotoNextPoint();
        }
    }


}
