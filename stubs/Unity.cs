// Stand-in for the Unity engine: only what the mod calls. It draws and plays nothing;
// PlayerLoop.Frame runs a frame, GUI.labels keeps the frame's text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public enum KeyCode { G = 103 }
    public enum FFTWindow { Rectangular }
    public enum FontStyle { Bold = 1 }
    public enum TextAnchor { MiddleCenter = 4 }
    public enum PrimitiveType { Cube = 3 }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt(Math.Pow(a.x - b.x, 2) + Math.Pow(a.y - b.y, 2) + Math.Pow(a.z - b.z, 2));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b + a * -1) * Math.Max(0, Math.Min(1, t));
    }

    public struct Color { public static Color white, black; }
    public struct Rect { public Rect(float x, float y, float width, float height) { } }
    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            normal.textColor = other.normal.textColor;
        }
    }

    public static class GUI
    {
        public static List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public static class Screen { public static int width = 1920, height = 1080; }
    public static class Time { public static float deltaTime; }

    public static class Input { public static KeyCode pressed; public static bool GetKeyDown(KeyCode key) => key == pressed; }

    public static class PlayerLoop
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static int started;

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            GUI.labels.Clear();
            MonoBehaviour[] all = behaviours.ToArray();
            for (; started < all.Length; started++) Call(all[started], "Start");
            foreach (MonoBehaviour b in all) Call(b, "Update");
            foreach (MonoBehaviour b in all) Call(b, "OnGUI");
            Input.pressed = default;
        }

        internal static void Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
    }

    public class Object
    {
        public string name;
        public static void DontDestroyOnLoad(Object target) { } // no scenes
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        static List<GameObject> all = new List<GameObject>();
        public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); all.Add(this); }
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
        /// <summary>
        /// Matches any object ever created, the earliest first, while Unity's Find skips inactive
        /// objects.
        /// </summary>
        public static GameObject Find(string name) => all.Find(o => o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            PlayerLoop.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponent<T>(); // no children here
    }

    public class Transform : Component { public Vector3 position, localScale = Vector3.one; }
    public class MonoBehaviour : Component { public MonoBehaviour() { PlayerLoop.behaviours.Add(this); } }
    public class Camera : Component { public static Camera main; }

    public class AudioClip : Object
    {
        internal float level;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name };
        /// <summary>
        /// Keeps only the mean absolute sample and ignores the offset, whereas Unity stores the
        /// samples themselves in the clip.
        /// </summary>
        public void SetData(float[] data, int offsetSamples) => level = data.Average(d => Math.Abs(d));
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// Only sets a flag, and nothing advances, so isPlaying stays true until Stop. In Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            // Fills every bin with that one mean level, unlike Unity, which analyses the audio the
            // source is actually playing.
            for (int i = 0; i < samples.Length; i++) samples[i] = clip.level;
        }
    }
}
