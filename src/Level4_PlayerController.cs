/*
 * Drives the level-4 player: joystick movement in PlayerState.Move, state-driven animations, and a
 * hiding timer tied to trigger colliders tagged Level4_WCCollider. Entering such a trigger starts
 * the ui_CD countdown, and OnUpdate accumulates WCtime while inside. Leaving resets the timer.
 * Staying WCMaxtime seconds asks Level_GameLogic_4 to dispatch an NPC to that stall, switches the
 * player to BeiKua and freezes it. SetGameLogic must be called before a timeout, and Init before
 * any trigger, because OnUpdate and the trigger handlers use gamelogic4 and ui_cd.
 */
using DG.Tweening;
using TinaX;
using TinaX.Systems;
using UnityEngine;

public class Level4_PlayerController : PlayerControllerBase
{
    private Vector2 inputJoyPos = Vector2.zero;
    private float speed = 6;
    private IEventTicket TouchUpEvent;
    private PlayerState _state;
    private Animator m_Animator;
    private CharacterController characterController;
    /// <summary>
    /// Seconds inside a stall before the catch; the same value is passed to the ui_CD countdown.
    /// </summary>
    private float WCMaxtime = 8;
    private float WCtime;
    private float WCAlwayTime;
    private bool isWC;

    private Level_GameLogic_4 gamelogic4;

    /// <summary>
    /// Sibling index of the entered stall trigger, passed to ChangeNPCState at timeout.
    /// </summary>
    private int SibIndex;
    private UI_CD ui_cd;
    private AudioManager audioManager;

    public override void Init( )
    {
        isStop = false;
        audioManager = XCore.GetMainInstance().GetService<IAudioManager>() as AudioManager;
        m_Animator = transform.GetComponentInChildren<Animator>();
        characterController = gameObject.GetComponent<CharacterController>();
        transform.LookAt(transform.position + new Vector3(-1, 0, 0));
        SetPlayerState(PlayerState.Gongwei);
        TimeMachine.RegisterUpdate( OnUpdate , Constant.UpdateOrder.PlayerController);
        ui_cd = new UI_CD();
        // ui_cd exists only after this line, and the trigger handlers call it.
        XCore.GetMainInstance().GetService<TinaX.UIKit.IUIKit>().OpenUIAsync("ui_CD", ui_cd);
    }

    public bool GetIsWc( )
    {
        return isWC;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Level4_WCCollider")
        {
            isWC = true;
            ui_cd.OnOpenUIMessage(WCMaxtime, null);
            SibIndex = other.transform.GetSiblingIndex();
            XEvent.Call(EventID.GameLogic.Level4_GameTimeAction, true, EventID.GameLogic.Group);
            audioManager.PlaySound(Constant.Audio.Audio_daojishi);
            Debug.Log("播放倒计时");
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Level4_WCCollider")
        {
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Level4_WCCollider")
        {
            // Resetting WCtime gives each visit the full 8 s, so time does not carry over between
            // stalls.
            WCtime = 0;
            isWC = false;
            ui_cd.OnCloseUIMessage(false);
            XEvent.Call(EventID.GameLogic.Level4_GameTimeAction, false, EventID.GameLogic.Group);
            audioManager.PlaySound(Constant.Audio.Audio_zhujue_matong);
        }
    }

    public PlayerState GetPlayerState()
    {
        return _state;
    }

    public void SetPlayerState(PlayerState state)
    {
        // Once the timeout below sets isStop, every later state request is ignored, including an
        // NPC's BeiZhua.
        if (isStop) return;
        _state = state;
        
        ChangePlayerAniState();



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
                    break;

                case PlayerState.Move:
                    m_Animator.Play("anim_player1_zou1");
                    break;

                case PlayerState.Zhan:
                    Debug.Log("iswc" + isWC);
                    // Standing still inside a stall plays the hiding animation instead of idle.
                    if (isWC)
                    {
                        m_Animator.Play("anim_player1_duocang");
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
                    audioManager.PlaySound(Constant.Audio.Audio_boss_ganmoyv );
                    break;
                case PlayerState.JieKaFei:
                    transform.LookAt(transform.position + new Vector3(1, 0, 0));
                    m_Animator.Play("anim_player1_zou2");
                    break;
                case PlayerState.DuoCang:
                    m_Animator.Play("anim_player1_duocang");
                    break;
            }


        }
    }

    public void SetGameLogic(Level_GameLogic_4 gamelogic )
    {
        gamelogic4 = gamelogic;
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
        // Unlike level 3, y is clamped even while stopped, because the clamp comes before the
        // isStop check.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        if (isStop) return;
        if ( _state == PlayerState.Move)
        {
            
                // Joystick axes are rotated for this level: (x, y) becomes world (-y, 0, x), so
                // input (1, 0) faces +Z and (0, 1) faces -X.
                transform.LookAt(transform.position + new Vector3(-inputJoyPos.y, 0, inputJoyPos.x));
                characterController.Move(transform.forward * Time.deltaTime * speed);
            
        }


        if (isWC)
        {
            WCtime += Time.deltaTime;
            WCAlwayTime += Time.deltaTime;
           
            // Played once, on the frame WCtime passes 3 s.
            if(WCtime >= 3 && WCtime - Time.deltaTime < 3)
            {
                audioManager.PlaySound(Constant.Audio.Audio_daojishi2 );
            }
            // SetPlayerState must come before isStop = true, or its own isStop guard would drop
            // BeiKua. isStop then halts OnUpdate, so this block runs once.
            if (WCtime >= WCMaxtime)
            {
                Debug.Log("开始抓人");
                gamelogic4.ChangeNPCState(true, SibIndex);
                SetPlayerState(PlayerState.BeiKua);
                isStop = true;
            }
        }
    }

    public override void Destroy()
    {
        // Closes the countdown UI opened in Init.
        XCore.GetMainInstance().GetService<TinaX.UIKit.IUIKit>().CloseUI("ui_CD");
        TimeMachine.RemoveUpdate(OnUpdate);
        m_Animator = null;
        isStop = false;
        // TouchUpEvent is never assigned in this class, so this Unregister is skipped while it
        // stays null.
        TouchUpEvent?.Unregister();
    }
}
