/*
 * Builds level 4 with two stall triggers, two units wide, at (6,0) and (6,6) and a boss patrolling
 * at x=14, then checks that moving between stalls wins and that staying in one sends the boss.
 */
using UnityEngine;
using Xunit;

public class Level4Tests
{
    internal static void Start()
    {
        Game.Boot();
        var map = new LevelMap(4);
        map.Spot("Level4_StartPos", 0, 0);
        map.Patrol("Level4_NPC_1", "Level_4_Npc_1_Path", 14, 0, 14, 6);
        map.Path("WCPath", 6, 0, 6, 6);
        Transform stalls = map.Child("WC", 0, 0).transform;
        map.Trigger("Stall1", "Level4_WCCollider", 6, 0, 2, stalls);
        map.Trigger("Stall2", "Level4_WCCollider", 6, 6, 2, stalls);
        Play.Start(map, 4);
    }

    [Fact]
    public void ChangingStallsBeforeEightSecondsForThirtySecondsWins()
    {
        Start();
        Play.OpenHud();
        Assert.True(Game.Logged("UIKit: open ui_CD"));
        Play.WalkTo(6, 0);
        for (int i = 0; i < 5 && !Play.Over; i++)
        {
            EngineLoop.Run(6.5f);
            // Each pass stays 6.5 s, under eight, then walks to the other stall; five passes cover
            // more than 30 s.
            Play.WalkTo(6, i % 2 == 0 ? 6 : 0);
        }
        Assert.True(Play.Result(8f));
    }

    [Fact]
    public void EightSecondsInOneStallSendsTheBossWhoCatchesThePlayer()
    {
        Start();
        Play.OpenHud();
        AudioSource sounds = GameObject.Find("SoundSource").GetComponent<AudioSource>();
        Play.WalkTo(6, 0);
        // The countdown sound starts once, at three seconds in the stall.
        Game.Until(() => sounds.clip.name == Constant.Audio.Audio_daojishi2, 4f);
        // Clearing the clip shows whether the countdown sound starts again; half a second later it
        // has not.
        sounds.clip = null;
        EngineLoop.Run(0.5f);
        Assert.Null(sounds.clip);
        Game.Until(() => Game.Logged("开始抓人"), 5f);
        Transform boss = GameObject.FindGameObjectWithTag("Level4_NPC_1").transform;
        Vector3 from = boss.position;
        EngineLoop.Run(0.25f);
        // The boss covers 7 × 0.25 = 1.75 units in a quarter second, a speed of 7 units per
        // second.
        Assert.Equal(7f * 0.25f, Vector3.Distance(from, boss.position), 0.05f);
        Assert.False(Play.Over);
        Assert.False(Play.Result(15f));
    }
}
