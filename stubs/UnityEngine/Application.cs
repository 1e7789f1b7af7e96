// Stand-in for UnityEngine (the Unity engine): Application (paths, isPlaying), Debug (log lines) and PlayerPrefs (saved settings).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Paths of the running program.
    /// </summary>
    public static class Application
    {
        /// <summary>StreamingAssets beside the assembly.</summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>
        /// The folder named by GAME_PERSISTENT_DATA_PATH (read on every call), else "persistent" in the
        /// working folder; created when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                }
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Each call writes one line (the message) to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            write(message);
        }

        public static void LogError(object message)
        {
            write(message);
        }

        private static void write(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }
    }

    /// <summary>
    /// Settings kept in memory for the process (PlayerLoop.reset clears them).
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> s_values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return s_values.TryGetValue(key, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_values[key] = value;
        }

        public static void DeleteAll()
        {
            s_values.Clear();
        }
    }
}
