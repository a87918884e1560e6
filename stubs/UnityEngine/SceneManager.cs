// Stand-in for Unity: the build's scenes, which the host registers with what builds their objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active;
        static int pending;

        public static int sceneCountInBuildSettings { get { return scenes.Count; } }

        /// <summary>The host: the next scene of the build, and what builds its objects.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static Scene GetActiveScene() { return active; }

        /// <summary>As in Unity, the scene is loaded in the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            pending = scenes.FindIndex(s => s.Key == sceneName);
            if (pending < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
        }

        internal static void LoadPending()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject o in Engine.objects.ToArray()) if (!o.keep && o.transform.parent == null) o.Kill();
            active = new Scene { name = scenes[index].Key, buildIndex = index };
            scenes[index].Value();
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = new Scene { buildIndex = -1 };
            pending = -1;
        }
    }
}
