// Stand-in for Unity's Debug: the console is standard output, one line per message.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
        public static void LogException(Exception exception)
        {
            // Only the top stack frame is printed; Unity logs the whole trace.
            string where = exception.StackTrace?.Split('\n')[0].Trim();
            Console.WriteLine("Exception: " + exception.GetType().FullName + ": " + exception.Message + (where != null ? " " + where : ""));
        }
    }
}
