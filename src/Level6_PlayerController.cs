/*
 * Drives the level 6 player. A state value selects an animation and a facing, and every change is
 * broadcast as OnChangePlayerState_Level1 for the NPC controllers. The OnUpdate callback,
 * registered with TimeMachine, moves the CharacterController only while the state is Move. The
 * level logic sets states from joystick touches. It must call SetGameLogic before a collider
 * tagged Level6_Shexiangji is entered, because that trigger calls back into it. Init must run
 * first, and Destroy removes the update and event registrations.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using TinaX;
using TinaX.Core;
using TinaX.VFSKit;
using TinaX.UIKit;
using TinaX.XComponent;
using TinaX.Systems;

public class Level6_PlayerController : PlayerControllerBase
{
    /// <summary>
    /// Ticket for the joystick-touch registration made in Init; the handler here has an empty body,
    /// and Destroy unregisters the ticket.
    /// </summary>
    IEventTicket TouchUpEvent;
    /// <summary>
    /// Latest stick vector from SetJoyStickPos; only its direction is used, since OnUpdate moves at
    /// a fixed speed.
    /// </summary>
    Vector2 inputJoyPos = Vector2.zero;
    private PlayerState _state;
    /// <summary>
    /// World units per second along the facing; at 60 frames per second each Move frame advances
    /// 0.1 units.
    /// </summary>
    float speed = 6f;
    Animator m_Animator;
    CharacterController characterController;
    Level_GameLogic_6 gamelogic6;

    GameObject PlayerNaiCha;
    /// <summary>
    /// Set by the NaiCha state and not cleared in this class; while set, Move and Zhan both play
    /// the zou2 clip.
    /// </summary>
    bool isHasNaiCha = false;

    /// <summary>
    /// After 0.2 s, isStop (from the base class) freezes OnUpdate, the level logic starts the NPC
    /// chase through NPCZhuaren, and the Animator in the trigger's parent chain is disabled.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Level6_Shexiangji")
        {
            XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(delegate
            {
                isStop = true;
                gamelogic6.NPCZhuaren();
                other.GetComponentInParent<Animator>().enabled = false;
            }, 0.2f);
        }
    }

    public override void Init()
    {
        isStop = false;
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        // Must be assigned before SetPlayerState below, because ChangePlayerAniState skips its
        // whole switch while m_Animator is null.
        m_Animator = transform.GetComponentInChildren<Animator>();
        characterController = gameObject.GetComponent<CharacterController>();
        transform.LookAt(transform.position + new Vector3(-1, 0, 0)); //朝向

        SetPlayerState(PlayerState.Zhan);

        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.PlayerController);

        // Looked up after the initial Zhan state, which does not use it; the NaiCha state later
        // shows it by scaling it to one.
        PlayerNaiCha = GameObject.FindGameObjectWithTag("PlayerNaicha");
    }


    public PlayerState GetPlayerState()
    {
        return _state;
    }

    /// <summary>
    /// The event is raised on every call, even when the state is unchanged, so a caller that sets a
    /// state each frame broadcasts each frame.
    /// </summary>
    public void SetPlayerState(PlayerState state)
    {
        _state = state;
        ChangePlayerAniState();

        XEvent.Call(EventID.GameLogic.OnChangePlayerState_Level1, _state, EventID.GameLogic.Group);
    }


    void ChangePlayerAniState()
    {
        if (m_Animator)
        {
            switch (_state)
            {
                // Gongwei schedules a winning Level_GameOver (true) 2 s later; subtracting
                // (0,0,-1) makes the player face +Z.
                case PlayerState.Gongwei:
                    m_Animator.Play("anim_player1_bangong");
                    transform.LookAt(transform.position - new Vector3(0, 0, -1));
                    XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(delegate
                    {
                        XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
                    }, 2f);
                    break;
                case PlayerState.Move:
                    if (isHasNaiCha)
                    {
                        m_Animator.Play("anim_player1_zou2");
                    }
                    else
                    {
                        m_Animator.Play("anim_player1_zou1");
                    }

                    break;
                case PlayerState.Zhan:
                    if (isHasNaiCha)
                    {
                        m_Animator.Play("anim_player1_zou2");
                        // Returning here has the same effect as break, since nothing follows the
                        // switch.
                        return;
                    }

                    m_Animator.Play("anim_player1_daiji1");
                    break;
                case PlayerState.Heshui:
                    transform.LookAt(transform.position - new Vector3(0, 0, -1));
                    m_Animator.Play("anim_player1_jieshui");
                    break;
                case PlayerState.BeiKua:
                    m_Animator.Play("anim_player1_beizhua2");
                    break;
                case PlayerState.BeiZhua:
                    m_Animator.Play("anim_player1_beizhua1");
                    break;
                case PlayerState.JieKaFei:
                    transform.LookAt(transform.position + new Vector3(1, 0, 0));
                    m_Animator.Play("anim_player1_zou2");
                    break;
                case PlayerState.Liaomei:
                    break;
                case PlayerState.DuoCang:
                    m_Animator.Play("anim_player1_duocang");
                    break;
                case PlayerState.DuanFan:
                    GameObject.FindGameObjectWithTag("PlayerFan").transform.localScale = Vector3.one;
                    m_Animator.Play("anim_player1_zou2");
                    break;
                case PlayerState.ChiFan:
                    m_Animator.Play("anim_player1_chi");
                    break;
                // No clip is played, so the current animation keeps running; the flag changes
                // which clip later Move and Zhan states use.
                case PlayerState.NaiCha:
                    PlayerNaiCha.transform.localScale = Vector3.one;
                    transform.LookAt(transform.position + new Vector3(1, 0, 0));
                    isHasNaiCha = true;
                    break;
                default:
                    break;
            }    
        }
    }

    public void SetGameLogic(Level_GameLogic_6 gamelogic)
    {
        gamelogic6 = gamelogic;
    }

    public void SetPlayerTargetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public override void SetJoyStickPos(Vector2 pos)
    {
        inputJoyPos = pos;
    }

    void OnUpdate()
    {
        if (isStop == true)
        {
            return;
        }

        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (_state == PlayerState.Move)
        {
            // Stick axes are rotated onto the floor: stick (1,0) faces +Z and stick (0,1) faces
            // -X. A half-pushed stick moves as fast as a full one.
            transform.LookAt(transform.position + new Vector3(-inputJoyPos.y, 0, inputJoyPos.x));
            characterController.Move(transform.forward * Time.deltaTime * speed);
        }
    }

    public void JoyStickTouch(object param)
    {

    }

    public override void Destroy()
    {
        TimeMachine.RemoveUpdate(OnUpdate);
        // Once this is null, later SetPlayerState calls skip every animation and per-state side
        // effect, but they still raise the event.
        m_Animator = null;

        TouchUpEvent?.Unregister();
    }

}
