// Stand-in for Unity's Debug and Gizmos (UnityEngine): logs go to the console (errors also to EngineHost.Errors); drawing does nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            string text = "Error: " + message;
            EngineHost.Errors.Add(text);
            Console.Error.WriteLine(text);
        }

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace;
            EngineHost.Errors.Add(text);
            Console.Error.WriteLine(text);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Starts as default(Color), all channels 0, until set; in Unity Gizmos.color starts as
        /// white.
        /// </summary>
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
