// The Unity stand-in: UnityEngine.Resources. Load(path) reads a TextAsset from the Resources folder
// beside the program (path, path.xml, path.txt or path.bytes); other assets are blank: a prefab is a
// placeholder GameObject named after the path's last part, carrying the script of that name if one exists.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        /// <summary>
        /// The empty extension lets a path that already ends in its extension, such as .txt, find
        /// its file, where Unity expects the path without one.
        /// </summary>
        private static readonly string[] ms_Extensions = { string.Empty, ".xml", ".txt", ".bytes" };
        private static Dictionary<string, Object> ms_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            Object found;
            if (ms_Loaded.TryGetValue(key, out found) && Object.IsAlive(found))
            {
                return found;
            }
            found = Find(path, type);
            if ((object)found != null)
            {
                ms_Loaded[key] = found;
            }
            return found;
        }

        // the file at this path under the Resources folder; as in Unity, the case of the names doesn't matter
        private static string FindFile(string path)
        {
            string exact = Path.Combine(PlayerLoop.ResourcesFolder, path);
            if (File.Exists(exact))
            {
                return exact;
            }
            string dir = PlayerLoop.ResourcesFolder;
            string[] parts = path.Split('/', '\\');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                string next = null;
                IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
                foreach (string entry in entries)
                {
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        next = entry;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            return dir;
        }

        private static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash >= 0 ? path.Substring(slash + 1) : path;
        }

        private static Object Find(string path, Type type)
        {
            string name = LastPart(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in ms_Extensions)
                {
                    string file = FindFile(path + ext);
                    if (file != null)
                    {
                        string fileName = Path.GetFileName(file);
                        return new TextAsset(fileName.Substring(0, fileName.Length - ext.Length), File.ReadAllBytes(file));
                    }
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            // A missing asset of these types still gives a placeholder here, where Unity returns
            // null for a path with no asset; Load(path) with no type also ends up here once the
            // TextAsset search finds no file.
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Placeholder(name);
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    return prefab;
                }
                Component c = prefab.GetComponent(type);
                if ((object)c == null && !type.IsAbstract)
                {
                    bool asset = Engine.CreatingAsset;
                    Engine.CreatingAsset = true;
                    try
                    {
                        c = prefab.AddComponent(type);
                    }
                    finally
                    {
                        Engine.CreatingAsset = asset;
                    }
                }
                return c;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            return null;
        }

        private static GameObject Placeholder(string name)
        {
            bool asset = Engine.CreatingAsset;
            Engine.CreatingAsset = true;
            try
            {
                GameObject prefab = new GameObject(name);
                Type script = Engine.FindType(name, typeof(MonoBehaviour));
                if (script != null)
                {
                    prefab.AddComponent(script);
                }
                PlayerLoop.TellPrefabMade(name, prefab);
                return prefab;
            }
            finally
            {
                Engine.CreatingAsset = asset;
            }
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded and the objects cached in ms_Loaded stay, unlike Unity, which
            // frees unused assets.
            return new AsyncOperation();
        }
    }
}
