// Stand-in for UnityEngine.Resources: text assets are real files under the game's Resources
// folder(s), whatever their extension; a prefab is a `<path>.prefab` text file (see
// UnityStandIn.Placeholders.BuildPrefab); art with no file is a blank placeholder asset.
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>The Resources folders, searched in order.</summary>
        public static readonly List<string> Roots = new List<string>();

        private static readonly Dictionary<(string, System.Type), Object> loaded = new Dictionary<(string, System.Type), Object>();
        private static string loadedRoots;

        /// <summary>Forgets every loaded asset (a new boot).</summary>
        internal static void Unload() => loaded.Clear();

        /// <summary>The text file at a Resources path (no extension; prefabs excluded), or null.</summary>
        internal static string FindFile(string path) => Search(path, f => Path.GetExtension(f) != ".prefab");

        /// <summary>The prefab file `path.prefab`, or null.</summary>
        internal static string FindPrefab(string path) => Search(path, f => Path.GetExtension(f) == ".prefab");

        private static string Search(string path, System.Func<string, bool> accept)
        {
            foreach (string root in Roots)
            {
                string full = Path.Combine(root, path);
                string dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) continue;
                string file = Path.GetFileName(full);
                foreach (string f in Directory.GetFiles(dir))
                {
                    if ((Path.GetFileNameWithoutExtension(f) == file || Path.GetFileName(f) == file) && accept(f)) return f;
                }
            }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>TextAsset: the file or null. GameObject, a component type, or Object with no
        /// text file: the prefab, blank if it has no file. Other assets: a blank one.</summary>
        public static Object Load(string path, System.Type type)
        {
            if (loadedRoots != string.Join("|", Roots)) Unload();
            loadedRoots = string.Join("|", Roots);
            if (loaded.TryGetValue((path, type), out Object asset) && asset != null) return asset;
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && FindPrefab(path) == null && FindFile(path) != null))
            {
                string file = FindFile(path);
                asset = file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
            }
            else if (type == typeof(Object))
            {
                asset = Load(path, typeof(GameObject));
            }
            else if (type == typeof(GameObject))
            {
                asset = Placeholders.BuildPrefab(path, FindPrefab(path));
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                asset = ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            }
            else
            {
                asset = Placeholders.Asset(type, name);
            }
            if (asset != null && !(asset is TextAsset)) loaded[(path, type)] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>Every asset of the type in the folder and its subfolders: prefab files for
        /// GameObject and component types, other files for TextAsset (art has no files).</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            bool prefabs = typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T));
            var paths = new SortedSet<string>(System.StringComparer.Ordinal);
            foreach (string root in Roots)
            {
                string dir = Path.Combine(root, path);
                if (!Directory.Exists(dir)) continue;
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    if ((Path.GetExtension(f) == ".prefab") != prefabs || (!prefabs && typeof(T) != typeof(TextAsset))) continue;
                    string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                    paths.Add(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                }
            }
            var all = new List<T>();
            foreach (string p in paths) if (Load(p, typeof(T)) is T asset) all.Add(asset);
            return all.ToArray();
        }
    }
}
