// Stand-in for the Unity engine's static services: PlayerPrefs, Time, Application, Input,
// Resources, QualitySettings, Social and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Read at start from a file in the working folder; written on Save and on quit.
    public static class PlayerPrefs
    {
        const string fileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> prefs = Load();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();

        public static void Save() => File.WriteAllLines(fileName, prefs.Select(p => (p.Value is int ? "int\t" : "string\t") + p.Key + "\t" + p.Value));

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            if (File.Exists(fileName))
                foreach (string[] line in File.ReadAllLines(fileName).Select(l => l.Split('\t')).Where(l => l.Length == 3))
                    loaded[line[1]] = line[0] == "int" ? int.Parse(line[2]) : line[2];
            return loaded;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quitted = true;
        }

        // No browser: the address is printed.
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public enum KeyCode { Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

        // The engine's part: a key goes down for the next frame; hold keeps it down until release.
        public static void Press(KeyCode key) => down.Add(key);
        public static void Hold(KeyCode key) => held.Add(key);
        public static void Release(KeyCode key) => held.Remove(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxis(string axisName) => axisName == "Vertical"
            ? Axis(KeyCode.UpArrow, KeyCode.DownArrow)
            : Axis(KeyCode.RightArrow, KeyCode.LeftArrow);

        static float Axis(KeyCode plus, KeyCode minus) => (held.Contains(plus) ? 1f : 0f) - (held.Contains(minus) ? 1f : 0f);
    }

    // The assets that the host made with Engine.Asset and a path.
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance) =>
            Engine.assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Social
    {
        // Stands in for the sign-in service's leaderboard screen: there is no such service here.
        public static void ShowLeaderboardUI() => Debug.Log("Leaderboard screen (sign-in service stand-in): no scores, no service");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Loads at the end of the frame.
        public static void LoadSceneAsync(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
