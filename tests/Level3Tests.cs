using UnityEngine;
using Xunit;

public class Level3Tests
{
    internal static void Start()
    {
        Game.Boot();
        var map = new LevelMap(3);
        map.Spot("Level3_Gongwei", 0, 0);
        map.Spot("Level3_JieKaFei", 6, 0);
        map.Workers(2);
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
        EngineLoop.Run(55f);
        Assert.False(Play.Over);
        Assert.False(Play.Result(6f));
    }
}
