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
        {
            map.Spot("Level5_Fan" + i, 20 + i, 20);
            float[] way = i == 1 ? npcPath : new float[] { 40 + i * 10, 40, 40 + i * 10, 50 };
            map.Patrol("Level5_NPC_" + i, "Level_5_Npc_" + i + "_Path", way);
        }
        Play.Start(map, 5);
    }

    [Fact]
    public void ThreeMealsPickedUpHeatedAndEatenWin()
    {
        Start(30, 30, 30, 40);
        float[] meals = { 6, 0, -6, 0, 0, -6 };
        for (int i = 0; i < 3; i++)
        {
            Play.WalkTo(meals[2 * i], meals[2 * i + 1]);
            Play.WalkTo(0, 6);
            Assert.False(Play.Over);
            EngineLoop.Run(5.5f);
        }
        Assert.True(Play.Result(0.5f));
    }

    [Fact]
    public void ACoworkerCatchesThePlayerAwayFromTheDesk()
    {
        Start(6, 6, 6, -6);
        Play.WalkTo(6, 0);
        Assert.False(Play.CaughtThenResult(5f));
    }
}
