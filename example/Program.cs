// The host: loads the plug-in as BepInEx does, then for each distance typed, presses G there
// and runs a second of frames.
using System;
using System.Globalization;
using System.Linq;
using BepInEx;
using JBLMod;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Paths.PluginPath = args[0];
        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
        Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
        Transform speaker = GameObject.Find("JBL Speaker").transform;
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Camera.main.transform.position = speaker.position + new Vector3(float.Parse(line), 0, 0);
            Input.pressed = KeyCode.G;
            for (int frame = 0; frame < 60; frame++) PlayerLoop.Frame(1 / 60f);
            Console.WriteLine($"[{GUI.labels.LastOrDefault()}] {speaker.localScale.x:0.0}");
        }
    }
}
