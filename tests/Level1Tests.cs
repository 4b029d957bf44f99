/*
 * Builds a small level 1 with four tagged spots and one patrolling worker, then checks a win by
 * chatting and a loss by being caught.
 */
using UnityEngine;
using Xunit;

public class Level1Tests
{
    internal static void Start(params float[] npcPath)
    {
        Game.Boot();
        var map = new LevelMap(1);
        map.Spot("Level1_Gongwei", 0, 0);
        map.Spot("Level1_Yinshui", 0, -6);
        map.Spot("Level1_LiaoTian", 0, 6);
        map.Spot("Level1_qiantai", 0, 8).AddComponent<Animator>();
        map.Patrol("Level1_NPC", "Level_1_NpcPath", npcPath);
        Play.Start(map, 1);
    }

    [Fact]
    public void ChattingAtTheReceptionForThirtySecondsWins()
    {
        Start(30, 30, 30, 40);
        Play.OpenHud();
        Play.WalkTo(0, 6);
        EngineLoop.Run(28f);
        Assert.False(Play.Over);
        Assert.True(Play.Result(3f));
        Assert.True(Game.Logged("UIKit: open ui_talkDialog"));
    }

    [Fact]
    public void CaughtInTheOpenLosesTwoSecondsLater()
    {
        // The worker's path from (6,6) to (6,-6) crosses (6,0), where the player stops.
        Start(6, 6, 6, -6);
        Play.WalkTo(6, 0);
        Assert.False(Play.CaughtThenResult(5f));
    }
}
