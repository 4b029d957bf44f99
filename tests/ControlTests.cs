/*
 * Checks the touch controls and small HUD screens by what they show: the joystick's handle, touch
 * events and the player's heading and movement, the arrow kept over the player, the talk bubble
 * typing its line, and the countdown's text and callback. Most tests start level 1 with its worker
 * patrolling far off.
 */
using System.Collections.Generic;
using TinaX;
using TinaX.UIKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlTests
{
    [Fact]
    public void JoystickHandsThePlayerTheClampedDragAndZeroOnRelease()
    {
        Level1Tests.Start(30, 30, 30, 40);
        Play.OpenHud();
        var touches = new List<object>();
        XEvent.Register(EventID.UI.JoyStickTouch, touches.Add, EventID.UI.Group);
        RectTransform handle = (RectTransform)Game.Part("ui_JoyStick", "handle");
        Transform player = Play.Player.transform;

        Input.PressMouse(new Vector3(500, 400));
        EngineLoop.Run(0.2f);
        Assert.Equal(new List<object> { true }, touches);
        Assert.True(handle.anchoredPosition == Vector2.zero);
        Assert.True(player.forward == Vector3.back);

        Input.MoveMouse(new Vector3(600, 400));
        EngineLoop.Run(0.2f);
        // A 100-pixel drag to the right is clamped to 50, so the handle stops at (50,0).
        Assert.True(handle.anchoredPosition == new Vector2(50, 0));
        // Stick (1,0) on level 1 maps to world +z, as in the default case of Play.Stick, so the
        // player turns to face forward.
        Assert.True(player.forward == Vector3.forward);

        Input.ReleaseMouse();
        EngineLoop.Step();
        Assert.Equal(new List<object> { true, false }, touches);
        Assert.True(handle.anchoredPosition == Vector2.zero);
        Vector3 stopped = player.position;
        EngineLoop.Run(0.2f);
        Assert.True(player.position == stopped);
    }

    [Fact]
    public void ArrowKeepsOverThePlayersScreenPoint()
    {
        Level1Tests.Start(30, 30, 30, 40);
        // The camera controller is switched off so the player's screen point depends only on where
        // the player walks.
        Camera.main.GetComponent<Level_CameraController_1>().enabled = false;
        Transform arrow = Game.Part("ui_Arrows", "go_JianTou");
        Vector3 before = arrow.localPosition;
        Play.WalkTo(0, 6);
        EngineLoop.Step();
        Vector3 screen = Camera.main.WorldToScreenPoint(Play.Player.transform.position);
        // The arrow sits at the screen point shifted by (-30,+200); UI units equal screen pixels
        // in this world.
        Assert.True(arrow.localPosition == new Vector3(screen.x - 30, screen.y + 200, 0));
        Assert.True(arrow.localPosition != before);
    }

    [Fact]
    public void TalkBubbleTypesTheLineForTheIndexThenHides()
    {
        Level1Tests.Start(30, 30, 30, 40);
        Transform dialog = Game.Part("ui_talkDialog", "dialog");
        Text txt = Game.Part("ui_talkDialog", "txt").GetComponent<Text>();
        EngineLoop.Run(2.6f);
        Assert.Equal("好想跟前台小美聊天啊！", txt.text);

        var level = (Level_GameLogic_1)Play.Logic.GetGameLevelLogicBase();
        level.OpenTaskDialog(Vector3.zero, 4);
        EngineLoop.Run(1f);
        Assert.True(dialog.gameObject.activeSelf);
        // One second in, the bubble shows but the line is still being typed.
        Assert.NotEqual("人到中年不得已....", txt.text);
        EngineLoop.Run(0.55f);
        Assert.Equal("人到中年不得已....", txt.text);
        Assert.False(dialog.gameObject.activeSelf);

        // Index 14 types no line: 1.55 s later the text is empty and the bubble hidden.
        level.OpenTaskDialog(Vector3.zero, 14);
        EngineLoop.Run(1.55f);
        Assert.Equal("", txt.text);
        Assert.False(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void CountdownShowsWholeSecondsThenHidesAndCallsBack()
    {
        Game.Boot();
        EngineLoop.Step();
        var cd = new UI_CD();
        Game.Service<IUIKit>().OpenUIAsync("ui_CD", cd);
        EngineLoop.Step();
        var results = new List<bool>();
        cd.OnOpenUIMessage(2.5f, results.Add);
        Transform bank = Game.Part("ui_CD", "bank");
        Text time = Game.Part("ui_CD", "txt_time").GetComponent<Text>();
        EngineLoop.Step();
        // 2.5 s left shows as 2, rounded down to whole seconds; one second later 1.5 s left shows
        // as 1.
        Assert.Equal("2", time.text);
        EngineLoop.Run(1f);
        Assert.Equal("1", time.text);
        Assert.True(bank.gameObject.activeSelf);
        EngineLoop.Run(1.6f);
        Assert.Equal(new List<bool> { true }, results);
        Assert.False(bank.gameObject.activeSelf);

        cd.OnOpenUIMessage(1f, results.Add);
        // OnDisable stops the new 1 s countdown, and re-enabling update does not bring its
        // callback back.
        cd.OnDisable();
        cd.EnableUpdate();
        EngineLoop.Run(1.5f);
        Assert.Single(results);
    }
}
