/*
 * Shows the end-of-level result when the UI kit sends "OnOpenUIMessage" with a bool as its first
 * parameter. That handler plays the win or lose sound and shows btn_1 with the win image on a win,
 * or btn_2, btn_3 and the lose image otherwise. It also wires the buttons and loads a character
 * whose animation matches the result. btn_1 and fadaoju raise NextLevel and close the screen,
 * btn_2 raises AngainLevel and closes it, and btn_3 requests an ad through SDK. Start publishes
 * the screen as the static Instance.
 */
using UnityEngine.UI;
using TinaX;
using TinaX.UIKit;
using TinaX.VFSKit;
using UnityEngine;

/// <summary>
/// UIOver的C#脚本实装
/// </summary>
public class UI_Over : XUIBehaviour
{
    public IUIKit _UIKit { get; set; }
    
    private bool isWin;
    private Animator PlayerAni;
	/// <summary>
	/// 图像 win
	/// </summary>
	/// <remarks>
	/// 绑定路径是: /win
	/// 组件是: UnityEngine.UI.Image
	/// </remarks>
    public Image win{get;set;}
	/// <summary>
	/// 图像 lose
	/// </summary>
	/// <remarks>
	/// 绑定路径是: /lose
	/// 组件是: UnityEngine.UI.Image
	/// </remarks>
    public Image lose{get;set;}
    public Button btn_1{get;set;}
    /// <summary>
    /// This is set in Start and never cleared, so it keeps pointing at the most recently started
    /// screen.
    /// </summary>
    public static UI_Over Instance { get; private set; }
    public Button btn_2 { get; set; }
    public Button btn_3 { get; set; }
    private AudioManager audioManager { get; set; }
    private GameLogic gameLogic;

    public override void OnMessage(string msgName, params object[] msgParams)
    {
        if (msgName == "OnOpenUIMessage")
        {
            OnOpenUIMessage(msgParams);
        }
    }

    private void OnOpenUIMessage(params object[] args)
    {
        // args[0] must be a boxed bool. A missing or differently typed first parameter throws
        // here, before any sound or button is changed.
        isWin = (bool)args[0];
        audioManager = (AudioManager)XCore.GetMainInstance().GetService<IAudioManager>();
        audioManager.PlaySound((isWin) ? Constant.Audio.Audio_win : Constant.Audio.Audio_lose);
        btn_1.gameObject.SetActive(isWin);
        btn_2.gameObject.SetActive(!isWin);
        btn_3.gameObject.SetActive(!isWin);
        win.gameObject.SetActive(isWin);
        lose.gameObject.SetActive(!isWin);
        btn_1.onClick.AddListener(() =>
        {
            XEvent.Call(EventID.GameLogic.NextLevel, true,EventID.GameLogic.Group);
            Close();
        });
        btn_2.onClick.AddListener(() =>
        {
            XEvent.Call(EventID.GameLogic.AngainLevel, false,EventID.GameLogic.Group);
            Close();
        });
        btn_3.onClick.AddListener(Adsbtn3_Click);
        // The load is asynchronous, so PlayerAni stays null until this callback runs, and isWin is
        // read at that later time. The instance is put on the UI layer, parented to this screen,
        // turned 180 degrees about Y and scaled 80 times in X and Y.
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1", "Player2"), (obj, err) =>
        {
            GameObject ob = Instantiate(obj);
            ob.layer = Constant.Layer.UILayerId;
            ob.SetParent(transform, false);
            ob.transform.localPosition = new Vector3(0, -73.5f, -180);
            ob.transform.localEulerAngles= new Vector3(0, 180, 0);
            ob.transform.localScale = new Vector3(80, 80, 1);
            PlayerAni = ob.GetComponentInChildren<Animator>();
            PlayerAni.Play(((isWin) ? "anim_player1_beikua1" : "anim_player1_beizhua2"));
        });
      
    }
    public override void Start()
    {
        base.Start();
        Instance = this;
        gameLogic = (GameLogic)TinaX.XCore.GetMainInstance().GetService<IGameLogic>();
        SDK.OnShowAd(1, 0);
        SDK.OnShowAd(0, 0);
    }



    private void Adsbtn3_Click()
    {
        Debug.Log("todo:OpenAds");
        // This only requests the ad and does not advance the level or close the screen. That
        // happens in fadaoju.
        SDK.OnShowAd(2, 1);
    }
    /// <summary>
    /// Raises NextLevel with true, the same as btn_1, then closes the screen. The string argument
    /// is only written to the log.
    /// </summary>
    public void fadaoju(string str)
    {
        Debug.Log("callAndroid----------真正发道具"+str);
        XEvent.Call(EventID.GameLogic.NextLevel, true, EventID.GameLogic.Group);
        Close();
    }
   
}
