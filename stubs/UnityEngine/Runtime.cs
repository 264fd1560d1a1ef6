// Stand-in for Unity's static services: Time, Input and KeyCode, PlayerPrefs (kept in a file that
// Save writes), Debug, Application, Screen, GUI, WaitForSeconds and HeaderAttribute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double fixedTime;
        internal static int frameCount;
        /// <summary>
        /// A constant in this stub, while Unity's fixedDeltaTime can be set and defaults to the
        /// same 0.02.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.keysDown.Contains(key);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(EngineHost.PrefsPath))
                    {
                        foreach (string line in File.ReadAllLines(EngineHost.PrefsPath))
                        {
                            string[] part = line.Split('\t');
                            if (part.Length == 3)
                                values[Unescape(part[1])] = part[0] == "i" ? (object)int.Parse(part[2]) : Unescape(part[2]);
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                bool isInt = pair.Value is int;
                text.Append(isInt ? "i" : "s").Append('\t').Append(Escape(pair.Key)).Append('\t')
                    .Append(isInt ? pair.Value.ToString() : Escape((string)pair.Value)).Append('\n');
            }
            File.WriteAllText(EngineHost.PrefsPath, text.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]);
                }
                else
                    b.Append(s[i]);
            }
            return b.ToString();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Log(message == null ? "Null" : message.ToString());
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name);
        }

        public static void OpenURL(string url)
        {
            // This only logs the address and opens nothing, unlike Unity.
            EngineHost.Log("OpenURL " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Both sizes are fixed at 1920 by 1080 here, while Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Position and style are ignored, and the text is only appended to EngineHost.GuiText
            // on a new line, unlike Unity, which draws the label.
            EngineHost.GuiText = EngineHost.GuiText.Length == 0 ? text : EngineHost.GuiText + "\n" + text;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
}
