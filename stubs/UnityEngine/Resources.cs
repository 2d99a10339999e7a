// Stand-in for UnityEngine.Resources: loads from the Resources folder beside the program
// (AppContext.BaseDirectory/Resources/). Anything not there comes back as a blank placeholder of the
// asked type, never null, so missing art never stops a job. Loaded assets are kept and shared. Paths
// match whatever the case of their folders and names, as in the engine.
//
// Text assets: <path>.txt or .json.
//
// Prefabs: <path>.prefab, a plain text file describing the object tree and the component types on it:
//     # comment
//     Popup: GamePausePopup
//     Popup/Panel/Close: UnityEngine.UI.Image, TallenorUINormalButton
//     !Popup/Panel/Hint
// One object per line: its path from the root (the first segment is the root's name, parents missing
// from the file are created), then optionally ':' and component type names separated by spaces or
// commas (full or short name, looked up in every loaded assembly). A leading '!' makes the object
// start inactive. Serialized fields are not written in the file; the stand-in gives empty ones their
// blank placeholders, except a field=value entry after the types, which sets that text, number, flag or
// enum field of the line's components (e.g. a popup's key: m_PopupKey=ReportCard), or an asset field to the
// asset at that path (e.g. an animation's clip: m_Clip=scissors). An object named after a
// reference field, written before the script's line, is the one that field refers to; for an array field,
// that object's children are its elements.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Resources
    {
        private static readonly string[] k_TextExtensions = { ".txt", ".json" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached)
            {
                return cached;
            }
            Object asset = Find(path ?? "", systemTypeInstance);
            s_Cache[key] = asset;
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }

        internal static void Reset()
        {
            s_Cache.Clear();
        }

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>The file path of a resource path, whose folders and name the engine matches whatever their case.</summary>
        private static string MatchCase(string path)
        {
            string dir = Root;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                string exact = Path.Combine(dir, parts[i]);
                string found = null;
                if (Directory.Exists(dir) && !Directory.Exists(exact))
                {
                    string part = parts[i];
                    string[] entries = i < parts.Length - 1 ? Directory.GetDirectories(dir) : Directory.GetFiles(dir);
                    found = Array.Find(entries, e => string.Equals(i < parts.Length - 1 ? Path.GetFileName(e) : Path.GetFileNameWithoutExtension(e), part, StringComparison.OrdinalIgnoreCase));
                }
                dir = found == null ? exact : (i < parts.Length - 1 ? found : Path.Combine(dir, Path.GetFileNameWithoutExtension(found)));
            }
            return dir;
        }

        private static Object Find(string path, Type type)
        {
            string file = MatchCase(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in k_TextExtensions)
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
                    }
                }
            }
            bool wantsObject = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
            string leaf = Path.GetFileName(path);
            if (wantsObject)
            {
                GameObject root = File.Exists(file + ".prefab") ? ReadPrefab(file + ".prefab", leaf) : new GameObject(leaf, true);
                if (!typeof(Component).IsAssignableFrom(type))
                {
                    return root;
                }
                return root.GetComponent(type) ?? EngineWorld.AddComponent(root, type, true);
            }
            if (type == typeof(TextAsset))
            {
                return new TextAsset("") { name = leaf };
            }
            Type concrete = type.FullName == "UnityEngine.Texture" ? typeof(Object).Assembly.GetType("UnityEngine.Texture2D") : type;
            if (concrete.IsAbstract)
            {
                concrete = Array.Find(typeof(Object).Assembly.GetTypes(), t => !t.IsAbstract && type.IsAssignableFrom(t));
            }
            return concrete == null ? null : EngineWorld.CreateBlank(concrete, leaf);
        }

        private static GameObject ReadPrefab(string file, string name)
        {
            GameObject root = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                bool inactive = line.StartsWith("!", StringComparison.Ordinal);
                int colon = line.IndexOf(':');
                string path = (colon < 0 ? line : line.Substring(0, colon)).TrimStart('!').Trim().Trim('/');
                string[] parts = path.Split('/');
                if (root == null)
                {
                    root = new GameObject(parts[0], true);
                }
                Transform t = root.transform;
                for (int i = 1; i < parts.Length; i++)
                {
                    Transform next = t.Find(parts[i]);
                    if (next == null)
                    {
                        GameObject child = new GameObject(parts[i], true);
                        child.transform.SetParent(t, false);
                        next = child.transform;
                    }
                    t = next;
                }
                if (inactive)
                {
                    t.gameObject.m_ActiveSelf = false;
                }
                if (colon < 0)
                {
                    continue;
                }
                List<Component> added = new List<Component>();
                foreach (string typeName in line.Substring(colon + 1).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (typeName.IndexOf('=') > 0)
                    {
                        SetField(added, typeName, name);
                        continue;
                    }
                    Type type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("Prefab " + name + ": no component type named " + typeName);
                        continue;
                    }
                    added.Add(EngineWorld.AddComponent(t.gameObject, type, true));
                }
            }
            return root ?? new GameObject(name, true);
        }

        /// <summary>field=value: sets that serialized field (text, number, flag or enum, or an asset loaded
        /// from that path) of the line's last component that has it.</summary>
        private static void SetField(List<Component> added, string setting, string prefabName)
        {
            int eq = setting.IndexOf('=');
            string fieldName = setting.Substring(0, eq);
            string text = setting.Substring(eq + 1);
            for (int i = added.Count - 1; i >= 0; i--)
            {
                for (Type t = added[i] == null ? null : added[i].GetType(); t != null; t = t.BaseType)
                {
                    System.Reflection.FieldInfo f = t.GetField(fieldName, System.Reflection.BindingFlags.Instance
                        | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                    if (f != null)
                    {
                        f.SetValue(added[i], f.FieldType.IsEnum ? Enum.Parse(f.FieldType, text)
                            : typeof(Object).IsAssignableFrom(f.FieldType) ? Load(text, f.FieldType)
                            : Convert.ChangeType(text, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                        return;
                    }
                }
            }
            Debug.LogError("Prefab " + prefabName + ": no field named " + fieldName);
        }

        private static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        if (t.FullName == name)
                        {
                            break;
                        }
                    }
                }
                if (found != null && found.FullName == name)
                {
                    break;
                }
            }
            s_Types[name] = found;
            return found;
        }
    }
}
