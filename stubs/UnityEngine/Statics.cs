// Stand-in for the Unity engine (UnityEngine), not Unity itself: GUI, input, screen, time, random,
// log, level loading, resources and player preferences, as the scripts and the start call them.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; alignment = other.alignment; fontSize = other.fontSize; }
    }

    /// <summary>Draws nothing: Box and Label record their text and style for the frame, in draw order.</summary>
    public static class GUI
    {
        public static readonly List<KeyValuePair<string, GUIStyle>> drawn = new List<KeyValuePair<string, GUIStyle>>();
        public static GUISkin skin;
        public static Color color;

        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
        public static void Box(Rect position, string text, GUIStyle style) { Label(position, text, style); }
        public static void Label(Rect position, string text) { Label(position, text, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (text != string.Empty) drawn.Add(new KeyValuePair<string, GUIStyle>(text, style));
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>A tap or key press holds for one frame; the start sets them with Tap and Press.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down;
        internal static KeyCode key;

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetKeyDown(KeyCode k) { return key == k; }
        public static void Tap(float x, float y) { mousePosition = new Vector3(x, y, 0); down = true; }
        public static void Press(KeyCode k) { key = k; }
    }

    public static class Screen
    {
        public static int width, height, sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public const float deltaTime = 1f / 30;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    /// <summary>The log: the start prints and clears it after each command.</summary>
    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();

        public static void Log(object message) { lines.Add(message.ToString()); }
    }

    public static class Application
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string name) { Object o; return assets.TryGetValue(name, out o) ? o : null; }
    }

    /// <summary>Kept in the file that Open names: Save writes it, the next Open reads it.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        public static void Open(string path)
        {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(GetString(key), out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue = "") { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value)); }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
