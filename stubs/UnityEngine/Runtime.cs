// Stand-in for the Unity engine's runtime services: Time, Debug, Application, Input, Random, JsonUtility, yield instructions.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Forwards time, logging, input, quit and scene requests to the host, which owns the clock,
    /// key and mouse state, and the log output. Debug.Log writes a line, then raises
    /// logMessageReceived with an empty stack trace. Random uses a seed-0 generator until
    /// InitState, so runs repeat.
    /// </summary>
    public static class Time
    {
        public static float time
        {
            get { return (float)Host.time; }
        }

        public static float deltaTime
        {
            get { return Host.deltaTime; }
        }

        public static float timeScale
        {
            get { return Host.timeScale; }
            set { Host.timeScale = value; }
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString(), "", LogType.Log);
        }

        internal static void Write(string text, string stackTrace, LogType type)
        {
            Host.Out.WriteLine(text);
            Application.Raise(text, stackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; }

        // The host points it at a folder of its own.
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");

        public static bool isMobilePlatform
        {
            // Fixed false here, while Unity answers true on phones and tablets.
            get { return false; }
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Host.Out.WriteLine("OpenURL: " + url);
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
        }

        internal static void ClearLogHandlers()
        {
            logMessageReceived = null;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host sets the mouse and keys; there is no touch screen here.
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Host.MousePosition; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            // A name that matches no KeyCode gives false here, while Unity throws an
            // ArgumentException for an unknown key name.
            return Enum.TryParse(name, true, out key) && GetKeyDown(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Only the left button (0) is modelled, while Unity also reports the right and middle
            // buttons.
            return button == 0 && Host.mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Host.mouseDown;
        }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random(0);

        public static void InitState(int seed)
        {
            s_random = new System.Random(seed);
        }

        // The upper bound is left out.
        public static int Range(int min, int max)
        {
            return min >= max ? min : s_random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        public static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta) return target;
            return current + Math.Sign(target - current) * maxDelta;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also writes public properties, while Unity's JsonUtility ignores
        /// properties.
        /// </summary>
        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), s_options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_options);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // A scene is a builder that the host registered by name; it is loaded at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Host.RequestScene(sceneName);
        }
    }
}
