/*
 * Checks the level select's lock images against the unlocked level, and that the unlocked level
 * survives a restart. Lock returns a level button's first child, which the checks treat as that
 * button's lock image.
 */
using UnityEngine;
using Xunit;

public class SelectTests
{
    static Transform Lock(int level) => Game.Part("ui_SelectLevel", "btn_level" + level).GetChild(0);

    [Fact]
    public void LevelSelectLocksTheLevelsAboveTheUnlockedOneAndLoadsAnUnlockedOne()
    {
        Level2Tests.Start(30, 30, 30, 40);
        Play.Logic.GetGameData().HasLevelIndex = 2;
        Game.Until(() => Game.Screen("ui_Main") != null);
        Play.Click("ui_Main", "btn_2");
        Game.Until(() => Game.Screen("ui_SelectLevel") != null);
        for (int i = 1; i <= 8; i++)
            Assert.Equal(i > 2, Lock(i).gameObject.activeSelf);

        // A locked level leaves the screen open and the level index unchanged.
        Play.Click("ui_SelectLevel", "btn_level3");
        EngineLoop.Step();
        Assert.NotNull(Game.Screen("ui_SelectLevel"));
        Assert.Equal(2, Play.Logic.GetGameData().LevelIndex);

        Play.Click("ui_SelectLevel", "btn_level1");
        Game.Until(() => GameObject.Find("Level1") != null, 5f);
        Assert.Equal(1, Play.Logic.GetGameData().LevelIndex);
        Assert.Null(Game.Screen("ui_SelectLevel"));
        Assert.False(Game.Logged("UIKit: open ui_over"));
    }

    [Fact]
    public void AFinishedLevelIsReadBackOnTheNextStart()
    {
        Level2Tests.Start(30, 30, 30, 40);
        // Winning an earlier level again unlocks nothing new.
        Play.Logic.GetGameData().HasLevelIndex = 5;
        Play.WalkTo(0, 6);
        Assert.True(Play.Result(2.5f));

        // With freshPrefs false the saved data is kept, so the value read back is the 5 set before
        // the win.
        Game.Boot(freshPrefs: false);
        Game.Until(() => Play.Logic?.GetGameData() != null);
        Assert.Equal(5, Play.Logic.GetGameData().HasLevelIndex);
    }
}
