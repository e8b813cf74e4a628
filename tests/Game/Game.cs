using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using BrivaRix.NorteFen;
using UnityStandIn;
using Xunit;

namespace BrivaRix.Tests
{
    /// <summary>Boots the game as the host does, on the game's Resources and a data folder.</summary>
    public static class Game
    {
        /// <summary>Boots on a fresh data folder (a new user) and returns that folder.</summary>
        public static string Boot()
        {
            string data = TestEnv.NewFolder();
            Boot(data);
            return data;
        }

        /// <summary>A new data folder already holding these PlayerPrefs (int or string values).</summary>
        public static string NewData(params (string Key, object Value)[] prefs)
        {
            string data = TestEnv.NewFolder();
            var saved = prefs.ToDictionary(p => p.Key, p => new[] { p.Value is int ? "int" : "string", p.Value.ToString() });
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "PlayerPrefs.json"), System.Text.Json.JsonSerializer.Serialize(saved));
            return data;
        }

        /// <summary>Boots again on a kept data folder, as a second run of the host; extra Resources folders
        /// are searched before the game's.</summary>
        public static void Boot(string data, params string[] extraRoots)
        {
            ForgetLastRun();
            Driver.Boot(extraRoots.Append(TestEnv.GameResources), data, typeof(GameLauncher));
        }

        /// <summary>
        /// A new process starts with fresh statics: the plain singletons and the game's static references to
        /// objects of the last run (pooled objects, the top bar) are dropped, as they would be.
        /// </summary>
        static void ForgetLastRun()
        {
            foreach (Type type in typeof(GameLauncher).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                Type singleton = type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>) ? type.BaseType : null;
                singleton?.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Where(f => !f.IsLiteral))
                {
                    object value = field.GetValue(null);
                    if (value is UnityEngine.Object && !field.IsInitOnly)
                    {
                        field.SetValue(null, null);
                    }
                    else if (value is IDictionary pool && field.IsInitOnly)
                    {
                        pool.Clear();
                    }
                }
            }
        }

        /// <summary>An extra Resources folder whose remote parameters are the shipped ones with that key's value edited.</summary>
        public static string ParamsWith(string key, Func<string, string> edit)
        {
            string folder = TestEnv.NewFolder();
            string file = System.IO.Path.Combine(TestEnv.GameResources, "AppParams_BrivaRix.json");
            var values = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(System.IO.File.ReadAllText(file));
            values[key] = edit(values[key]);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "AppParams_BrivaRix.json"), System.Text.Json.JsonSerializer.Serialize(values));
            return folder;
        }

        /// <summary>The text shown at the element whose path ends with the given path.</summary>
        public static string Text(string path)
        {
            string line = Driver.Screen().Split('\n').SingleOrDefault(l => l.StartsWith("text ") && l.Contains("/" + path + " = "));
            Assert.True(line != null, "no text at " + path + " on\n" + Driver.Screen());
            return line.Substring(line.IndexOf(" = ") + 3).Trim('"');
        }

        public static bool Shows(string path) => Driver.Screen().Split('\n').Any(l => l.Contains("/" + path + " ") || l.EndsWith("/" + path));

        /// <summary>What the game and its services wrote to the log while the action ran.</summary>
        public static string Logged(Action action)
        {
            System.IO.TextWriter old = Console.Error;
            var log = new System.IO.StringWriter();
            Console.SetError(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(old);
            }
            return log.ToString();
        }

        /// <summary>Taps the keyboard keys of the level's answer (past the tutorial's first step) and lets the level end.</summary>
        public static void Answer(params int[] keys)
        {
            if (Shows("HideButton"))
            {
                Driver.Tap("HideButton");
            }
            foreach (int key in keys)
            {
                Driver.Tap("KeyboardCell[" + key + "]/BackgroundImage");
            }
            Driver.Wait(5);
        }

        /// <summary>No exception was thrown by the game since the boot.</summary>
        public static void NoErrors() => Assert.True(Player.Errors.Count == 0, string.Join("\n", Player.Errors));
    }
}
