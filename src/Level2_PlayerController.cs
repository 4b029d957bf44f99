/*
 * Drives the level 2 player. Init gathers scene objects and services, subscribes to joystick
 * touches and hooks OnUpdate into TimeMachine. SetPlayerState is the single entry for state
 * changes: it picks the animation, facing and sound, and broadcasts the new state so the NPC
 * controllers can react. Movement happens only in OnUpdate while the state is Move, steering by
 * the joystick vector last stored through SetJoyStickPos. Destroy undoes the TimeMachine hook and
 * the event subscription.
 */
using UnityEngine;
using TinaX.Systems;
using TinaX;
public class Level2_PlayerController : PlayerControllerBase
{
    private IEventTicket TouchUpEvent;
    private PlayerState _state;
    private Animator m_Animator;
    private CharacterController characterController;
    private Transform StartPos;
    private AudioManager audioManager;
    private Transform Yinshuiji;
    private Vector2 inputJoyPos = Vector2.zero;

    private float speed = 6f;
    public override void Init()
    {
        isStop = false;
        audioManager = (AudioManager)XCore.GetMainInstance().GetService<IAudioManager>();
        Yinshuiji = GameObject.FindGameObjectWithTag("Level2_Yinshuiji").transform;
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        m_Animator = transform.GetComponentInChildren<Animator>();
        characterController = gameObject.GetComponent<CharacterController>();
        StartPos = GameObject.FindGameObjectWithTag("Level2_StartPos").transform;
        // Starts the player facing world -x, the same direction a joystick pushed straight up
        // produces in OnUpdate.
        this.transform.LookAt(this.transform.position + new Vector3(-1, 0, 0));
        SetPlayerState(PlayerState.Zhan);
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
        // The event ID carries the level 1 name, but it is the one Level_2_NPCController_1
        // subscribes to.
        XEvent.Call(EventID.GameLogic.OnChangePlayerState_Level1, _state, EventID.GameLogic.Group);
    }
    private void ChangePlayerAniState()
    {
        // Destroy clears m_Animator, so any state change after it only stores and broadcasts the
        // state.
        if (m_Animator)
        {
            switch (_state)
            {
                case PlayerState.Liaomei:
                    break;
                case PlayerState.Gongwei:
                    m_Animator.Play("anim_player1_bangong");
                    // Subtracting (0, 0, -1) turns the player toward world +z.
                    this.transform.LookAt(this.transform.position - new Vector3(0, 0, -1));
                    // Entering Gongwei raises Level_GameOver with true two seconds later; the NPC
                    // catch path raises it with false.
                    XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() => { XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group); }, 2f);
                    audioManager.PlaySound(Constant.Audio.Audio_zhujue_xiao);
                    break;
                case PlayerState.Move:
                    m_Animator.Play("anim_player1_zou1");
                    break;
                case PlayerState.Zhan:
                    m_Animator.Play("anim_player1_daiji1");
                    break;
                case PlayerState.Heshui:
                    this.transform.LookAt(Yinshuiji.position);
                    m_Animator.Play("anim_player1_jieshui");
                    audioManager.PlaySound(Constant.Audio.Audio_zhujue_water);
                    break;
                case PlayerState.BeiKua:
                    m_Animator.Play("anim_player1_beizhua2");
                    break;
                case PlayerState.BeiZhua:
                    m_Animator.Play("anim_player1_beizhua1");
                    audioManager.PlaySound(Constant.Audio.Audio_boss_ganmoyv);
                    break;
            }
        }
    }
    public void SetPlayerTargetPos(Vector3 pos)
    {
        this.transform.position = pos;
    }
    public override void SetJoyStickPos(Vector2 pos)
    {
        inputJoyPos = pos;
    }

    void OnUpdate()
    {
        if (isStop)
            return;
        this.transform.position = new Vector3(transform.position.x, 0, this.transform.position.z);
        if (_state == PlayerState.Move)
        {
            // The joystick vector (x, y) maps to the world direction (-y, 0, x): pushing right,
            // (1, 0), faces +z, and pushing up, (0, 1), faces -x.
            this.transform.LookAt(this.transform.position + new Vector3(-inputJoyPos.y, 0, inputJoyPos.x));
            // The player moves along the new facing at speed 6 per second. The stick's magnitude
            // only sets the direction, not the speed, and Time.deltaTime keeps the speed
            // independent of frame rate.
            characterController.Move(this.transform.forward * Time.deltaTime * speed);
        }
    }
    public void JoyStickTouch(object param)
    {
    }
    public override void Destroy()
    {
        TimeMachine.RemoveUpdate(OnUpdate);
        m_Animator = null;
        TouchUpEvent?.Unregister();
    }
}
