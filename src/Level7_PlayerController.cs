/*
 * Drives the level 7 player with the same state-to-animation switch and event broadcast as the
 * level 6 controller, but it starts in Gongwei and reacts to two trigger components. Entering a
 * DiantiGuan collider schedules a winning Level_GameOver after 2 s. Entering a DiantiKai collider
 * calls Level7_Stop on the level logic, which must first have been passed in through SetGameLogic.
 * OnUpdate moves the CharacterController only in the Move state, mapping the stick axes straight
 * onto X and Z.
 */
using UnityEngine;
using TinaX;
using TinaX.Core;
using TinaX.VFSKit;
using TinaX.UIKit;
using TinaX.XComponent;
using TinaX.Systems;

public class Level7_PlayerController : PlayerControllerBase
{
    /// <summary>
    /// Ticket for the joystick-touch registration; the handler has an empty body, and Destroy
    /// unregisters the ticket.
    /// </summary>
    IEventTicket TouchUpEvent;
    Vector2 inputJoyPos = Vector2.zero;
    private PlayerState _state;
    float speed = 6.0f;
    Animator m_Animator;
    CharacterController characterController;
    Level_GameLogic_7 gamelogic7;

    /// <summary>
    /// Set by the NaiCha state and never cleared here; picks the zou2 clip for Move and Zhan.
    /// </summary>
    bool isHasNaiCha = false;

    private void OnTriggerEnter(Collider other)
    {
        // Both checks run for each collider, so a collider carrying both components triggers both
        // effects.
        if (other.GetComponent<DiantiGuan>() != null)
        {
            XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(delegate
            {
                XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
            },2f);
        }

        if (other.GetComponent<DiantiKai>() != null)
        {
            // gamelogic7 stays null until SetGameLogic is called, so that call has to come before
            // this trigger can fire.
            gamelogic7.Level7_Stop();
        }
    }

    public override void Init()
    {
        isStop = false;
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        m_Animator = transform.GetComponentInChildren<Animator>();
        characterController = gameObject.GetComponent<CharacterController>();
        transform.LookAt(transform.position + new Vector3(-1, 0, 0)); //朝向

        // m_Animator is already set at this point, so the Gongwei clip and facing apply straight
        // away.
        SetPlayerState(PlayerState.Gongwei);

        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.PlayerController);
    }


    public PlayerState GetPlayerState()
    {
        return _state;
    }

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
                // Unlike Gongwei in the level 6 controller, this case schedules no game over; it
                // only plays the clip and faces +Z.
                case PlayerState.Gongwei:
                    m_Animator.Play("anim_player1_bangong");
                    transform.LookAt(transform.position - new Vector3(0, 0, -1));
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
                // Only faces +X and sets the flag; no held object is shown and no clip is played.
                case PlayerState.NaiCha:
                    transform.LookAt(transform.position + new Vector3(1, 0, 0));
                    isHasNaiCha = true;
                    break;
                default:
                    break;
            }
        }
    }

    public void SetGameLogic(Level_GameLogic_7 gamelogic)
    {
        gamelogic7 = gamelogic;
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

        // Height is pinned to zero on every frame that isStop is false.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (_state == PlayerState.Move)
        {
            // Stick (1,0) faces +X and (0,1) faces +Z. At speed 6 the character covers 0.1 units
            // per frame at 60 frames per second, whatever the stick magnitude.
            transform.LookAt(transform.position + new Vector3(inputJoyPos.x, 0, inputJoyPos.y));
            characterController.Move(transform.forward * Time.deltaTime * speed);
        }
    }

    public void JoyStickTouch(object param)
    {

    }

    public override void Destroy()
    {
        // Removing the update stops movement at once; nulling the animator makes later state
        // changes skip their clips, though they still raise the event.
        TimeMachine.RemoveUpdate(OnUpdate);
        m_Animator = null;

        TouchUpEvent?.Unregister();
    }

}
