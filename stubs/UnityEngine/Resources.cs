// Stand-in for UnityEngine (the Unity engine): Resources.Load, assets read from Resources/<path>.json beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads an asset from Resources/&lt;path&gt;.json beside the assembly; null when there is none. The
    /// class is T (or a subclass named by the JSON's "m_Script"); for the non-generic Load it is the class
    /// named by "m_Script", else the class named like the file. A ScriptableObject is filled with
    /// JsonUtility.FromJsonOverwrite, then gets Awake and OnEnable. A loaded asset is kept until
    /// PlayerLoop.reset, so loading a path again returns the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_typesByName = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (s_loaded.TryGetValue(path, out Object loaded) && !Object.isNull(loaded))
            {
                return systemTypeInstance.IsInstanceOfType(loaded) ? loaded : null;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar) + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            string json = File.ReadAllText(file);
            string fileName = Path.GetFileName(path);
            Type type = assetType(json, fileName, systemTypeInstance);
            if (type == null)
            {
                return null;
            }
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.createUninitialized(type);
                JsonUtility.FromJsonOverwrite(json, so);
                so.name = fileName;
                so.awakeAndEnable();
                asset = so;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                JsonUtility.FromJsonOverwrite(json, asset);
                asset.name = fileName;
            }
            s_loaded[path] = asset;
            return asset;
        }

        internal static void clearCache()
        {
            s_loaded.Clear();
        }

        private static Type assetType(string json, string fileName, Type requested)
        {
            string script = null;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind == JsonValueKind.Object
                    && doc.RootElement.TryGetProperty("m_Script", out JsonElement s)
                    && s.ValueKind == JsonValueKind.String)
                {
                    script = s.GetString();
                }
            }
            Type type = null;
            if (script != null)
            {
                Type named = findType(script);
                if (named != null && requested.IsAssignableFrom(named))
                {
                    type = named;
                }
            }
            if (type == null && isLoadable(requested))
            {
                type = requested;
            }
            if (type == null)
            {
                Type named = findType(fileName);
                if (named != null && requested.IsAssignableFrom(named))
                {
                    type = named;
                }
            }
            return type != null && isLoadable(type) ? type : null;
        }

        /// <summary>Assets only: art such as prefabs (GameObjects, components) is not shipped.</summary>
        private static bool isLoadable(Type t)
        {
            return typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                && t != typeof(Object) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t);
        }

        /// <summary>An engine object class by full or simple name in any loaded assembly.</summary>
        private static Type findType(string name)
        {
            if (s_typesByName.TryGetValue(name, out Type cached))
            {
                return cached;
            }
            Type found = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Object).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found != null)
            {
                s_typesByName[name] = found;
            }
            return found;
        }
    }
}
