/*
 * Builds level 3 with two tagged spots and two workers, who patrol far off unless a path is given,
 * then checks a coffee win, a loss when the countdown runs out, and a boss who follows a player
 * breaking free of a catch.
 */
using TinaX;
using UnityEngine;
using Xunit;

public class Level3Tests
{
    internal static void Start(float[] npcPath = null)
    {
        Game.Boot();
        var map = new LevelMap(3);
        map.Spot("Level3_Gongwei", 0, 0);
        map.Spot("Level3_JieKaFei", 6, 0);
        map.Workers(2, npcPath);
        Play.Start(map, 3);
    }

    [Fact]
    public void CoffeeBroughtToTheDeskWins()
    {
        Start();
        Play.WalkTo(6, 0);
        Play.WalkTo(0, 0);
        Assert.True(Play.Result(2.5f));
    }

    [Fact]
    public void TheCountDownRunningOutLoses()
    {
        Start();
        Play.OpenHud();
        // 55 s leaves the level still running; the loss comes within the next 6 s.
        EngineLoop.Run(55f);
        Assert.False(Play.Over);
        Assert.False(Play.Result(6f));
    }

    [Fact]
    public void ABossWhoseCatchIsLeftEarlyFollowsThePlayer()
    {
        // A one-point path parks the boss at (-6,6), two units from where the player stops at
        // (-6,4).
        Start(new float[] { -6, 6 });
        Transform boss = GameObject.FindGameObjectWithTag("Level3_NPC_1").transform;
        Play.WalkTo(-6, 4);
        Vector3 caughtAt = boss.position;
        // Each tap of the stick, away from the boss, moves the caught player one frame further.
        Vector3 away = (Play.Player.transform.position - caughtAt).normalized;
        for (int i = 0; i < 40; i++)
        {
            XEvent.Call(EventID.UI.JoyStickTouch, true, EventID.UI.Group);
            Play.Player.SetJoyStickPos(Play.Stick(away));
            EngineLoop.Step();
            XEvent.Call(EventID.UI.JoyStickTouch, false, EventID.UI.Group);
            EngineLoop.Step();
        }
        Assert.NotEqual(caughtAt, boss.position);
    }
}
