/*
 * Boots a fresh world and follows the game's state machine through its screens and scenes, judging
 * each step by the collected log, the objects found by name and the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootFlowTests
{
    [Fact]
    public void StartReachesPlayGameThroughLoadAndLoading()
    {
        Game.Boot();
        // Reaching ui_Main means both loading screens must already have opened and closed.
        Game.Until(() => Game.Screen("ui_Main") != null);

        Assert.True(Game.Logged("UIKit: open ui_Load"));
        Assert.True(Game.Logged("UIKit: close ui_Load"));
        Assert.True(Game.Logged("UIKit: open ui_Loading"));
        Assert.True(Game.Logged("UIKit: close ui_Loading"));
        GameObject level = GameObject.Find("Level1");
        Assert.NotNull(level);
        Assert.Equal("App.Map", level.scene.name);
        Assert.Equal("App.Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UpdateStateShowsCoverThenPreLoadAndLoginLeadToMainMenu()
    {
        Game.Boot();
        Game.Until(() => Game.Logged("UIKit: open ui_Load"));
        Game.Service<IFsmGameManager>().ChangeState("Update");
        Game.Until(() => SceneManager.GetActiveScene().name == "App.Update");
        EngineLoop.Step();

        Assert.True(Game.Logged("UIKit: open ui_Cover"));
        // One step into App.Update the cover has been opened but is no longer found by name.
        Assert.Null(Game.Screen("ui_Cover"));
        Game.Until(() => SceneManager.GetActiveScene().name == "App.MainMenu");
    }

    [Fact]
    public void UnknownStateNameLogsItsError()
    {
        Game.Boot();
        EngineLoop.Step();
        // An unknown name makes ChangeState throw NullReferenceException, once an error containing
        // the name has reached the log.
        Assert.Throws<System.NullReferenceException>(() => Game.Service<IFsmGameManager>().ChangeState("Nowhere"));
        Assert.True(Game.Logged("Nowhere"));
    }
}
