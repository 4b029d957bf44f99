// For tests and the host: puts the stand-ins back to a fresh world (objects, scenes, services,
// events, timers, loads, screens, tweens and prefs), or restarts the program keeping the prefs.
using System.IO;
using DG.Tweening;
using TinaX;
using TinaX.UIKit;
using TinaX.VFSKit;
using UnityEngine;

public static class StubWorld
{
    /// <summary>A fresh world whose PlayerPrefs live in a folder of their own under the temp folder, empty.</summary>
    public static void Reset()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "office-game-tests");
        Restart();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>As when the program quits and starts again: everything goes but what PlayerPrefs wrote.</summary>
    public static void Restart()
    {
        EngineLoop.Reset();
        XCore.ResetMain();
        XEvent.handlers.Clear();
        TimeMachine.Reset();
        VFS.Reset();
        UIManager.Reset();
        DOTween.KillAll();
        Application.ResetLogListeners();
        PlayerPrefs.Reload();
    }
}
