/*
 * Runs level 5, a meal errand. The player carries a meal from one of three pick-up spots to the
 * microwave, heats it while the countdown UI runs, then eats it there, and eating three meals
 * raises the win event. Joystick release is where almost every interaction happens. JoyStickTouch
 * measures the player's distance to each spot against SnapDistance and advances the flags
 * isHasFan, isHasRefan, isReFanWanCheng and isChifan. WeiBoluOver marks a heat as done and starts
 * eating by itself if the player waits nearby.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using TinaX;
using TinaX.Exceptions;
using TinaX.VFSKit;
using TinaX.IOC;
using DG.Tweening;
using TinaX.UIKit;
using TinaX.Systems;

public class Level_GameLogic_5 : GameLevelLogicBase
{
    /// <summary>
    /// Meals eaten so far. It is raised only in the 2-second eating callbacks and sent with the
    /// task event.
    /// </summary>
    private int TaskIndex = 0;//任务进度
    //NPC检测点距离
    private int SnapDistance = 2;
    /// <summary>
    /// Duration handed to the countdown UI each time a meal goes into the microwave.
    /// </summary>
    private float MaxWeiboluTime = 3;//微波炉时间
    /// <summary>
    /// Number of eaten meals that wins the level.
    /// </summary>
    private int MaxTaskIndex = 3;
    private Level_5_NPCController_1 npc1;
    private Level_5_NPCController_1 npc2;
    private Level_5_NPCController_1 npc3;
    private Level5_PlayerController Player;
    private Level_CameraController_5 cameraController;
    private AudioManager audioManager;
    private IEventTicket TouchUpEvent;//监听摇杆按钮
    #region 成员变量
    private bool isTouch;
    private bool isHasFan;//是否拿到饭
    /// <summary>
    /// Set when a meal is put in the microwave. isReFanWanCheng then tells whether that meal's
    /// countdown has finished.
    /// </summary>
    private bool isHasRefan;//是否热饭
    private bool isReFanWanCheng;//热饭完成
    /// <summary>
    /// While this is true, joystick input is dropped, so the player cannot walk off or start
    /// another action during the 2-second meal.
    /// </summary>
    private bool isChifan;//是否吃饭


    private Transform StartPos;
    private Transform Gongwei;
    #region 插销点
    private Transform JieFan1;
    private Transform JieFan2;
    private Transform JieFan3;
    #endregion
    #region 插上插销点
    private GameObject FanObj1;
    private GameObject FanObj2;
    private GameObject FanObj3;
    #endregion
    /// <summary>
    /// The player's DuanFan state shows this meal model, and this class hides it by scaling it to
    /// zero when the meal leaves the hand.
    /// </summary>
    private GameObject PlayerFan;
    private Transform WeiBolu1;
    #endregion
    private UI_CD ui_cd;
    private UI_TalkDialog talkDialog;
    /// <summary>
    /// 被创建完成后回调设置player
    /// </summary>
    /// <param name="player"></param>
    private void SetPlayer(Level5_PlayerController player)
    {
        Player = player;

        StartPos = GameObject.FindGameObjectWithTag("Level5_StartPos").transform;
        PlayerFan = GameObject.FindGameObjectWithTag("PlayerFan");
        npc1 = GameObject.FindGameObjectWithTag("Level5_NPC_1").AddComponent<Level_5_NPCController_1>();
        npc2 = GameObject.FindGameObjectWithTag("Level5_NPC_2").AddComponent<Level_5_NPCController_1>();
        npc3 = GameObject.FindGameObjectWithTag("Level5_NPC_3").AddComponent<Level_5_NPCController_1>();
        // Each guard reads its path and the player at Init, so the guards start only after the
        // player exists.
        npc1.Init(1);
        npc2.Init(2);
        npc3.Init(3);
        Player.SetPlayerTargetPos(StartPos.position);
        Player.SetGameLogic(this);
        cameraController.SetPlayer(Player);
    }
    public void Init(SetPlayerInit setPlayer)
    {
        audioManager = (AudioManager)XCore.GetMainInstance().GetService<IAudioManager>();
        audioManager.PlaySound(Constant.Audio.Audio_zhujue_yyds);
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1", "Player"),
            (res, err) =>
            {
                var go = GameObject.Instantiate(res);
                var player_controller = go.AddComponent<Level5_PlayerController>();
                player_controller.Init();
                // setPlayer runs before SetPlayer, so the controller has already been handed out
                // when the guards' Init reads it back through the game logic service.
                setPlayer.Invoke(player_controller);
                SetPlayer(player_controller);
                XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                {
                    // Runs 1 second after the player is loaded.
                    OpenTaskDialog(Player.transform.position, 7);
                }, 1);
            });

        cameraController = Camera.main.gameObject.AddComponent< Level_CameraController_5>();
        cameraController.Init();
        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);
        Gongwei = GameObject.FindGameObjectWithTag("Level5_Gongwei").transform;
        JieFan1 = GameObject.FindGameObjectWithTag("Level5_JieFan1").transform;
        JieFan2 = GameObject.FindGameObjectWithTag("Level5_JieFan2").transform;
        JieFan3 = GameObject.FindGameObjectWithTag("Level5_JieFan3").transform;
        WeiBolu1 = GameObject.FindGameObjectWithTag("Level5_WeiBolu1").transform;
        FanObj1 = GameObject.FindGameObjectWithTag("Level5_Fan1");
        FanObj2 = GameObject.FindGameObjectWithTag("Level5_Fan2");
        FanObj3 = GameObject.FindGameObjectWithTag("Level5_Fan3");
        // Both UI objects are created before they are opened, so ui_cd and talkDialog are non-null
        // as soon as Init returns, even while the windows load.
        ui_cd = new UI_CD();
        XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_CD", ui_cd);
        talkDialog = new UI_TalkDialog();
        XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_talkDialog", talkDialog);
    }

    public void JoyStickTouch(object param)
    {
        // During a meal every press and release is dropped.
        if (isChifan)
            return;
        isTouch = (bool)param;
        if (isTouch)
        {
            // Pressing only switches to Move; all pick-up, heat and eat logic runs on release.
            Player.SetPlayerState(PlayerState.Move);
        }
        else
        {
            // On release with a meal in hand, only the microwave reacts.
            if (isHasFan)//如果手里有饭
            {
                Player.SetPlayerState(PlayerState.Zhan);
                if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, WeiBolu1.position) <= SnapDistance)
                {
                    // There are three outcomes here. If nothing is heating, the carried meal goes
                    // in. If a heat has finished, that meal is eaten while the carried one takes
                    // its place. If a heat is still running, nothing happens and the player just
                    // stands.
                    if (isHasRefan)
                    {
                        if (isReFanWanCheng)
                        {
                            Player.SetPlayerTargetPos(WeiBolu1.position);
                            Player.SetPlayerState(PlayerState.ChiFan);

                            // The countdown restarts here for the carried meal, and its
                            // WeiBoluOver call is independent of the 2-second meal timer below.
                            ui_cd.OnOpenUIMessage(MaxWeiboluTime, WeiBoluOver);
                            isChifan = true;
                            XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                            {
                                isReFanWanCheng = false;
                                isHasFan = false;
                                isChifan = false;
                                // Unlike the other eating paths, this one leaves isHasRefan true:
                                // the carried meal is heating.
                                isHasRefan = true;
                                Player.SetPlayerState(PlayerState.Zhan);
                                PlayerFan.transform.localScale = Vector3.zero;
                                // Example: after the third meal, TaskIndex goes from 2 to 3 and
                                // the task event carries 3. Because 3 >= MaxTaskIndex, the win
                                // event follows.
                                TaskIndex++;
                                XEvent.Call(EventID.GameLogic.Level5_GameTask, TaskIndex, EventID.GameLogic.Group);
                                if (TaskIndex >= MaxTaskIndex)
                                {
                                    XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
                                }
                            }, 2);
                        }
                    }
                    else
                    {
                        // Putting a meal in snaps the player onto the microwave, hides the meal
                        // model and starts the countdown with WeiBoluOver as its callback.
                        Player.SetPlayerTargetPos(WeiBolu1.position);
                        Player.SetPlayerState(PlayerState.Zhan);
                        ui_cd.OnOpenUIMessage(MaxWeiboluTime, WeiBoluOver);
                        PlayerFan.transform.localScale = Vector3.zero;
                        isHasRefan = true;
                        isHasFan = false;
                    }
                }
            }
            else
            {
                // On an empty-handed release, the checks below run in order, and each uses the
                // position left by any earlier snap.
                Player.SetPlayerState(PlayerState.Zhan);
                if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, Gongwei.position) <= SnapDistance)
                {
                    // Snapping onto the desk spot puts the player in Gongwei, the state in which
                    // guards chat instead of catching.
                    Player.SetPlayerTargetPos(Gongwei.position);
                    Player.SetPlayerState(PlayerState.Gongwei);
                }

                // Testing FanObj1.activeSelf makes each pick-up spot usable once, because taking
                // the meal deactivates both the meal and the spot. The same holds for spots 2 and
                // 3.
                if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, JieFan1.position) <= SnapDistance && FanObj1.activeSelf)
                {
                    Player.SetPlayerTargetPos(JieFan1.position);
                    Player.SetPlayerState(PlayerState.DuanFan);
                    FanObj1.SetActive(false);
                    JieFan1.gameObject.SetActive(false);
                    isHasFan = true;
                }
                if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, JieFan2.position) <= SnapDistance && FanObj2.activeSelf)
                {
                    Player.SetPlayerTargetPos(JieFan2.position);
                    Player.SetPlayerState(PlayerState.DuanFan);
                    FanObj2.SetActive(false);
                    JieFan2.gameObject.SetActive(false);
                    isHasFan = true;
                }
                if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, JieFan3.position) <= SnapDistance && FanObj3.activeSelf)
                {
                    Player.SetPlayerTargetPos(JieFan3.position);
                    Player.SetPlayerState(PlayerState.DuanFan);
                    FanObj3.SetActive(false);
                    JieFan3.gameObject.SetActive(false);
                    isHasFan = true;
                }
                // Empty-handed at the microwave, the player can only eat a meal whose heat has
                // finished; otherwise nothing happens.
                if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, WeiBolu1.position) <= SnapDistance)
                {
                    if (isHasRefan)
                    {
                        if (isReFanWanCheng)
                        {
                            Player.SetPlayerTargetPos(WeiBolu1.position);
                            Player.SetPlayerState(PlayerState.ChiFan);
                            isChifan = true;
                            XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                            {
                                isReFanWanCheng = false;
                                isHasFan = false;
                                isChifan = false;
                                // Nothing is left heating after this meal, so isHasRefan goes back
                                // to false and the next meal must be put in afresh.
                                isHasRefan = false;
                                Player.SetPlayerState(PlayerState.Zhan);
                                PlayerFan.transform.localScale = Vector3.zero;
                                TaskIndex++;
                                XEvent.Call(EventID.GameLogic.Level5_GameTask, TaskIndex, EventID.GameLogic.Group);
                                if (TaskIndex >= MaxTaskIndex)
                                {
                                    XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
                                }
                            }, 2);
                        }
                    }

                }
            }
        }
    }
    /// <summary>
    /// Countdown callback; if the player is still within range of the microwave when the heat ends,
    /// eating starts by itself, and a meal in hand goes in to heat.
    /// </summary>
    private void WeiBoluOver(bool isok)
    {
        // When isok is false, every flag stays unchanged.
        if (isok)
        {
            Debug.Log("热饭完成");
            audioManager.PlaySound(Constant.Audio.Audio_weibolu);
            isReFanWanCheng = true;
            // A player out of range keeps the finished heat, and the next empty-handed release at
            // the microwave eats it.
            if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, WeiBolu1.position) <= SnapDistance)
            {
                // A meal in hand goes in to heat while the ready one is eaten, as on a release here.
                if (isHasFan)
                {
                    // isChifan makes the handler return at once if a meal is already being eaten.
                    JoyStickTouch(false);
                }
                else if (isHasRefan&& isReFanWanCheng)
                {
                    Player.SetPlayerTargetPos(WeiBolu1.position);
                    Player.SetPlayerState(PlayerState.ChiFan);
                    isChifan = true;
                    XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(() =>
                    {
                        isReFanWanCheng = false;
                        isHasFan = false;
                        isChifan = false;
                        isHasRefan = false;
                        Player.SetPlayerState(PlayerState.Zhan);
                        PlayerFan.transform.localScale = Vector3.zero;
                        TaskIndex++;
                        XEvent.Call(EventID.GameLogic.Level5_GameTask, TaskIndex, EventID.GameLogic.Group);
                        if (TaskIndex >= MaxTaskIndex)
                        {
                            XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
                        }
                    }, 2);
                }
            }
        }
    }
    public override void ContinueGame()
    {
        base.ContinueGame();
    }
    public override void StopGame()
    {
        base.StopGame();
        // The player and each of the three guards stop their per-frame updates.
        Player.Stop();
        npc1.OnStop();
        npc2.OnStop();
        npc3.OnStop();
    }
    public override void LogicDestroy()
    {
        Player.Destroy();
        npc1.OnDestroy();
        npc2.OnDestroy();
        npc3.OnDestroy();
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_CD");
        ui_cd = null;
        TouchUpEvent?.Unregister();
    }

    public void OpenTaskDialog(params object[] msgParams)
    {
        // Arguments pass straight through to the dialog. The callers here send a position and a
        // dialog number: 7 at start, 8 on pick-up and 9 on a catch.
        talkDialog.OnOpenUIMessage(msgParams);
    }
}
