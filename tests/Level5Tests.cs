using System.Collections.Generic;
using TinaX;
using UnityEngine;
using Xunit;

public class Level5Tests
{
    static void Start(params float[] npcPath)
    {
        Game.Boot();
        var map = new LevelMap(5);
        map.Spot("Level5_StartPos", 0, 0);
        map.Spot("Level5_Gongwei", -6, 6);
        map.Spot("Level5_WeiBolu1", 0, 6);
        map.Spot("Level5_JieFan1", 6, 0);
        map.Spot("Level5_JieFan2", -6, 0);
        map.Spot("Level5_JieFan3", 0, -6);
        for (int i = 1; i <= 3; i++)
            map.Spot("Level5_Fan" + i, 20 + i, 20);
        map.Workers(3, npcPath);
        Play.Start(map, 5);
    }

    /// <summary>The level with its workers far off, the tasks it reports counted, and the first meal carried into the microwave.</summary>
    static List<object> FirstMealHeating()
    {
        Start(30, 30, 30, 40);
        var tasks = new List<object>();
        XEvent.Register(EventID.GameLogic.Level5_GameTask, tasks.Add, EventID.GameLogic.Group);
        Play.WalkTo(6, 0);
        Play.WalkTo(0, 6);
        return tasks;
    }

    [Fact]
    public void ThreeMealsPickedUpHeatedAndEatenWin()
    {
        List<object> tasks = FirstMealHeating();
        // While the first meal heats, the second is fetched and carried back once it is ready:
        // the player eats the first and the second goes in to heat.
        Play.WalkTo(-6, 0);
        EngineLoop.Run(2f);
        Play.WalkTo(0, 6);
        Assert.True(Play.Posed("anim_player1_chi"));
        EngineLoop.Run(5.5f);
        Play.WalkTo(0, -6);
        Play.WalkTo(0, 6);
        Assert.False(Play.Over);
        EngineLoop.Run(5.5f);
        Assert.True(Play.Result(0.5f));
        Assert.Equal(new object[] { 1, 2, 3 }, tasks);
    }

    [Fact]
    public void AMealCarriedInBeforeTheHeatEndsGoesInToHeat()
    {
        List<object> tasks = FirstMealHeating();
        // The second meal reaches the microwave before the first is heated: the player waits there.
        Play.WalkTo(-6, 0);
        Play.WalkTo(0, 6);
        EngineLoop.Run(5.5f);
        Play.WalkTo(0, -6);
        Play.WalkTo(0, 6);
        EngineLoop.Run(5.5f);
        Assert.True(Play.Result(0.5f));
        Assert.Equal(new object[] { 1, 2, 3 }, tasks);
    }

    [Fact]
    public void ACoworkerCatchesThePlayerAwayFromTheDesk()
    {
        Start(6, 6, 6, -6);
        Play.WalkTo(6, 0);
        Assert.False(Play.CaughtThenResult(5f));
    }
}
