// Stand-in for UnityEngine (plain, for running the game without Unity): Resources, TextAsset and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Text assets are real files under EngineHost.ResourcesRoot (Assets/Resources); any other asset that is asked for
    /// (prefab, sprite, texture, clip...) is not shipped and comes back as a blank placeholder.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> Cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Normalize(path);
            var key = (path, systemTypeInstance);
            if (Cache.TryGetValue(key, out var cached) && cached)
            {
                return cached;
            }
            var asset = Make(path, systemTypeInstance);
            if (!(asset is null))
            {
                Cache[key] = asset;
            }
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            // Only text files are ever returned, so asking for sprites, prefabs or any type that
            // TextAsset is not assignable to gives an empty array, unlike Unity, which returns the
            // matching assets in that folder.
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                var dir = Path.Combine(EngineHost.ResourcesRoot ?? "", Normalize(path));
                if (Directory.Exists(dir))
                {
                    var files = Directory.GetFiles(dir);
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (var file in files)
                    {
                        if (!file.EndsWith(".meta", StringComparison.Ordinal))
                        {
                            list.Add((T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) });
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Comes back already finished and unloads nothing, while Unity's operation runs over later
        /// frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        private static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

        private static Object Make(string path, Type type)
        {
            var file = FindTextFile(path);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(path);
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                // Unity returns null when no asset exists at the path, but here any prefab path
                // yields a blank placeholder, so a mistyped path is never noticed as missing.
                return Placeholders.MakePrefab(name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Placeholders.MakePrefab(name).GetComponent(type);
            }
            Object blank;
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                blank = new Texture2D(1, 1);
            }
            else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            else
            {
                blank = (Object)Activator.CreateInstance(type, true);
            }
            blank.name = name;
            return blank;
        }

        /// <summary>The file for a resource path with any extension (.tsv, .json, .txt, .bytes...), or null.</summary>
        private static string FindTextFile(string path)
        {
            var root = EngineHost.ResourcesRoot;
            var full = Path.Combine(root ?? "", path);
            var dir = Path.GetDirectoryName(full);
            if (root == null || !Directory.Exists(dir))
            {
                return null;
            }
            var name = Path.GetFileName(full);
            if (File.Exists(full) && !Directory.Exists(full))
            {
                return full;
            }
            var matches = Directory.GetFiles(dir, name + ".*");
            Array.Sort(matches, StringComparer.Ordinal);
            foreach (var match in matches)
            {
                if (!match.EndsWith(".meta", StringComparison.Ordinal))
                {
                    return match;
                }
            }
            return null;
        }

        internal static void Reset() => Cache.Clear();
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset()
            : this(new byte[0])
        {
        }

        public TextAsset(string text)
            : this(Encoding.UTF8.GetBytes(text ?? ""))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes => (byte[])_bytes.Clone();

        public string text
        {
            get
            {
                int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
            }
        }

        public override string ToString() => text;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
