/*
 * Patrol guard for level 8 that also chats with a player working at the desk. It walks a ping-pong
 * waypoint path. When it comes within 2 units of a player in Gongwei or BeiKua, it stops for a
 * three-second chat and then ignores the player until they are more than 5 units apart. Within 2
 * units in any other state it catches the player and ends the level, and between 2 and 5 units it
 * chases. Init sets up the path, the player and the TimeMachine update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TinaX.Systems;
using TinaX;

public class Level_8_NPCController_1 : MonoBehaviour
{
    Transform NpcPath;

    List<path> NpcPathList=new List<path>();

    Level8_PlayerController player;

    int Targetindex = 0;      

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

    /// <summary>
    /// Set after a finished chat; while true the guard keeps patrolling even near the player, and
    /// it clears only when the distance exceeds 5.
    /// </summary>
    bool isXunshi=false;
    public void Init(int index)
    {
        isStop = false;
        StartIndex = index;
        ChangePlayerState = TinaX.XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        // The path has the same layout as in level 7, under the Level8 object, and needs at least
        // one child waypoint.
        NpcPath = GameObject.Find("Level8").transform.Find("Level_8_Npc_"+index+"_Path");
        for (int i = 0; i < NpcPath.childCount; i++)
        {
            NpcPathList.Add(NpcPath.GetChild(i).GetComponent<path>());
        }
        GameLogic gameLogic = (GameLogic)TinaX.XCore.GetMainInstance().GetService<IGameLogic>();
        player =(Level8_PlayerController) gameLogic.GetPlayerController();
        Field = transform.Find("Field");
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TinaX.TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);
    }

    private void OnChangePlayerState_Level1(object param)
    {
        NpcState = (PlayerState)param;
    }

    void SetNpcStartPos()
    {
        animator = transform.GetComponentInChildren<Animator>();
        transform.position = NpcPathList[Targetindex].transform.position;
        nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
        // Without auto-braking the agent keeps its speed into each waypoint.
        nav.autoBraking = false;
        GotoNextPoint();
    }

    UnityEngine.AI.NavMeshAgent nav;
    /// <summary>
    /// True while the next close encounter may start a new chat; it flips at chat start and again
    /// at chat end.
    /// </summary>
    bool iskuajiang=true;
    int StartIndex;
    bool isStop;
    public void OnStop()
    {
        // Only freezes the update; the agent and the animation are left as they are.
        isStop = true;
    }

    public void OnDestroy()
    {
        NpcPathList.Clear();
        TinaX.TimeMachine.RemoveUpdate(OnUpdate);
        ChangePlayerState?.Unregister();
    }

    /// <summary>
    /// The bounce works as in level 7: heading down from index 0, the first call turns forward at
    /// 0, then steps 1, 2 and so on to the last index and back.
    /// </summary>
    void GotoNextPoint()
    {
        //返回 如果没有路径
        if (NpcPathList.Count == 0)
        {
            return;
        }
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
        // Close range is ignored while isXunshi is set, so the patrol branch runs instead.
        if (dis <= 5.0f && !isXunshi)
        {
            if (dis < 2 )
            {
                // BeiKua is accepted because the chat itself switches the player to BeiKua; any
                // other state inside 2 units leads to the catch.
                if (player.GetPlayerState() == PlayerState.Gongwei || player.GetPlayerState() == PlayerState.BeiKua)
                {
                    // First frame of a chat: the agent stops, the player becomes BeiKua (which
                    // plays the boss line in the player controller) and dialog 12 opens after 0.5
                    // s.
                    if (iskuajiang)
                    {
                        nav.isStopped = true;
                        animator.Play("anim_player1_liaotian1");
                        player.SetPlayerState(PlayerState.BeiKua);
                        iskuajiang = !iskuajiang;
                        Level_GameLogic_8 levelLogic = (Level_GameLogic_8)((GameLogic)TinaX.XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase();
                        TinaX.XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(()=> {
                            levelLogic.OpenTaskDialog(transform.position, 12);
                        },0.5f);
                        
                    }
                    // LiaoTianTime grows only while the player stays within 2 units and is not
                    // reset if they step away; at 60 fps it passes 3 s after about 180 such
                    // frames.
                    LiaoTianTime += Time.deltaTime;
                    if (LiaoTianTime >= LiaoTianMaxTime)
                    {
                        // Ends the chat: the player returns to Gongwei, the agent resumes,
                        // iskuajiang returns to true, and isXunshi blocks a new chat until the
                        // player is more than 5 units away.
                        player.SetPlayerState(PlayerState.Gongwei);
                        nav.isStopped = false;
                        LiaoTianTime = 0;
                        iskuajiang = !iskuajiang;
                        isXunshi = true;
                    }
                }
                else
                {
                    transform.LookAt(player.transform);
                    animator.Play("anim_player4_zhuaren");
                    player.SetPlayerState(PlayerState.BeiZhua);
                    nav.isStopped = true;
                    // isStop makes the catch happen once; dialog 13 opens after 0.5 s and game
                    // over follows at 2 s.
                    isStop = true;

                    Level_GameLogic_8 levelLogic = (Level_GameLogic_8)((GameLogic)TinaX.XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase();

                    TinaX.XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() => {
                        levelLogic.OpenTaskDialog( transform.position,13);
                    }, 0.5f);

                    TinaX.XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() => {
                        TinaX.XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                    }, 2);
                }
            }
            else
            {
                nav.destination = player.transform.position;
            }
        }
        else
        {
            // At exactly 5 units isXunshi stays set; only a larger distance clears it.
            if (dis > 5.0f)
            {
                isXunshi = false;
            }
            // Patrol targets the advanced Targetindex and moves to the next point within 0.5
            // units.
            nav.destination = NpcPathList[Targetindex].transform.position;
            animator.Play("anim_player1_zou1");
            if (!nav.pathPending && nav.remainingDistance < 0.5f)
            {
                GotoNextPoint();
            }
        }
    }
}
