// Stand-in for BepInEx, the mod loader that hosts the plug-in: only the members the plug-in calls.
// It draws and plays nothing.
using System;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute { public BepInPlugin(string guid, string name, string version) { } }

    public class ManualLogSource { public void LogInfo(object data) => Console.WriteLine(data); }

    public static class Paths { public static string PluginPath; }

    public class BaseUnityPlugin : MonoBehaviour { protected ManualLogSource Logger = new ManualLogSource(); }
}
