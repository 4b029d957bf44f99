/*
 * Drives the level 8 player. A per-frame update registered with TimeMachine moves the character
 * from the joystick while in the Move state, and a ten-second timer swaps which of two WiFi
 * objects is active. Trigger zones tagged Level8_Wifi set the isWifi flag that the level logic
 * reads on joystick release. SetPlayerState stores a state, plays its animation and props and
 * broadcasts it to listeners such as the guards. Init must run before any state change, and
 * Destroy removes the update hook.
 */
using UnityEngine;

public class Level8_PlayerController : PlayerControllerBase
{
    /// <summary>
    /// Set while inside a Level8_Wifi trigger; cleared on trigger exit or when the timer swaps the
    /// WiFi objects.
    /// </summary>
    public bool isWifi = false;

    PlayerState _state;

    Animator m_Animator;

    CharacterController characterController;

    float speed = 6f;

    GameObject Shouji;
    GameObject Wifi1;
    GameObject Wifi2;
    /// <summary>
    /// False at start, so Wifi1 begins hidden and Wifi2 shown; each swap inverts both.
    /// </summary>
    bool isWifiActive;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Level8_Wifi")
        {
            isWifi = true;
        }
    }

    private void OnTriggerStay(Collider other)
    {
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Level8_Wifi")
        {
            isWifi = false;
            Debug.Log("iswifi==false");
            // Ends the WiFi timed action for listeners; the matching true is sent only when the
            // WifiPhone state is set, not on trigger entry.
            TinaX.XEvent.Call(EventID.GameLogic.Level8_GameTimeAction,false,EventID.GameLogic.Group);
        }
    }

    Vector2 inputJoyPos= Vector2.zero;
    /// <summary>
    /// Seconds since the last WiFi swap; WifiMaxtime (10) is the swap period.
    /// </summary>
    float Wifitime = 0;
    float WifiAlwayTime = 0;
    float WifiMaxtime = 10;
    AudioManager audioManager;
    public override void Init()
    {
        isStop = false;
        audioManager = (AudioManager)TinaX.XCore.GetMainInstance().GetService<IAudioManager>();
        // The animator is fetched before SetPlayerState below because ChangePlayerAniState does
        // nothing without it.
        m_Animator = transform.GetComponentInChildren<Animator>();

        characterController = gameObject.GetComponent<CharacterController>();
        transform.LookAt(transform.position + new Vector3(-1, 0, 0));
        // The player faces -x first; the Gongwei case then turns it toward +x when an Animator was
        // found.
        SetPlayerState(PlayerState.Gongwei);
        TinaX.TimeMachine.RegisterUpdate(OnUpdate, Constant.UpdateOrder.PlayerController);

        Wifi1 =GameObject.Find("Level8").FindChild("WiFi_1").gameObject;
        Wifi2 = GameObject.Find("Level8").FindChild("WiFi_2").gameObject;
        Wifi1.SetActive(isWifiActive);
        Wifi2.SetActive(!isWifiActive);
    }

    public PlayerState GetPlayerState()
    {
        return _state;
    }

    public void SetPlayerState(PlayerState state)
    {
        _state = state;
        ChangePlayerAniState();
        // Broadcast after the visuals change; both guard controllers store this value.
        TinaX.XEvent.Call(EventID.GameLogic.OnChangePlayerState_Level1, _state, EventID.GameLogic.Group);
    }

    //playerState改变时 播放对应动画
    void ChangePlayerAniState()
    {
        // With no Animator, including after Destroy, the whole switch is skipped, so props, facing
        // and the WiFi event are untouched too.
        if (m_Animator)
        {
            switch (_state)
            {
                case PlayerState.Gongwei:
                    m_Animator.Play("anim_player1_bangong");
                    // position - (-1,0,0) equals position + (1,0,0), so at the desk the player
                    // faces +x.
                    transform.LookAt(transform.position - new Vector3(-1, 0, 0));
                    break;
                case PlayerState.Move:
                    // The phone is hidden by zero scale rather than deactivated, so
                    // FindGameObjectWithTag, which only finds active objects, can still reach it
                    // later.
                    GameObject.FindGameObjectWithTag("PlayerShouji").transform.localScale = Vector3.zero;
                    m_Animator.Play("anim_player1_zou1");
                    break;
                case PlayerState.Liaomei:

                    break;
                //呆立找相亲
                case PlayerState.Zhan:
                    GameObject.FindGameObjectWithTag("PlayerShouji").transform.localScale = Vector3.zero;
                    m_Animator.Play("anim_player1_daiji1");
                    break;
                //接水
                case PlayerState.Heshui:
                    transform.LookAt(transform.position - new Vector3(0, 0, -1));
                    m_Animator.Play("anim_player1_jieshui");
                    break;
                case PlayerState.BeiKua:
                    audioManager.PlaySound(Constant.Audio.Audio_boss_bucuo);
                    m_Animator.Play("anim_player1_beizhua2");
                    break;
                case PlayerState.BeiZhua:
                    m_Animator.Play("anim_player1_beizhua1");
                    break;
                case PlayerState.JieKaFei:

                    transform.LookAt(transform.position + new Vector3(1, 0, 0));
                    m_Animator.Play("anim_player1_zou2");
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
                case PlayerState.NaiCha:
                    transform.LookAt(transform.position + new Vector3(1, 0, 0));
                    break;
                case PlayerState.WifiPhone:
                    // Shows the phone at 40% size and starts the WiFi timed action.
                    GameObject.FindGameObjectWithTag("PlayerShouji").transform.localScale = Vector3.one * 0.4f;

                    m_Animator.Play("anim_player1_beizhua2");
                    TinaX.XEvent.Call(EventID.GameLogic.Level8_GameTimeAction, true, EventID.GameLogic.Group);
                    break;
                default:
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

    void OnUpdate()
    {
        if (isStop)
        {
            return;
        }
        // Pins the player to y = 0 every frame, so movement stays on the ground plane.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        if (_state == PlayerState.Move)
        {
            // Joystick (x, y) maps to world direction (y, 0, -x): pushing up (0,1) faces +x,
            // pushing right (1,0) faces -z.
            transform.LookAt(transform.position + new Vector3(inputJoyPos.y, 0, -inputJoyPos.x));
            // Moves 6 units per second along the new facing; a 0.02 s frame moves 0.12 units.
            characterController.Move(transform.forward * Time.deltaTime * speed);

        }
        // The timer runs in every state but pauses while isStop is set; at 60 fps it reaches 10 s
        // after about 600 frames.
        Wifitime += Time.deltaTime;
        if (Wifitime>= WifiMaxtime)
        {
            Wifitime = 0;
            isWifiActive = !isWifiActive;
            Wifi1.SetActive(isWifiActive);
            Wifi2.SetActive(!isWifiActive);
            // If the player was inside a WiFi zone at the swap, the flag is cleared, the timed
            // action ends and the player drops to Zhan, whatever the current state.
            if (isWifi)
            {
                isWifi = false;
                TinaX.XEvent.Call(EventID.GameLogic.Level8_GameTimeAction, false, EventID.GameLogic.Group);
                SetPlayerState(PlayerState.Zhan);
            }
        }
    }

    public override void Destroy()
    {
        TinaX.TimeMachine.RemoveUpdate(OnUpdate);
        // With the animator cleared, later SetPlayerState calls skip all visuals.
        m_Animator = null;
    }
}
