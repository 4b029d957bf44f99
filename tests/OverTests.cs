/*
 * Checks the game-over screen after a win and after a loss: which buttons and panels it shows,
 * what it saves to PlayerPrefs and where each button leads. Win plays level 2 to its desk with
 * HasLevelIndex set to 2; WaitForLevel waits for the level root by name and then checks that the
 * game data agrees.
 */
using DefaultNamespace;
using TinaX;
using TinaX.VFSKit.Internal;
using UnityEngine;
using Xunit;

public class OverTests
{
    static Transform Over => Game.Screen("ui_over").transform;

    static bool Shown(string part) => Game.Part("ui_over", part).gameObject.activeSelf;

    static void Win()
    {
        Level2Tests.Start(30, 30, 30, 40);
        // With HasLevelIndex at 2, winning level 2 stores HasGameLevel as 3.
        Play.Logic.GetGameData().HasLevelIndex = 2;
        var player2 = new GameObject("Player2");
        new GameObject("Model").AddComponent<Animator>().transform.SetParent(player2.transform);
        AssetTable.Put(Constant.Path.GetEffect("1", "Player2"), player2);
        Play.WalkTo(0, 6);
        Assert.True(Play.Result(2.5f));
        EngineLoop.Step();
    }

    static void WaitForLevel(int index)
    {
        Game.Until(() => GameObject.Find("Level" + index) != null, 5f);
        Assert.Equal(index, Play.Logic.GetGameData().LevelIndex);
    }

    [Fact]
    public void AWinShowsNextUnlocksALevelAndNextLoadsTheNextLevel()
    {
        Win();
        Assert.True(Shown("btn_1"));
        Assert.False(Shown("btn_2") || Shown("btn_3") || Shown("lose"));
        Assert.Equal(3, PlayerPrefs.GetInt("HasGameLevel"));
        Assert.True(Play.Posed("anim_player1_beikua1", Over));
        Assert.Equal(Constant.Layer.UILayerId, Over.GetComponentInChildren<Animator>().transform.parent.gameObject.layer);

        Play.Click("ui_over", "btn_1");
        EngineLoop.Step();
        Assert.Null(Game.Screen("ui_over"));
        WaitForLevel(3);
        // Going on to the next level does not raise the stored value again.
        Assert.Equal(3, PlayerPrefs.GetInt("HasGameLevel"));
    }

    [Fact]
    public void NextAfterTheLastLevelGoesBackToTheFirst()
    {
        Level8Tests.Start(30, 30, 30, 40);
        // Raising the game-over event with true forces a win on level 8 without playing it.
        XEvent.Call(EventID.GameLogic.Level_GameOver, true, EventID.GameLogic.Group);
        Assert.True(Play.Result(1f));
        Play.Click("ui_over", "btn_1");
        WaitForLevel(1);
    }

    [Fact]
    public void ALossShowsRetryWhichReplaysTheSameLevelAndTheAdButtonOnlyAsks()
    {
        Level2Tests.Start(6, 6, 6, -6);
        Play.WalkTo(6, 0);
        Assert.False(Play.CaughtThenResult(5f));
        Assert.True(Shown("btn_2") && Shown("btn_3") && Shown("lose"));
        Assert.False(Shown("btn_1") || Shown("win"));
        // A loss writes no HasGameLevel key at all.
        Assert.False(PlayerPrefs.HasKey("HasGameLevel"));

        Play.Click("ui_over", "btn_3");
        EngineLoop.Step();
        Assert.True(Game.Logged("callAndroid----------showAd 2"));
        // The ad button only logs its request and leaves ui_over open.
        Assert.NotNull(Game.Screen("ui_over"));

        PlayerControllerBase before = Play.Player;
        Play.Click("ui_over", "btn_2");
        // Retry shows up as a new player controller instance, still on level index 2.
        Game.Until(() => Play.Player != null && Play.Player != before, 5f);
        Assert.Equal(2, Play.Logic.GetGameData().LevelIndex);
    }

    [Fact]
    public void TheAdRewardGoesToTheNextLevel()
    {
        Win();
        // The ad reward closes ui_over and goes on to level 3, just as Next does.
        new GameObject("Reward").AddComponent<Over_fadaoju>().fadaoju();
        EngineLoop.Step();
        Assert.Null(Game.Screen("ui_over"));
        WaitForLevel(3);
    }
}
