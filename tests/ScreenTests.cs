/*
 * Drives the menu, task and HUD screens through clicks after a level start. Each test checks which
 * screens open or close, the log lines and events they cause, and the player and level state they
 * leave behind. Game.Until waits on the UI kit, since screens open asynchronously.
 */
using TinaX;
using TinaX.UIKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void MainMenuPlaysSelectsAndMutes()
    {
        Level2Tests.Start(30, 30, 30, 40);
        Game.Until(() => Game.Screen("ui_Main") != null);
        AudioSource music = GameObject.Find("BGSource").GetComponent<AudioSource>();
        AudioSource sounds = GameObject.Find("SoundSource").GetComponent<AudioSource>();
        Toggle audio = Game.Part("ui_Main", "toggle_audio").GetComponent<Toggle>();
        // The toggle sets both the music and sound volume, 0 when off and 1 when on.
        audio.isOn = false;
        Assert.Equal(0, music.volume);
        Assert.Equal(0, sounds.volume);
        audio.isOn = true;
        Assert.Equal(1, music.volume);
        Assert.Equal(1, sounds.volume);
        Play.Click("ui_Main", "yinSiBtn");
        Assert.True(Game.Logged("callAndroid----------BtnSwitch 0"));

        Play.Click("ui_Main", "btn_2");
        Game.Until(() => Game.Screen("ui_SelectLevel") != null);
        // Opening the level select closes the main menu, and btn_1 does the same when opening the
        // task screen.
        Assert.Null(Game.Screen("ui_Main"));

        Game.Service<IUIKit>().OpenUIAsync("ui_Main", new UI_Main(), false);
        Game.Until(() => Game.Screen("ui_Main") != null);
        Play.Click("ui_Main", "btn_1");
        Game.Until(() => Game.Screen("ui_Task") != null);
        Assert.Null(Game.Screen("ui_Main"));
    }

    [Fact]
    public void MainMenuOpenedPausedContinuesTheLevel()
    {
        Level2Tests.Start(30, 30, 30, 40);
        PlayerControllerBase before = Play.Player;
        Game.Until(() => Game.Screen("ui_Main") != null);
        Game.Service<IUIKit>().CloseUI("ui_Main");
        // With true as the third argument, btn_1 is expected to restart the level: a new player
        // appears, no task or over screen opens, and the level index stays 2.
        Game.Service<IUIKit>().OpenUIAsync("ui_Main", new UI_Main(), true);
        EngineLoop.Step();
        Play.Click("ui_Main", "btn_1");
        Game.Until(() => Play.Player != null && Play.Player != before, 5f);
        Assert.False(Game.Logged("UIKit: open ui_Task"));
        Assert.False(Game.Logged("UIKit: open ui_over"));
        Assert.Equal(2, Play.Logic.GetGameData().LevelIndex);
    }

    [Fact]
    public void TaskScreenShowsTheCurrentLevelsGoalOnly()
    {
        Level3Tests.Start();
        Game.Until(() => Game.Screen("ui_Main") != null);
        Play.Click("ui_Main", "btn_1");
        Game.Until(() => Game.Screen("ui_Task") != null);
        Assert.True(Game.Part("ui_Task", "img_3").gameObject.activeSelf);
        Transform task = Game.Screen("ui_Task").transform;
        Play.Click("ui_Task", "btn_close");
        // After closing, every goal image is hidden before the game screen takes over.
        for (int i = 1; i <= 8; i++)
            Assert.False(task.Find("img_" + i).gameObject.activeSelf);
        Game.Until(() => Game.Screen("ui_Game") != null);
        Assert.Null(Game.Screen("ui_Task"));
    }

    [Fact]
    public void HudShowsTheTitleOpensTheJoystickAndReturnContinues()
    {
        Level4Tests.Start();
        bool entered = false;
        // The handler is registered before the HUD opens, since the enter event fires during
        // opening.
        XEvent.Register(EventID.GameLogic.Level4_GameEnter, p => entered = true, EventID.GameLogic.Group);
        Play.OpenHud();
        Assert.True(entered);
        Assert.Equal(Constant.Title.level4, Game.Part("ui_Game", "txt_game").GetComponent<Text>().text);
        Assert.False(Game.Part("ui_Game", "bg").gameObject.activeSelf);

        PlayerControllerBase before = Play.Player;
        Play.Click("ui_Game", "btn_return");
        // One step closes both the joystick and game screens, and the new player then comes
        // without an over screen.
        EngineLoop.Step();
        Assert.Null(Game.Screen("ui_JoyStick"));
        Assert.Null(Game.Screen("ui_Game"));
        Game.Until(() => Play.Player != null && Play.Player != before, 5f);
        Assert.False(Game.Logged("UIKit: open ui_over"));
    }
}
