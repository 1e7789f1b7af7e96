// Stand-in for UnityEngine (the Unity engine): Resources.Load, assets read from Resources/<path>.json beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads a ScriptableObject asset from Resources/&lt;path&gt;.json beside the assembly; null when there
    /// is none. The class is T; for the non-generic Load it is the class named by the JSON's "m_Script",
    /// else the class named like the file. The asset is filled with JsonUtility.FromJsonOverwrite, then
    /// gets Awake and OnEnable. A loaded asset is kept until PlayerLoop.reset, so loading a path again
    /// returns the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return load(path, null);
        }

        private static Object load(string path, Type type)
        {
            if (s_loaded.TryGetValue(path, out Object loaded))
            {
                return loaded;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            string json = File.ReadAllText(file);
            string fileName = Path.GetFileName(path);
            if (type == null)
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    string name = doc.RootElement.TryGetProperty("m_Script", out JsonElement script) ? script.GetString() : fileName;
                    type = typeof(Resources).Assembly.GetType(name);
                }
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            JsonUtility.FromJsonOverwrite(json, so);
            so.name = fileName;
            so.awakeAndEnable();
            s_loaded[path] = so;
            return so;
        }

        internal static void clearCache()
        {
            s_loaded.Clear();
        }
    }
}
