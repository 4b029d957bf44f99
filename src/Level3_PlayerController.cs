/*
 * Drives the level-3 player. While the state is PlayerState.Move, a direction set by
 * SetJoyStickPos moves it through a CharacterController each frame. SetPlayerState picks the
 * animation, facing and side effects for each state, then broadcasts the new state on
 * OnChangePlayerState_Level1. The isHasKaFei flag links states: JieKaFei sets it, BeiZhua clears
 * it, and entering Gongwei while it is set ends the level as a win. Init must run first, because
 * it fetches the components and registers OnUpdate; Destroy removes those registrations.
 */
using DG.Tweening;
using TinaX;
using TinaX.Systems;
using TinaX.UIKit;
using TinaX.VFSKit;
using UnityEngine;

public class Level3_PlayerController : PlayerControllerBase
{
    private Vector2 inputJoyPos = Vector2.zero;
    private float speed = 6;
    private IEventTicket TouchUpEvent;
    private PlayerState _state;
    private Animator m_Animator;
    private CharacterController characterController;
    private AudioManager audioManager;

    /// <summary>
    /// Set only by the JieKaFei branch and cleared only by the BeiZhua branch. It changes the Move
    /// and Zhan animations and makes Gongwei end the level.
    /// </summary>
    private bool isHasKaFei;

    public override void Init( )
    {
        isStop = false;
        audioManager = XCore.GetMainInstance().GetService<IAudioManager>() as AudioManager;
        TouchUpEvent = TinaX.XEvent.Register(EventID.UI.JoyStickTouch,  JoyStickTouch ,EventID.UI.Group);
        m_Animator = transform.GetComponentInChildren<Animator>();
        characterController = gameObject.GetComponent<CharacterController>();
        // Faces -X first. SetPlayerState(Gongwei) below then turns it to +Z, since position -
        // (0,0,-1) equals position + (0,0,1).
        transform.LookAt(transform.position + new Vector3(-1, 0, 0));
        SetPlayerState(PlayerState.Gongwei);
        TimeMachine.RegisterUpdate( OnUpdate , Constant.UpdateOrder.PlayerController);
    }

    public PlayerState GetPlayerState( )
    {
        return _state;
    }

    /// <summary>
    /// Unlike the level-4 controller, this has no isStop guard, so states still change after isStop
    /// is set.
    /// </summary>
    public void SetPlayerState(PlayerState state)
    {
        _state = state;

        ChangePlayerAniState();



        // Every call broadcasts, even when the state is unchanged, and the level-3 NPCs store the
        // value from this event.
        XEvent.Call(EventID.GameLogic.OnChangePlayerState_Level1, _state, EventID.GameLogic.Group);
    }

    private void ChangePlayerAniState()
    {
        if (m_Animator != null)
        {
            switch (_state)
            {
                case PlayerState.Liaomei:
                    break;

                case PlayerState.Gongwei:
                    m_Animator.Play("anim_player1_bangong");
                    transform.LookAt(transform.position - new Vector3(0, 0, -1));
                    // Carrying isHasKaFei into Gongwei plays a sound and schedules Level_GameOver
                    // with true 2 s later; each such entry schedules another call.
                    if (isHasKaFei)
                    {
                        audioManager.PlaySound(Constant.Audio.Audio_zhujue_shuang);
                        XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(()=> {
                            XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
                        },2f );
                    }
                    break;

                case PlayerState.Move:
                    if (isHasKaFei)
                    {
                        m_Animator.Play("anim_player1_zou2");
                    }
                    else
                    {
                        m_Animator.Play("anim_player1_zou1");
                    }
                    break;

                case PlayerState.Zhan:
                    if (isHasKaFei)
                    {
                        m_Animator.Play("anim_player1_zou2");
                    }
                    else
                    {
                        m_Animator.Play("anim_player1_daiji1");
                    }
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
                     // The tagged object is looked up on every call, so an object tagged
                     // PlayerBeizi must exist or this line throws.
                     GameObject.FindGameObjectWithTag("PlayerBeizi").transform.localScale = Vector3.zero;
                    // An NPC may set BeiZhua on consecutive frames. Clearing isHasKaFei on the
                    // first call makes the task dialog open once, and later calls take the else
                    // sound.
                    if (isHasKaFei)
                    {
                        audioManager.PlaySound(Constant.Audio.Audio_boss_nalaiba );
                        isHasKaFei = false;
                        ( ((GameLogic)XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase() as Level_GameLogic_3 ).OpenTaskDialog(transform.position, 6);
                    }
                    else
                    {
                        audioManager.PlaySound(Constant.Audio.Audio_boss_ganmoyv2 );
                    }
                    break;
                case PlayerState.JieKaFei:
                    transform.LookAt(transform.position + new Vector3(0, 0, 1));
                    m_Animator.Play("anim_player1_zou2");
                    GameObject.FindGameObjectWithTag("PlayerBeizi").transform.localScale = Vector3.one;
                    isHasKaFei = true;
                    audioManager.PlaySound(Constant.Audio.Audio_zhujue_water);
                    break;
            }


        }
    }

    public void SetPlayerTargetPos(Vector3 pos)
    {
        transform.position = pos;
    }
       

    public override void SetJoyStickPos(Vector2 pos)
    {
        inputJoyPos = pos;      
    }

    private void OnUpdate( )
    {
        if (isStop) return;
        // Pins the player to y = 0 every frame, even outside Move.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (_state == PlayerState.Move)
        {            
            
                // Joystick x maps to world X and y to world Z. LookAt uses only the direction, so
                // input (0, 0.3) and (0, 1) both face +Z and move 6 units per second.
                transform.LookAt(transform.position + new Vector3(inputJoyPos.x,0, inputJoyPos.y));
                characterController.Move(transform.forward  * Time.deltaTime * speed);
            
        }
        

        
    }

    public void JoyStickTouch( object param )
    {
    }

    public override void Destroy()
    {
        // Removing OnUpdate stops motion, and nulling m_Animator makes ChangePlayerAniState a
        // no-op for later state calls.
        TimeMachine.RemoveUpdate(OnUpdate);
        m_Animator = null;
        TouchUpEvent?.Unregister();
    }
}
