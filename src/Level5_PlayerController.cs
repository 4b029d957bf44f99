/*
 * Drives the level-5 player. Each frame it pins the body to height 0, and only while in the Move
 * state does it turn the body toward the stored joystick direction and move it through the
 * CharacterController. Every state change goes through SetPlayerState, which plays the matching
 * animation and side effects and then raises the state-change event. Init must run before any
 * update, since it fetches the animator, the controller and the audio service and registers
 * OnUpdate. Destroy removes the update and the event registration.
 */
using UnityEngine;
using TinaX;
using DG.Tweening;
using TinaX.IOC;
using DG.Tweening.Plugins.Core.PathCore;
using TinaX.VFSKit;
using TinaX.Systems;

public class Level5_PlayerController : PlayerControllerBase
{
    private Vector2 inputJoyPos = Vector2.zero;
    private IEventTicket TouchUpEvent;//监听摇杆按钮
    private PlayerState _state;
    private Animator m_Animator;
    private CharacterController characterController;
    /// <summary>
    /// Movement rate in world units per second. It is scaled by Time.deltaTime, so at 60 frames a
    /// second a Move frame advances about 6/60 = 0.1 units.
    /// </summary>
    private float speed = 6f;
    private Level_GameLogic_5 gamelogic5;
    private AudioManager audioManager;
    #region 生命周期
    public override void Init()
    {
        isStop = false;
        audioManager = (AudioManager)XCore.GetMainInstance().GetService<IAudioManager>();
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        m_Animator = transform.GetComponentInChildren<Animator>();
        characterController = gameObject.GetComponent<CharacterController>();
        // The starting facing is along -x, but the SetPlayerState call below turns the body to
        // face +z for the Gongwei pose.
        transform.LookAt(transform.position + new Vector3(-1, 0, 0));
        SetPlayerState(PlayerState.Gongwei);
        TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.PlayerController);
    }
    /// <summary>
    /// 获取player状态
    /// </summary>
    /// <returns></returns>
    public PlayerState GetPlayerState()
    {
        return _state;
    }
    /// <summary>
    /// 传入player状态
    /// </summary>
    /// <param name="state"></param>
    public void SetPlayerState(PlayerState state)
    {
        _state = state;
        // _state is assigned first because ChangePlayerAniState switches on the field, not on the
        // argument.
        ChangePlayerAniState();
        XEvent.Call(EventID.GameLogic.OnChangePlayerState_Level1, _state, EventID.GameLogic.Group);//回调通知NPC更新状态
    }
    /// <summary>
    /// 状态转换
    /// </summary>
    private void ChangePlayerAniState()
    {
        if (m_Animator)
        {
            switch (_state)
            {
                case PlayerState.Liaomei:
                    break;
                case PlayerState.Gongwei:
                    m_Animator.Play("anim_player1_bangong");
                    // Subtracting (0,0,-1) gives a point one unit along +z, so this pose always
                    // faces +z. Heshui uses the same turn.
                    transform.LookAt(transform.position - new Vector3(0, 0, -1));
                    break;
                case PlayerState.Move:
                    m_Animator.Play("anim_player1_zou1");
                    break;
                case PlayerState.Zhan:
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
                    audioManager.PlaySound(Constant.Audio.Audio_boss_ganmoyv);
                    break;
                case PlayerState.JieKaFei:
                    transform.LookAt(transform.position + new Vector3(1, 0, 0));
                    m_Animator.Play("anim_player1_zou2");
                    break;
                case PlayerState.DuoCang:
                    m_Animator.Play("anim_player1_duocang");
                    break;
                case PlayerState.DuanFan:
                    // DuanFan reveals the carried meal by restoring the tagged object's scale, and
                    // the level logic hides it again by scaling it to zero. Task dialog 8 then
                    // opens at the player's spot.
                    GameObject.FindGameObjectWithTag("PlayerFan").transform.localScale = Vector3.one;
                    m_Animator.Play("anim_player1_zou2");
                    ((Level_GameLogic_5)((GameLogic)XCore.MainInstance.GetService<IGameLogic>()).GetGameLevelLogicBase()).OpenTaskDialog(transform.position,8);
                    break;
                case PlayerState.ChiFan:
                    m_Animator.Play("anim_player1_chi");
                    audioManager.PlaySound(Constant.Audio.Audio_zhujue_eat);
                    break;
                default:
                    break;
            }
        }

    }
    public void SetGameLogic(Level_GameLogic_5 gamelogic)
    {
        gamelogic5 = gamelogic;
    }
    public void SetPlayerTargetPos(Vector3 pos)
    {
        transform.position = pos;
    }
    public override void SetJoyStickPos(Vector2 pos)
    {
        inputJoyPos = pos;
    }

    private void OnUpdate()
    {
        if (isStop)
            return;
        // Height is forced to 0 every frame before any movement, so a CharacterController.Move
        // that shifts y is undone on the next frame.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (_state == PlayerState.Move)
        {
            // Joystick x maps to world x and joystick y to world z. Only the direction matters,
            // because the step length is fixed at speed × deltaTime: for input (0,1) the body
            // faces +z and moves 0.1 units in a 1/60 s frame.
            transform.LookAt(transform.position + new Vector3(inputJoyPos.x, 0, inputJoyPos.y));
            characterController.Move(transform.forward * Time.deltaTime * speed);
        }
    }
    #endregion

    #region 摇杆监听回调
    public void JoyStickTouch(object param)
    {
    }
    #endregion

    #region 销毁
    public override void Destroy()
    {
        // Per-frame movement stops before the event ticket is released.
        TimeMachine.RemoveUpdate(OnUpdate);
        m_Animator = null;
        TouchUpEvent?.Unregister();
    }
    #endregion
}
