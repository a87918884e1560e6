// Stand-in for Unity: PlayerPrefs in a plain file, Resources from the program's folder, sound without a device, and UI images.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> prefs;

        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return prefs;
            }
        }

        public static int GetInt(string key) { return int.TryParse(GetString(key), out int value) ? value : 0; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out string value) ? value : string.Empty; }
        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            // The whole file is written on every set, unlike Unity, which keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>An AudioClip from Resources/path.wav beside the program; the same object for the same path.</summary>
        public static Object Load(string path)
        {
            // Only .wav files load, each as an AudioClip, unlike Unity, which loads any asset type
            // from Resources.
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
                loaded[path] = asset = File.Exists(file) ? new AudioClip(file) : null;
            }
            return asset;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; }

        internal AudioClip(string file)
        {
            name = Path.GetFileNameWithoutExtension(file);
            byte[] wav = File.ReadAllBytes(file);
            int byteRate = 0, data = 0;
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
            {
                string chunk = Encoding.ASCII.GetString(wav, i, 4);
                if (chunk == "fmt ") byteRate = BitConverter.ToInt32(wav, i + 16);
                if (chunk == "data") data = BitConverter.ToInt32(wav, i + 4);
            }
            length = (float)data / byteRate;
        }
    }

    /// <summary>There is no sound device: it prints what it plays and stops.</summary>
    public sealed class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { Debug.Log("AudioSource: play " + clip.name + (loop ? " (loop)" : "")); }
        public void Stop() { Debug.Log("AudioSource: stop " + clip.name); }
    }

    public sealed class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
