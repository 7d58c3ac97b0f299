// Stand-in for the Unity engine's saved values, settings, application, log and attributes. PlayerPrefs live in memory for the run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static string GetString(string key) => prefs.TryGetValue(key, out object value) && value is string s ? s : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void Save()
        {
            // Kept in memory for the run: nothing to write.
        }
    }

    public static class QualitySettings
    {
        internal static int level = 2;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientSkyColor;
    }

    public static class Application
    {
        public static string identifier = "com.tcs.program";
        internal static bool quitting;

        /// <summary>
        /// Prints the address to the console; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        /// <summary>
        /// Only sets a flag that the host can read; Unity closes the player.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            // Drawn only in the editor's scene view, which is not here.
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }
}
