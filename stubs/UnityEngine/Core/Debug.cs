// Stand-in for UnityEngine.Debug: log lines go to standard output; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        // No rendering here, so a debug line has nothing to show on.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }
}
