// Stand-in for Unity's Debug log (engine stand-in): each message is a line on the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(string.Empty, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(string.Empty, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        private static void Write(string prefix, object message)
        {
            // Unity prints a null message as "Null".
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
