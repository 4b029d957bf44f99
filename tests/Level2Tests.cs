using UnityEngine;
using Xunit;

public class Level2Tests
{
    internal static void Start(params float[] npcPath)
    {
        Game.Boot();
        var map = new LevelMap(2);
        map.Spot("Level2_StartPos", 0, 0);
        map.Spot("Level2_Gongwei", 0, 6);
        map.Spot("Level2_Yinshui", 0, -6);
        map.Spot("Level2_Yinshuiji", 0, -7);
        for (int i = 1; i <= 3; i++)
        {
            float[] way = i == 1 ? npcPath : new float[] { 40 + i * 10, 40, 40 + i * 10, 50 };
            map.Patrol("Level2_NPC_" + i, "Level_2_Npc_" + i + "_Path", way);
        }
        Play.Start(map, 2);
    }

    [Fact]
    public void ReleasedAtTheDeskWinsTwoSecondsLater()
    {
        Start(30, 30, 30, 40);
        Play.WalkTo(0, 6);
        EngineLoop.Run(1.8f);
        Assert.False(Play.Over);
        Assert.True(Play.Result(0.5f));
    }

    [Fact]
    public void CaughtAwayFromTheDeskLoses()
    {
        Start(6, 6, 6, -6);
        Play.WalkTo(6, 0);
        Assert.False(Play.CaughtThenResult(5f));
    }
}
