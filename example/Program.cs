// Does what Unity's player does at start, and no more: it calls the [RuntimeInitializeOnLoadMethod]
// methods, loads the first scene, App.Startup (a blank scene: its file is not here), puts an
// AppStartup on a new GameObject in it as that scene would, and runs the player loop for the
// seconds of game time given on the command line (10 by default).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;

foreach (MethodInfo method in typeof(AppStartup).Assembly.GetTypes()
    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
    .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null))
{
    method.Invoke(null, null);
}
SceneManager.LoadScene("App.Startup");
new GameObject("AppStartup").AddComponent<AppStartup>();
EngineLoop.Run(seconds);
