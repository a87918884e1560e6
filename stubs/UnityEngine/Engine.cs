// Stand-in for Unity: the player loop that the host drives, and the engine's small static classes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the player: one call to Frame is one frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        public static bool quit { get; internal set; }

        // The components of every live object, as they are when the call begins.
        internal static Component[] Components() { return objects.SelectMany(o => o.components).ToArray(); }

        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            SceneManager.LoadPending();
            Component[] live = Components();
            foreach (Component c in live)
                if (!c.started && c != null && c.gameObject.activeInHierarchy) { c.started = true; c.Message("Start"); }
            foreach (Component c in live)
                if (c.started && c != null && c.gameObject.activeInHierarchy) c.Message("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && (c.owner == null || !c.owner.gameObject.activeInHierarchy || c.Due && !c.Step())) coroutines.Remove(c);
            Input.down = null;
        }

        /// <summary>A new start: no objects, scenes or time, PlayerPrefs read again from their file.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) o.Kill();
            coroutines.Clear();
            SceneManager.Reset();
            PlayerPrefs.prefs = null;
            Time.time = Time.deltaTime = 0;
            quit = false;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        internal static KeyCode? down;
        /// <summary>The host: the key is down in the next frame.</summary>
        public static void Press(KeyCode key) { down = key; }
        public static bool GetKeyDown(KeyCode key) { return down == key; }
    }

    public static class Application
    {
        public static void Quit()
        {
            foreach (Component c in Engine.Components()) c.Message("OnApplicationQuit");
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
}
