// Test helpers: starts the game as the host does, in a fresh world, and reads what it logged and
// which screens are open.
using System.Collections.Generic;
using System.Linq;
using TinaX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static readonly List<string> Log = new List<string>();

    /// <summary>A fresh world with the host's start: OnGameStart, App.Startup and its AppStartup.</summary>
    public static void Boot(bool freshPrefs = true)
    {
        if (freshPrefs)
            StubWorld.Reset();
        else
            StubWorld.Restart();
        Log.Clear();
        Application.logMessageReceived += (message, stack, type) => Log.Add(message);
        AppStartup.OnGameStart();
        SceneManager.LoadScene("App.Startup");
        new GameObject("AppStartup").AddComponent<AppStartup>();
    }

    public static T Service<T>() => XCore.GetMainInstance().GetService<T>();

    public static GameObject Screen(string name) => GameObject.Find(name);

    public static Transform Part(string screen, string part) => Screen(screen).transform.Find(part);

    public static bool Logged(string text) => Log.Any(l => l.Contains(text));

    public static void Until(System.Func<bool> condition, float maxSeconds = 10f) =>
        Assert.True(EngineLoop.RunUntil(condition, maxSeconds), "the game did not get there in time");
}
