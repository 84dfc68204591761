// Stand-in for UnityEngine.Time and Debug: frame time set by the player loop, logs to the console.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f, _fixedDeltaTime = 0.02f;
        internal static bool inFixedStep;
        internal static float frameTime;
        internal static double scaledTime, unscaled, fixedTime;   // kept in double so long runs do not drift

        public static float deltaTime { get { return inFixedStep ? _fixedDeltaTime : frameTime * _timeScale; } }
        public static float unscaledDeltaTime { get { return frameTime; } }
        public static float time { get { return (float)(inFixedStep ? fixedTime : scaledTime); } }
        public static float unscaledTime { get { return (float)unscaled; } }
        /// <summary>
        /// Unity exposes Time.frameCount publicly; here it is internal, so game code cannot read
        /// it.
        /// </summary>
        internal static int frameCount;
        public static float timeScale
        {
            get { return _timeScale; }
            // Values above 100 are stored here without complaint, while Unity rejects them with
            // this same error.
            set { if (value < 0f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else _timeScale = value; }
        }
        public static float fixedDeltaTime { get { return _fixedDeltaTime; } set { _fixedDeltaTime = Math.Max(value, 0.0001f); } }

        internal static void Reset()
        {
            _timeScale = 1f; _fixedDeltaTime = 0.02f; inFixedStep = false;
            frameTime = 0f;
            scaledTime = unscaled = fixedTime = 0.0;
            frameCount = 0;
        }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        public static void LogException(Exception exception)
        {
            string where = "";
            var frame = new StackTrace(exception).GetFrame(0);
            var m = frame?.GetMethod();
            if (m != null) where = " (at " + m.DeclaringType?.Name + "." + m.Name + ")";
            Write(exception.GetType().Name + ": " + exception.Message + where, LogType.Exception);
        }

        // Lines appear only in the editor's scene view; a player draws nothing.
        public static void DrawLine(Vector3 start, Vector3 end) { }

        static void Write(object message, LogType type)
        {
            string prefix = type == LogType.Warning ? "[warn] " : type == LogType.Error ? "[error] " : type == LogType.Exception ? "[exception] " : "";
            string line = prefix + (message == null ? "Null" : message.ToString());
            Console.Out.WriteLine(line);
            PlayerLoop.RaiseLog(line, type);
        }
    }
}
