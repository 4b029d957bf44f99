/*
 * Controls the level 7 NPC. It waits at the Level7_NPC_1_StartPos marker until ZhuaRen is called,
 * then chases the player with a NavMeshAgent. Each chase frame pins its height, colours its Field
 * material and retargets the player. Within 2 units it catches the player once, plays a sound,
 * opens task dialog 11 after 0.5 s and raises a losing Level_GameOver after 2 s. Init needs the
 * IGameLogic service to hold a Level7_PlayerController.
 */
using System;
using UnityEngine;
using TinaX;
using TinaX.VFSKit;
using UnityEngine.AI;
using TinaX.Core;
using TinaX.Systems;

public class Level_7_NPCController_1 : MonoBehaviour
{
    Transform StartPos;
    Level7_PlayerController player;
    int Targetindex = 0;
    Animator animator;

    IEventTicket ChangePlayerState;
    PlayerState NpcState = PlayerState.Gongwei;

    Transform Field;
    Material FieldMat;
    NavMeshAgent nav;

    bool isStop = false;
    bool isZhuaRen = false;

    float LiaoTianTime = 0;

    public void Init()
    {
        StartPos = GameObject.FindGameObjectWithTag("Level7_NPC_1_StartPos").transform;

        isStop = false;
        ChangePlayerState = XEvent.Register(EventID.GameLogic.OnChangePlayerState_Level1, OnChangePlayerState_Level1, EventID.GameLogic.Group);
        
        GameLogic gameLogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        player = (Level7_PlayerController)gameLogic.GetPlayerController();
        Field = transform.Find("Field");
        FieldMat = Field.GetComponent<MeshRenderer>().material;
        SetNpcStartPos();
        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.EntityBehaviour);
    }

    void OnChangePlayerState_Level1(object param)
    {
        NpcState = (PlayerState)param;
    }

    void SetNpcStartPos()
    {
        animator = transform.GetComponentInChildren<Animator>();
        transform.position = StartPos.position;
        nav = GetComponent<NavMeshAgent>();
        // No destination is set here; the agent stays put until OnUpdate assigns the player.
        nav.autoBraking = true;
    }

    public void OnStop()
    {
        isStop = true;
    }

    public void OnDestroy()
    {
        TimeMachine.RemoveUpdate(OnUpdate);
        ChangePlayerState?.Unregister();
    }

    public void ZhuaRen()
    {
        isZhuaRen = true;
    }

    void OnUpdate()
    {
        if (isStop)
        {
            return;
        }

        // Nothing updates before ZhuaRen, not even the Field colour, and this class never clears
        // the flag.
        if(isZhuaRen == false)
        {
            return;
        }

        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (Utility.Math.IsLookat_Player(transform, 60f, 4f))
        {
            FieldMat.color = Color.red;
        }
        else
        {
            FieldMat.color = Color.green;
        }

        nav.destination = player.transform.position;
        float disToPlayer = Utility.Math.Distance_IgnoreHeight(transform.position, player.transform.position);
        if (disToPlayer <= 5)
        {
            // Setting isStop makes this catch run once, since later updates return at the first
            // check.
            if (disToPlayer < 2)
            {
                transform.LookAt(player.transform);
                animator.Play("anim_player4_zhuaren");
                player.SetPlayerState(PlayerState.BeiZhua);
                nav.isStopped = true;
                isStop = true;
                AudioManager audioManager = (AudioManager)XCore.GetMainInstance().GetService<IAudioManager>();
                audioManager.PlaySound(Constant.Audio.Audio_boss_jiaban);
                // Fetched now and captured for the delayed dialog call.
                Level_GameLogic_7 levelLogic = (Level_GameLogic_7)((GameLogic)XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase();
                XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(delegate
                {
                    // transform.position is read when the delegate runs 0.5 s later, after the
                    // agent has been stopped.
                    levelLogic.OpenTaskDialog(transform.position, 11);
                }, 0.5f);
                
                XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(delegate
                {
                    XEvent.Call(EventID.GameLogic.Level_GameOver, false, EventID.GameLogic.Group);
                }, 2);
            }
            else
            {
                nav.destination = player.transform.position;
            }
        }
        else
        {
            nav.destination = player.transform.position;
            // Beyond 5 units the walk clip is replayed every frame; closer in, the clip is left as
            // it was.
            animator.Play("anim_player1_zou1");
        }
    }
}
