// Stand-in for the services of the Unity engine (UnityEngine), which can't be had here: time,
// input, scene loading, preferences, logging, resources and audio, kept so that the example can
// show them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        /// <summary>One frame of 1/60 s, scaled.</summary>
        public static float deltaTime => timeScale / 60f;
        public static float time => (float)now;
    }

    public enum KeyCode { None, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static void OpenURL(string url) { Engine.Urls.Add(url); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log.Add(message?.ToString()); }
        public static void LogError(object message) { Engine.Log.Add("error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.templates.TryGetValue(path, out GameObject template) ? template : null;
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; Engine.Sounds.Add(name); }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Java interop exists only on Android, which this is not.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className) { }
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException();
        public T CallStatic<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public void Call(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Two scripts name the engine's UI namespace without using anything from it.
namespace UnityEngine.UI { }
