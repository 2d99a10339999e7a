// Stand-in for UnityEngine.Debug: every log call writes one line to standard output
// (errors carry a prefix).
using System;

namespace UnityEngine
{
    public class Debug
    {
        private static readonly object s_Lock = new object();

        public static void Log(object message)
        {
            Write(null, message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock)
            {
                Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
            }
        }
    }
}
