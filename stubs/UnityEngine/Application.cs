// Stand-in for the Unity engine (UnityEngine): Debug, Application, Screen, Input and Handheld. The
// device values (platform, paths, screen, touches, axes, gyro) are settable by the host. Not Unity's source.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    /// <summary>Each log writes one line "[Log] text", "[Warning] text" or "[Error] text" to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Application.Log(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");

        static void Write(LogType type, object message) => Application.Log(type, message == null ? "Null" : message.ToString(), Environment.StackTrace);
    }

    public static class Application
    {
        /// <summary>Stand-in: settable by the host; EngineLoop.Reset leaves it.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
        /// <summary>Stand-in: settable; a desktop player by default, so messages to the native app are only logged.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Stand-in: settable.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string unityVersion => "5.6.0f3";
        public static event LogCallback logMessageReceived;

        internal static void ClearLogSubscribers() => logMessageReceived = null;

        internal static void Log(LogType type, string text, string stackTrace)
        {
            string level = type == LogType.Log ? "Log" : type.ToString();
            Console.Out.WriteLine("[" + level + "] " + text);
            logMessageReceived?.Invoke(text, stackTrace, type);
        }
    }

    /// <summary>Stand-in: the screen's size is settable by the host; EngineLoop.Reset restores 1080 x 1920.</summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        static Screen() => ResetDevice();
        internal static void ResetDevice() { width = 1080; height = 1920; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>Stand-in: settable by the host.</summary>
        public Vector3 userAcceleration { get; set; }
    }

    /// <summary>Stand-in: touches, axes, mouse position and gyro are set by the host; EngineLoop.Reset clears them.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition { get; set; }
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>Stand-in only: sets what GetAxis returns (e.g. "Mouse X").</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void ResetDevice()
        {
            axes.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; gyro = new Gyroscope();
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }
}
