// Stand-in for the Unity engine: Debug (log lines go to the console)
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static bool? debugBuild;

        // Off by default; GAME_DEBUG_BUILD=1 turns it on; the host or a test may set it.
        public static bool isDebugBuild
        {
            get
            {
                if (debugBuild == null)
                {
                    debugBuild = Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1";
                }
                return debugBuild.Value;
            }
            set { debugBuild = value; }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }
    }
}
