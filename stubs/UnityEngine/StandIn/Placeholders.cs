// Stand-in for what the Unity editor fills: blank placeholder objects and assets, and prefabs
// built from their text files. Prefab file lines:
//   component T [child/path]      the game's component T on the root or on that child
//   click child/path T.Method     the Button there calls public T.Method() of the T above it
//   list Field N                  the serialized list/array Field gets N blank entries
//   inactive child/path           that child starts inactive
// A placeholder fills its components' null serialized Component/GameObject fields with the
// (deeper) child named after the field or a new blank one, its null asset fields (material,
// sprite, texture...) with a blank asset, and its null AnimationCurve fields with an empty
// curve; it adds a missing component on GetComponent, and a missing child on Transform.Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    internal static class Placeholders
    {
        private const int MaxFillDepth = 4;
        private static int fillDepth;
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static readonly Assembly Engine = typeof(Object).Assembly;

        /// <summary>The active root object of that name holding T, or a new blank one (a scene
        /// object the code expects, e.g. the main camera).</summary>
        internal static T Make<T>(string name) where T : Component
        {
            foreach (GameObject root in World.Roots)
            {
                if (!root.destroyed && root.activeSelf && root.name == name && root.Find(typeof(T)) is T found) return found;
            }
            return (T)World.AddComponent(Child(null, name), typeof(T), true);
        }

        internal static bool CanAdd(Type t)
            => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
               && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        /// <summary>A blank placeholder child (a live root when parent is null).</summary>
        internal static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name, parent == null || parent.live) { placeholder = true };
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>A blank asset of the type (sprite, texture, font, material, clip...), or null.</summary>
        internal static Object Asset(Type type, string name)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            try
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        private static bool HasAttribute(FieldInfo f, string name)
            => f.GetCustomAttributes(true).Any(a => a.GetType().Name == name || a.GetType().Name == name + "Attribute");

        /// <summary>Fields Unity serializes: public or [SerializeField], not [NonSerialized] or readonly.</summary>
        internal static bool Serialized(FieldInfo f)
            => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || HasAttribute(f, "SerializeField"));

        /// <summary>The game-declared fields of a component class, base classes included.</summary>
        internal static IEnumerable<FieldInfo> GameFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != Engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    yield return f;
            }
        }

        /// <summary>Fills the null serialized Component/GameObject fields of a component on a placeholder.</summary>
        internal static void Fill(Component c)
        {
            if (fillDepth >= MaxFillDepth) return;
            fillDepth++;
            try
            {
                // The child named after a field may sit deeper, where the prefab file put it.
                var named = new Dictionary<string, GameObject>();
                var below = new List<Transform>();
                var queue = new Queue<Transform>(c.gameObject.transform.children);
                while (queue.Count > 0)
                {
                    Transform t = queue.Dequeue();
                    named.TryAdd(t.name, t.gameObject);
                    below.Add(t);
                    foreach (Transform k in t.children) queue.Enqueue(k);
                }
                var fields = GameFields(c.GetType()).ToList();
                var taken = new HashSet<(GameObject, Type)>();
                foreach (FieldInfo f in fields)
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || HasAttribute(f, "HideInInspector")) continue;
                    if (ft == typeof(AnimationCurve) && f.GetValue(c) == null) f.SetValue(c, new AnimationCurve());
                    if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft) && Object.IsNull(f.GetValue(c) as Object))
                        f.SetValue(c, Asset(ft, f.Name));
                    if (ft != typeof(GameObject) && !CanAdd(ft)) continue;
                    if (!Object.IsNull(f.GetValue(c) as Object)) continue;
                    named.TryGetValue(f.Name, out GameObject child);
                    // As in the editor, a field of a game component may point at a (deeper) child of another name holding
                    // it (one that no other field of that type is named after or already points at).
                    if (child == null && ft.Assembly != Engine)
                        foreach (Transform t in below)
                            if (t.gameObject.Find(ft) != null && !taken.Contains((t.gameObject, ft)) && !fields.Exists(o => o.Name == t.name && o.FieldType == ft)) { child = t.gameObject; break; }
                    child ??= Child(c.gameObject, f.Name);
                    taken.Add((child, ft));
                    f.SetValue(c, Entry(child, ft));
                }
            }
            finally
            {
                fillDepth--;
            }
        }

        private static object Entry(GameObject go, Type type) => type == typeof(GameObject) ? go : (object)go.GetComponent(type);

        /// <summary>`list Field N`: N blank entries appended to the serialized list or array Field.</summary>
        private static void AddEntries(GameObject root, string field, int count)
        {
            foreach (Component c in root.components)
            {
                FieldInfo f = GameFields(c.GetType()).FirstOrDefault(x => x.Name == field);
                if (f == null) continue;
                Type ft = f.FieldType;
                Type element = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments().FirstOrDefault();
                var entries = new List<object>();
                for (int i = 0; i < count; i++)
                {
                    if (element == typeof(GameObject) || CanAdd(element)) entries.Add(Entry(Child(root, field), element));
                    else if (element == typeof(string)) entries.Add("");
                    else entries.Add(element.IsValueType || element.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(element) : null);
                }
                if (ft.IsArray)
                {
                    var old = (Array)f.GetValue(c) ?? Array.CreateInstance(element, 0);
                    var array = Array.CreateInstance(element, old.Length + count);
                    old.CopyTo(array, 0);
                    for (int i = 0; i < count; i++) array.SetValue(entries[i], old.Length + i);
                    f.SetValue(c, array);
                }
                else
                {
                    var list = (IList)f.GetValue(c) ?? (IList)Activator.CreateInstance(ft);
                    foreach (object e in entries) list.Add(e);
                    f.SetValue(c, list);
                }
                return;
            }
            Debug.LogError("prefab " + root.name + ": no list field " + field);
        }

        /// <summary>A component class by full or simple name; the game's classes before the engine's.</summary>
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found) && found != null) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a == Engine))
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(t => t != null).ToArray(); }
                found = all.FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));
                if (found != null) break;
            }
            return types[name] = found;
        }

        /// <summary>A prefab asset from its text file (see the header); blank when there is no file.</summary>
        internal static GameObject BuildPrefab(string path, string file)
        {
            var root = new GameObject(Path.GetFileName(path), false) { placeholder = true };
            if (file == null) return root;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                string rest = words.Length > 2 ? line.Substring(line.IndexOf(words[1], words[0].Length) + words[1].Length).Trim() : null;
                if (words[0] == "component" && words.Length >= 2)
                {
                    Type type = FindType(words[1]);
                    if (type == null) Debug.LogError("prefab " + path + ": no component class " + words[1]);
                    else (rest == null ? root : root.transform.Find(rest).gameObject).GetComponent(type);
                }
                else if (words[0] == "click" && words.Length >= 3)
                {
                    string target = words[words.Length - 1];
                    string childPath = line.Substring(6, line.LastIndexOf(target) - 6).Trim();
                    GameObject at = root.transform.Find(childPath).gameObject;
                    at.GetComponent<Button>();
                    var click = (PrefabClick)World.AddComponent(at, typeof(PrefabClick), false);
                    click.Target = target.Substring(0, target.LastIndexOf('.'));
                    click.Method = target.Substring(target.LastIndexOf('.') + 1);
                }
                else if (words[0] == "list" && words.Length == 3)
                {
                    AddEntries(root, words[1], int.Parse(words[2]));
                }
                else if (words[0] == "inactive" && words.Length >= 2)
                {
                    root.transform.Find(line.Substring(8).Trim()).gameObject.SetActive(false);
                }
                else
                {
                    Debug.LogError("prefab " + path + ": cannot read line: " + line);
                }
            }
            return root;
        }
    }

    /// <summary>The editor's onClick wiring of a prefab button: calls public Target.Method() on the
    /// nearest Target in the parent chain (or anywhere in the scene).</summary>
    internal sealed class PrefabClick : MonoBehaviour
    {
        public string Target;
        public string Method;

        private void Awake() => GetComponent<Button>().onClick.AddListener(Click);

        private void Click()
        {
            Type type = Placeholders.FindType(Target);
            Component target = null;
            for (Transform t = transform; type != null && target == null && t != null; t = t.parent) target = t.gameObject.Find(type);
            if (target == null && type != null) target = World.FindObjectOfType(type) as Component;
            MethodInfo m = type?.GetMethod(Method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (target == null || m == null)
            {
                Debug.LogError("click " + name + ": no " + Target + "." + Method + "()");
                return;
            }
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }
}
