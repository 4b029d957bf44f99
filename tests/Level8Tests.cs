/*
 * Builds level 8 with two WiFi triggers at (6,0) and (-6,0), then checks a win by staying in
 * whichever one is on and a loss to a supervisor whose path crosses (-6,0).
 */
using UnityEngine;
using Xunit;

public class Level8Tests
{
    internal static GameObject[] Start(params float[] npcPath)
    {
        Game.Boot();
        var map = new LevelMap(8);
        map.Spot("Level8_Gongwei", 0, 0);
        map.Trigger("WiFi_1", "Level8_Wifi", 6, 0, 3);
        map.Trigger("WiFi_2", "Level8_Wifi", -6, 0, 3);
        map.Workers(2, npcPath);
        Play.Start(map, 8);
        GameObject level = GameObject.Find("Level8");
        return new[] { level.FindChild("WiFi_1"), level.FindChild("WiFi_2") };
    }

    [Fact]
    public void PlayingInTheWifiThatIsOnForSixtySecondsWins()
    {
        GameObject[] wifi = Start(30, 30, 30, 40);
        Play.OpenHud();
        for (int i = 0; i < 10 && !Play.Over; i++)
        {
            // The first WiFi is chosen if both are on; the wait ends when it goes off, within 11
            // s, and the loop then moves the player to the other.
            GameObject on = wifi[0].activeSelf ? wifi[0] : wifi[1];
            Play.WalkTo(on.transform.position.x, 0);
            Game.Until(() => !on.activeSelf || Play.Over, 11f);
        }
        Assert.True(Play.Result(1f));
    }

    [Fact]
    public void ASupervisorCatchesThePlayerAwayFromTheDesk()
    {
        Start(-6, 6, -6, -6);
        Play.WalkTo(-6, 0);
        Assert.False(Play.CaughtThenResult(5f));
    }
}
