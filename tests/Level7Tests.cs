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
        for (int i = 2; i <= 3; i++)
        {
            map.Patrol("Level7_NPC_" + i, "Level_7_Npc_" + i + "_Path", 30 + i * 10, 30, 30 + i * 10, 40);
        }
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
        Play.WalkTo(12, 0);
        Assert.True(doors.GetCurrentAnimatorStateInfo(0).IsName("SO_Wall_Elevator_Guan"));
        Assert.True(Play.Result(2.5f));
    }

    [Fact]
    public void CaughtByTheBossLoses()
    {
        Start();
        Assert.False(Play.CaughtThenResult(6f));
    }
}
