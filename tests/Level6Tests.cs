/*
 * Builds level 6 with a milk tea pickup, a desk, a camera trigger at (-6,0) and one distant
 * colleague, then checks a win with the milk tea delivered and a loss after walking into the
 * camera's trigger.
 */
using UnityEngine;
using Xunit;

public class Level6Tests
{
    static void Start()
    {
        Game.Boot();
        var map = new LevelMap(6);
        map.Spot("Level6_StartPos", 0, 0);
        map.Spot("Level6_JieNaicha", 0, 6);
        map.Spot("Level6_NaiCha", 0, 7);
        map.Spot("Level6_Gongwei", 6, 6);
        map.Trigger("Camera", "Level6_Shexiangji", -6, 0, 2).AddComponent<Animator>();
        map.Patrol("Level6_NPC_1", "Level_6_Npc_1_Path", 20, 20, 20, 30);
        Play.Start(map, 6);
    }

    [Fact]
    public void MilkTeaBroughtToTheDeskWins()
    {
        Start();
        Play.WalkTo(0, 6);
        // After the pickup the milk tea object is no longer found by its tag.
        Assert.False(GameObject.FindGameObjectWithTag("Level6_NaiCha"));
        Play.WalkTo(6, 6);
        Assert.True(Play.Result(2.5f));
    }

    [Fact]
    public void TheCameraSendsTheColleagueWhoCatchesThePlayer()
    {
        Start();
        Play.WalkTo(-6, 0);
        Assert.False(Play.CaughtThenResult(15f));
    }
}
