// Stand-in for Unity's Resources and asset types. Assets are files under
// StandIn.Engine.ResourcesPath: .prefab text files become GameObject templates (not in the scene,
// no Awake); .xml/.txt/.bytes TextAssets; .png/.jpg Texture2D; .wav/.ogg/.mp3 AudioClips;
// .anim AnimationClips; anything else a plain named Object. Paths are matched case-insensitively.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public string text
        {
            get
            {
                // A UTF-8 byte order mark is not part of the text.
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
        // Placeholder clips have no content.
        public float length
        {
            // Every clip reports a length of 0 here, whereas Unity gives the clip's length in
            // seconds.
            get { return 0f; }
        }
    }

    public class AnimationClip : Object
    {
    }

    public static class Resources
    {
        // Relative path without extension, lower case, '/' separated -> files (sorted).
        static Dictionary<string, List<string>> s_dicIndex;
        static string s_strIndexRoot;
        static readonly Dictionary<string, Object> s_dicCache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_dicComponentTypes = new Dictionary<string, Type>();

        static Dictionary<string, List<string>> Index
        {
            get
            {
                string root = Engine.ResourcesPath;
                if (s_dicIndex == null || s_strIndexRoot != root)
                {
                    s_strIndexRoot = root;
                    s_dicIndex = new Dictionary<string, List<string>>();
                    s_dicCache.Clear();
                    if (Directory.Exists(root))
                    {
                        List<string> files = new List<string>(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
                        files.Sort(StringComparer.Ordinal);
                        foreach (string file in files)
                        {
                            if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                            string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                            string key = Key(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                            if (!s_dicIndex.TryGetValue(key, out List<string> list))
                            {
                                list = new List<string>();
                                s_dicIndex[key] = list;
                            }
                            list.Add(file);
                        }
                    }
                }
                return s_dicIndex;
            }
        }

        static string Key(string path)
        {
            return path.Replace('\\', '/').Trim('/').ToLowerInvariant();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Index.TryGetValue(Key(path), out List<string> files))
            {
                foreach (string file in files)
                {
                    Object asset = LoadFile(file);
                    if (systemTypeInstance.IsInstanceOfType(asset))
                    {
                        return asset;
                    }
                }
            }
            return null;
        }

        // Every asset in the folder and its subfolders.
        public static Object[] LoadAll(string path)
        {
            return LoadAll<Object>(path);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Key(path);
            List<T> list = new List<T>();
            foreach (KeyValuePair<string, List<string>> item in Index)
            {
                if (folder.Length == 0 || item.Key == folder || item.Key.StartsWith(folder + "/", StringComparison.Ordinal))
                {
                    foreach (string file in item.Value)
                    {
                        if (LoadFile(file) is T asset)
                        {
                            list.Add(asset);
                        }
                    }
                }
            }
            return list.ToArray();
        }

        // Loaded assets stay cached; there is nothing to free.
        public static void UnloadUnusedAssets()
        {
        }

        static Object LoadFile(string file)
        {
            if (s_dicCache.TryGetValue(file, out Object cached))
            {
                return cached;
            }
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    asset = LoadPrefab(file);
                    break;
                case ".xml":
                case ".txt":
                case ".bytes":
                    asset = new TextAsset(File.ReadAllBytes(file));
                    break;
                case ".png":
                case ".jpg":
                    asset = new Texture2D();
                    break;
                case ".wav":
                case ".ogg":
                case ".mp3":
                    asset = new AudioClip();
                    break;
                case ".anim":
                    asset = new AnimationClip();
                    break;
                default:
                    asset = new Object();
                    break;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            s_dicCache[file] = asset;
            return asset;
        }

        // One node a line: "PATH [inactive] [Component ...]"; "." is the root, "#" a comment.
        static GameObject LoadPrefab(string file)
        {
            GameObject root = new GameObject(Path.GetFileNameWithoutExtension(file), true);
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                GameObject node = tokens[0] == "." ? root : GetOrCreateNode(root, tokens[0]);
                for (int i = 1; i < tokens.Length; i++)
                {
                    if (tokens[i] == "inactive")
                    {
                        node.m_bActiveSelf = false;
                    }
                    else if (tokens[i] != "Transform")
                    {
                        Type type = FindComponentType(tokens[i]);
                        if (type == null)
                        {
                            Debug.LogError("Prefab " + file + ": unknown component " + tokens[i]);
                        }
                        else
                        {
                            node.AddComponent(type);
                        }
                    }
                }
            }
            return root;
        }

        static GameObject GetOrCreateNode(GameObject root, string path)
        {
            Transform current = root.transform;
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = current.Find(part);
                if (ReferenceEquals(next, null))
                {
                    GameObject node = new GameObject(part, true);
                    node.transform.SetParent(current, false);
                    next = node.transform;
                }
                current = next;
            }
            return current.gameObject;
        }

        // A concrete Component subclass of that simple name in any loaded assembly.
        static Type FindComponentType(string name)
        {
            if (s_dicComponentTypes.TryGetValue(name, out Type found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != typeof(Component).Assembly && !Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == "UnityEngine"))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && !t.IsAbstract && typeof(Component).IsAssignableFrom(t))
                    {
                        s_dicComponentTypes[name] = t;
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
