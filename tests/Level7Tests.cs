/*
 * Builds level 7 with the boss standing at (-12,0) and an elevator with Open and Close triggers at
 * x=6 and x=12, and opens the HUD, then checks a win by entering the closing elevator and a loss
 * to the boss.
 */
using UnityEngine;
using Xunit;

public class Level7Tests
{
    static Animator Start()
    {
        Game.Boot();
        var map = new LevelMap(7);
        map.Spot("Level7_Gongwei", 0, 0);
        map.Spot("Level7_NPC_1_StartPos", -12, 0);
        map.Npc("Level7_NPC_1", -12, 0);
        map.Patrol("Level7_NPC_2", "Level_7_Npc_2_Path", 50, 30, 50, 40);
        // Colleague 3 patrols past the elevator.
        map.Patrol("Level7_NPC_3", "Level_7_Npc_3_Path", 12, 20, 12, -20);
        map.Spot("Level2_Dianti", 9, 3).AddComponent<Animator>();
        map.Trigger("Open", "Untagged", 6, 0, 2).AddComponent<DiantiKai>();
        map.Trigger("Close", "Untagged", 12, 0, 2).AddComponent<DiantiGuan>();
        Play.Start(map, 7);
        Play.OpenHud();
        return GameObject.FindGameObjectWithTag("Level2_Dianti").GetComponent<Animator>();
    }

    [Fact]
    public void EnteringTheClosingElevatorWins()
    {
        Animator doors = Start();
        // Walking along z=0 the player crosses the Open trigger at x=6 before reaching Close at
        // x=12.
        Play.WalkTo(12, 0);
        Assert.True(doors.GetCurrentAnimatorStateInfo(0).IsName("SO_Wall_Elevator_Guan"));
        Assert.True(Play.Result(2.5f));
        EngineLoop.Run(6f);
        // The level-end line is logged once, and not again in the six seconds after.
        Assert.Single(Game.Log, l => l.Contains("当前关卡结束"));
    }

    [Fact]
    public void CaughtByTheBossLoses()
    {
        Start();
        Assert.False(Play.CaughtThenResult(6f));
    }
}
