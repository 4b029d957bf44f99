/*
 * Builds level 2 with four tagged spots and three workers, then checks a win at the desk and a
 * loss when caught away from it.
 */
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
        map.Workers(3, npcPath);
        Play.Start(map, 2);
    }

    [Fact]
    public void ReleasedAtTheDeskWinsTwoSecondsLater()
    {
        Start(30, 30, 30, 40);
        Play.WalkTo(0, 6);
        // 1.8 s at the desk is not yet over; the win follows within half a second.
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
