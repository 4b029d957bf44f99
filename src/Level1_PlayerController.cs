/*
 * Controls the level-one player. Init gathers the Animator, the CharacterController, the audio
 * service and two tagged scene transforms, registers a joystick event and a per-frame update, and
 * starts in the Gongwei state. Each SetPlayerState call runs one case that plays an animation,
 * sets facing and plays sounds, then broadcasts the new state. While the state is Move, the update
 * walks the player along the joystick direction. Init must run before any other call, and Destroy
 * undoes its registrations.
 */
using TinaX;
using TinaX.Systems;
using UnityEngine;


public class Level1_PlayerController : PlayerControllerBase
{
    private  Vector2 inputJoyPos = Vector2.zero;
    /// <summary>
    /// Units per second: the update multiplies it by Time.deltaTime along a unit forward vector, so
    /// stick magnitude does not change speed.
    /// </summary>
    private float speed=6;
    private IEventTicket TouchUpEvent;
    private PlayerState _state;
    
    private Animator m_Animator;
    private CharacterController characterController;
    private Transform Qiantai;
    private Transform Laoban;
    private AudioManager audioManager;
    /// <summary>
    /// Handle of the repeating sound loop started in Liaomei; every state change stops it first.
    /// </summary>
    private Coroutine coroutine;
    private Level_GameLogic_1 gamelogic;

    public override void Init()
    {
        this.isStop = false;
         audioManager = (AudioManager)XCore.GetMainInstance().GetService<IAudioManager>();

        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch,JoyStickTouch,EventID.UI.Group);

        m_Animator = this.transform.GetComponentInChildren<Animator>();
        characterController = this.gameObject.GetComponent<CharacterController> ();
        // FindGameObjectWithTag returns null when no object carries the tag, and reading transform
        // then throws, so both tags must exist in the scene.
        Qiantai = GameObject.FindGameObjectWithTag("Level1_qiantai").transform;
        Laoban =GameObject.FindGameObjectWithTag("Level1_NPC").transform;
        SetPlayerState(PlayerState.Gongwei);
        TinaX.TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.PlayerController);
    }
    public void SetGameLogic(Level_GameLogic_1 _GameLogic_1)
    {
        gamelogic = _GameLogic_1;
    }
    public  PlayerState GetPlayerState()
    {
        return _state;
    }
    public  void SetPlayerState(PlayerState state)
    {
        _state = state;
        ChangePlayerState();
        // The broadcast comes after the animation and sound are applied, so listeners see the
        // state already in effect.
        XEvent.Call(EventID.GameLogic.OnChangePlayerState_Level1, _state, EventID.GameLogic.Group);
    }
    private void ChangePlayerState()
    {
        if (coroutine != null)
        {
           XCore.MainInstance.GetService<ICoroutineManager>().StopDoAction(coroutine);
        }
        // After Destroy nulls the Animator this whole switch is skipped, though the state is still
        // stored and broadcast.
        if (m_Animator)
        {
            switch (_state)
            {
                /// <summary>
                /// 上班电脑工位中
                /// </summary>
                case PlayerState.Gongwei:
                    {
                        m_Animator.Play("anim_player1_bangong");
                        this.transform.LookAt(this.transform.position - new Vector3(0, 0, 1));
                        audioManager.PlaySound(Constant.Audio.Audio_zhujue_xiangliao);

                        // Level logic is fetched through the GameLogic service rather than the
                        // field set by SetGameLogic; the cast throws if the current level logic is
                        // not Level_GameLogic_1.
                        GameLogic gameLogic = (GameLogic)XCore.MainInstance.GetService<IGameLogic>();
                        Level_GameLogic_1 gameLogic_1= (Level_GameLogic_1)gameLogic.GetGameLevelLogicBase();
                        //开启完待办事项获取协程
                        XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                        {
                            gameLogic_1.OpenTaskDialog(transform.position, 1);
                        }, 1);
                    }

                    break;

                /// <summary>
                /// 移动状态
                /// </summary>
                case PlayerState.Move:
                    {
                        m_Animator.Play("anim_player1_zou1");
                    }

                    break;
                /// <summary>
                /// 站立
                /// </summary>
                case PlayerState.Zhan:
                    {
                        m_Animator.Play("anim_player1_daiji1");
                    }

                    break;
                case PlayerState.Heshui:
                    {
                        this.transform.LookAt(this.transform.position - new Vector3(0, 0, 1));
                        m_Animator.Play("anim_player1_jieshui");
                        audioManager.PlaySound(Constant.Audio.Audio_zhujue_water);
                    }

                    break;
                case PlayerState.Liaomei:
                    {
                        this.transform.LookAt(Qiantai);
                        m_Animator.Play("anim_player1_liaotian1");
                        //无缝滑稽声音
                        coroutine = XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeRunAction(() =>
                        {
                            // Random.Range with int arguments excludes the upper bound, so r is 0
                            // to 3 and id always gets one of the four sounds.
                            int r = Random.Range(0, 4);
                            string id = "";
                            if (r == 0)
                            {
                                id = Constant.Audio.Audio_zhujue_qinghua1;
                            }
                            if (r == 1)
                            {
                                id = Constant.Audio.Audio_zhujue_qinghua2;
                            }
                            if (r == 2)
                            {
                                id = Constant.Audio.Audio_zhujue_qinghua3;
                            }
                            if (r == 3)
                            {
                                id = Constant.Audio.Audio_zhujue_qinghua4;
                            }
                            audioManager.PlaySound(id);
                        }, 3, 2);

                    }

                    break;
                case PlayerState.BeiKua:
                    {
                        m_Animator.Play("anim_player1_beizhua2");
                        audioManager.PlaySound(Constant.Audio.Audio_boss_bucuo);
                    }

                    break;
                case PlayerState.BeiZhua:
                    {
                        this.transform.LookAt(Laoban.transform);
                        m_Animator.Play("anim_player1_beizhua1");
                        audioManager.PlaySound(Constant.Audio.Audio_boss_ganmoyv);
                    }

                    break;
                default:
                    // States without a case keep the previous animation and facing.
                    return;
            }
        }
    }

    public override void Stop()
    {
        base.Stop();
        if (coroutine != null)
        {
            XCore.MainInstance.GetService<ICoroutineManager>().StopDoAction(coroutine);
            
        }

    }
    public void SetPlayerTargetPos(Vector3 pos)
    {
        // Sets the transform directly, without CharacterController.Move collision checks.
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

        // Unless stopped, Y is forced to 0 each frame, keeping the player on the ground plane
        // whatever the CharacterController did.
        this.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (_state == PlayerState.Move)
        {
            
            
            // Stick axes map to world X and Z as (-y, 0, x): pushing right (1, 0) faces +Z,
            // pushing up (0, 1) faces -X.
            this.transform.LookAt(this.transform.position + new  Vector3(-inputJoyPos.y, 0, inputJoyPos.x));
            characterController.Move(this.transform.forward * Time.deltaTime * speed);
        }
    }

    /// <summary>
    /// Registered in Init but does nothing; the joystick direction is fed in through
    /// SetJoyStickPos.
    /// </summary>
    public void JoyStickTouch(object param)
    {
        
    }

    public override void Destroy()
    {
        TimeMachine.RemoveUpdate(OnUpdate);
        // Nulling the Animator makes later state changes skip their animation, sound and facing
        // work.
        m_Animator = null;
        TouchUpEvent?.Unregister();
    }
   

}
