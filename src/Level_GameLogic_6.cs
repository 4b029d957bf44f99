/*
 * Runs level 6. Init plays an opening sound, loads and instantiates the player prefab
 * asynchronously, adds the follow camera to the main camera and opens the talk dialog UI. When the
 * player arrives, it is placed at the start marker, the NPC controller is attached with path index
 * 1, and dialog 10 opens a second later. Joystick touches then switch the player between Move and
 * Zhan, and a release close to the NaiCha or Gongwei spot snaps the player onto it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using TinaX;
using TinaX.Core;
using TinaX.VFSKit;
using TinaX.UIKit;
using TinaX.XComponent;
using TinaX.Systems;

public class Level_GameLogic_6 : GameLevelLogicBase
{
    Level_6_NPCController_1 npc1;

    Level6_PlayerController Player;
    Level_CameraController_6 cameraController;

    AudioManager audioManager;

    IEventTicket TouchUpEvent;

    Transform StartPos;
    bool isTouch = false;

    Transform NaiChaTran;
    Transform GongweiTran;

    /// <summary>
    /// Release radius in units, measured ignoring height.
    /// </summary>
    int SnapDistance = 2;

    GameObject NaiChaObj;

    UI_TalkDialog talkDialog;

    void SetPlayer(Level6_PlayerController player)
    {
        Player = player;
        StartPos = GameObject.FindGameObjectWithTag("Level6_StartPos").transform;

        // Init(1) makes the NPC use the Level_6_Npc_1_Path markers.
        npc1 = GameObject.FindGameObjectWithTag("Level6_NPC_1").AddComponent<Level_6_NPCController_1>();
        npc1.Init(1);

        // The player is moved before the camera reads its position, so the camera offset is taken
        // at the start spot.
        Player.SetPlayerTargetPos(StartPos.position);
        Player.SetGameLogic(this);

        cameraController.SetPlayer(Player);

    }

    public void NPCZhuaren()
    {
        npc1.ZhuaRen();
    }

    public void Init(SetPlayerInit setPlayer)
    {
        audioManager = (AudioManager)XCore.GetMainInstance().GetService<IAudioManager>();
        audioManager.PlaySound(Constant.Audio.Audio_zhujue_yincha);
        TinaX.VFSKit.VFS.I.LoadAsync<GameObject>(Constant.Path.GetEffect("1", "Player"), (obj, err) =>
        {
            Level6_PlayerController _player = GameObject.Instantiate(obj).AddComponent<Level6_PlayerController>();
            _player.Init();
            // setPlayer receives the controller before SetPlayer runs; SetPlayer is where the NPC
            // is initialised and looks the player up through the game-logic service.
            setPlayer.Invoke(_player);
            SetPlayer(_player);
            XCore.MainInstance.GetService<ICoroutineManager>().WaitTimeDoAction(delegate
            {
                // The dialog opens 1 s after the player is loaded.
                OpenTaskDialog(_player.transform.position, 10);
            }, 1);
        });

        cameraController = Camera.main.gameObject.AddComponent<Level_CameraController_6>();
        cameraController.Init();

        TouchUpEvent = XEvent.Register(EventID.UI.JoyStickTouch, JoyStickTouch, EventID.UI.Group);

        NaiChaObj = GameObject.FindGameObjectWithTag("Level6_NaiCha");
        NaiChaTran = GameObject.FindGameObjectWithTag("Level6_JieNaicha").transform;
        GongweiTran = GameObject.FindGameObjectWithTag("Level6_Gongwei").transform;

        talkDialog = new UI_TalkDialog();
        XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_talkDialog", talkDialog);
    }

    public void JoyStickTouch(object param)
    {
        // The parameter is a bool: true on touch, false on release.
        isTouch = (bool)param;
        if (isTouch)
        {
            Player.SetPlayerState(PlayerState.Move);
        }
        else
        {
            Player.SetPlayerState(PlayerState.Zhan);

            // Both spot checks run in order, and after a NaiCha snap the Gongwei check measures
            // from the NaiCha marker. Example: a release 1.5 units from the Gongwei marker sets
            // Zhan, then Gongwei, whose timer in the player ends the level as a win 2 s later.
            if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, NaiChaTran.position) <= SnapDistance)
            {
                Player.SetPlayerTargetPos(NaiChaTran.position);
                Player.SetPlayerState(PlayerState.NaiCha);
                NaiChaObj.SetActive(false);
            }

            if (Utility.Math.Distance_IgnoreHeight(Player.transform.position, GongweiTran.position) <= SnapDistance)
            {
                audioManager.PlaySound(Constant.Audio.Audio_zhujue_shuang6);
                Player.SetPlayerTargetPos(GongweiTran.position);
                Player.SetPlayerState(PlayerState.Gongwei);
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
        Player.Stop();
        // This removes only the NPC's update and event registration; the NPC component itself
        // stays attached.
        npc1.OnDestroy();
    }

    public override void LogicDestroy()
    {
        Player.Destroy();
        TouchUpEvent?.Unregister();
    }

    /// <summary>
    /// Passes the parameters unchanged to the talk dialog, for example (player position, 10) from
    /// Init.
    /// </summary>
    public void OpenTaskDialog(params object[] msgParams)
    {
        talkDialog.OnOpenUIMessage(msgParams);
    }
}
