// Stand-in for UnityEngine.Resources: text assets are real files under the game's Resources
// folder(s), whatever their extension.
using System.Collections.Generic;
using System.IO;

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

        /// <summary>The file at a Resources path (no extension), or null.</summary>
        public static string FindFile(string path)
        {
            foreach (string root in Roots)
            {
                string full = Path.Combine(root, path);
                string dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) continue;
                string file = Path.GetFileName(full);
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (Path.GetFileNameWithoutExtension(f) == file || Path.GetFileName(f) == file) return f;
                }
            }
            return null;
        }

        public static Object Load(string path, System.Type type)
        {
            if (type == typeof(TextAsset))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }
}
