// Stand-in for the player's screen and fingers: lists what is on screen and taps, types and
// presses keys, then runs the frames the command starts. Shared by the host and the tests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandIn
{
    public static class Driver
    {
        /// <summary>Frames run after every command (game seconds).</summary>
        internal static float SettleSeconds = 0.5f;

        /// <summary>After SettleSeconds, frames go on while something is pending, up to this many game seconds.</summary>
        internal static float MaxSeconds = 5f;

        /// <summary>Real-time cap while waiting on web requests.</summary>
        internal static float MaxRealSeconds = 10f;

        private sealed class Item
        {
            public string Kind, Path;
            public Component Target;
        }

        /// <summary>Boots a fresh world, adds the start component on a new object and settles.</summary>
        public static void Boot(IEnumerable<string> resourceRoots, string dataFolder, System.Type start)
        {
            Player.Boot(resourceRoots, dataFolder);
            new GameObject(start.Name).AddComponent(start);
            Settle();
        }

        /// <summary>Runs SettleSeconds of frames, then more while something is pending (capped).</summary>
        internal static void Settle()
        {
            Player.RunSeconds(SettleSeconds);
            var real = Stopwatch.StartNew();
            float extra = 0;
            while (Player.Pending && real.Elapsed.TotalSeconds < MaxRealSeconds)
            {
                bool request = Player.WaitingOnRequest;
                if (!request && extra >= MaxSeconds - SettleSeconds) break;
                if (request) Thread.Sleep(2);
                else extra += Time.FrameLength;
                Player.Step();
            }
        }

        private static IEnumerable<Item> Items()
        {
            var items = new List<Item>();
            Visit(World.Roots.Where(r => !r.destroyed).ToList(), "", items);
            return items;
        }

        /// <summary>Paths join object names with '/'; siblings sharing a name get [i]. A canvas
        /// group faded out to alpha 0 hides its objects.</summary>
        private static void Visit(List<GameObject> siblings, string prefix, List<Item> items)
        {
            for (int i = 0; i < siblings.Count; i++)
            {
                GameObject go = siblings[i];
                if (!go.activeSelf || go.components.Exists(c => c is CanvasGroup g && g.alpha <= 0)) continue;
                string name = go.name;
                if (siblings.Count(s => s.name == name) > 1) name += "[" + siblings.Take(i).Count(s => s.name == name) + "]";
                string path = prefix + name;
                foreach (Component c in go.components)
                {
                    string kind = c switch
                    {
                        Text t when t.enabled && !string.IsNullOrEmpty(t.text) => "text",
                        Button b => "button",
                        Toggle t => "toggle",
                        InputField f => "input",
                        MonoBehaviour mb when IsWindow(mb.GetType()) => "window",
                        _ => null,
                    };
                    if (kind != null) items.Add(new Item { Kind = kind, Path = path, Target = c });
                }
                Visit(go.transform.children.Select(t => t.gameObject).ToList(), path + "/", items);
            }
        }

        private static bool IsWindow(System.Type type)
        {
            for (System.Type t = type; t != null && t.Assembly != Placeholders.Engine; t = t.BaseType)
            {
                if (t.Name.EndsWith("UI")) return true;
            }
            return false;
        }

        private static string Describe(Item item)
        {
            switch (item.Target)
            {
                case Text t: return "text " + item.Path + " = \"" + t.text.Replace("\n", "\\n") + "\"";
                case Button b: return "button " + item.Path + (Usable(b) ? "" : " (disabled)");
                case Toggle t: return "toggle " + item.Path + (t.isOn ? " = on" : " = off") + (Usable(t) ? "" : " (disabled)");
                case InputField f: return "input " + item.Path + " = \"" + f.text + "\"";
                default: return "window " + item.Path + " (" + item.Target.GetType().Name + ")";
            }
        }

        private static bool Usable(Selectable s) => s.enabled && s.interactable;

        /// <summary>The open windows and every active text, button, toggle and input field, one a line.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            foreach (Item item in Items()) text.Append(Describe(item)).Append('\n');
            return text.ToString();
        }

        /// <summary>The element at the path, or the only one whose path ends with "/" + path.</summary>
        private static Item Resolve(string path, params string[] kinds)
        {
            var items = Items().Where(i => kinds.Contains(i.Kind)).ToList();
            var found = items.Where(i => i.Path == path).ToList();
            if (found.Count == 0) found = items.Where(i => i.Path.EndsWith("/" + path)).ToList();
            if (found.Count == 1) return found[0];
            if (found.Count == 0) throw new InvalidOperationException("no " + string.Join("/", kinds) + " at " + path);
            throw new InvalidOperationException(path + " is ambiguous: " + string.Join(", ", found.Select(i => i.Path)));
        }

        private static void Safely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                World.Report(ex);
            }
        }

        /// <summary>A button's click or a toggle's flip (nothing when it is not interactable).</summary>
        public static void Tap(string path)
        {
            Item item = Resolve(path, "button", "toggle");
            if (item.Target is Button b && Usable(b)) Safely(() => b.onClick.Invoke());
            if (item.Target is Toggle t && Usable(t)) Safely(() => t.isOn = !t.isOn);
            Settle();
        }

        /// <summary>Types into an input field.</summary>
        public static void Type(string path, string text)
        {
            ((InputField)Resolve(path, "input").Target).text = text;
            Settle();
        }

        /// <summary>The key is down for the next frame.</summary>
        internal static void Press(KeyCode key)
        {
            Player.PressedKeys.Add(key);
            Settle();
        }

        public static void Wait(float seconds) => Player.RunSeconds(seconds);

        public static void Pause() => Player.Focus(false);

        internal static void Resume()
        {
            Player.Focus(true);
            Settle();
        }

        public static void Quit() => Player.Quit();

        /// <summary>Runs one host command line (screen, tap PATH, type PATH TEXT, press KEY,
        /// wait SECONDS, pause, resume, quit) and returns what to print: new errors and the screen.
        /// A path with spaces may be written in double quotes.</summary>
        public static string Run(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            int errors = Player.Errors.Count;
            var output = new StringBuilder();
            try
            {
                switch (command)
                {
                    case "": case "screen": break;
                    case "tap": Tap(Unquote(rest)); break;
                    case "type":
                        string path = FirstWord(rest, out string text);
                        Type(path, text);
                        break;
                    case "press": Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                    case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "pause": Pause(); break;
                    case "resume": Resume(); break;
                    case "quit": Quit(); return "quit\n";
                    default: output.Append("unknown command: ").Append(command).Append('\n'); break;
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException || ex is ArgumentException)
            {
                output.Append("error: ").Append(ex.Message).Append('\n');
            }
            foreach (string error in Player.Errors.Skip(errors)) output.Append("exception: ").Append(error).Append('\n');
            return output.Append(Screen()).ToString();
        }

        private static string Unquote(string s) => s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

        private static string FirstWord(string s, out string rest)
        {
            int end = s.StartsWith("\"") ? s.IndexOf('"', 1) + 1 : s.IndexOf(' ');
            if (end <= 0) end = s.Length;
            rest = s.Substring(end).Trim();
            return Unquote(s.Substring(0, end));
        }
    }
}
